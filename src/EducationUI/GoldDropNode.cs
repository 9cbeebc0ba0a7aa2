/*
 * Binds child 0, a text field, as countLabel. That is the only member this wrapper exposes, so a
 * different first child in the editor makes the cast throw.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class GoldDropNode : GComponent
    {
        public GTextField countLabel;

        public const string URL = "ui://i5c3g3ls6uoftadj25";

        public static GoldDropNode CreateInstance()
        {
            return (GoldDropNode)UIPackage.CreateObject("EducationUI", "GoldDropNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            countLabel = (GTextField)GetChildAt(0);
        }
    }
}
