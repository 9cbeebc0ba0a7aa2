/*
 * Binds the text field at child index 1 as levelLabel. Child 0 is not exposed and must stay ahead
 * of it for the cast to hold.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class LevelNode : GComponent
    {
        public GTextField levelLabel;

        public const string URL = "ui://i5c3g3lsb324tadj1e";

        public static LevelNode CreateInstance()
        {
            return (LevelNode)UIPackage.CreateObject("EducationUI", "LevelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            levelLabel = (GTextField)GetChildAt(1);
        }
    }
}
