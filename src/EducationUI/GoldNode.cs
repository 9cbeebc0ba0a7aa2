/*
 * Binds children 1 and 2 as an image and a text field. Child 0 is skipped, so both lookups depend
 * on it keeping its place ahead of them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class GoldNode : GComponent
    {
        public GImage coinIcon;
        public GTextField countLabel;

        public const string URL = "ui://i5c3g3lsb324tadj1g";

        public static GoldNode CreateInstance()
        {
            return (GoldNode)UIPackage.CreateObject("EducationUI", "GoldNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            coinIcon = (GImage)GetChildAt(1);
            countLabel = (GTextField)GetChildAt(2);
        }
    }
}
