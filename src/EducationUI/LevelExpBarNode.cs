/*
 * Progress-bar wrapper that binds only child 0 as bg. Value and progress handling come from
 * GProgressBar itself.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class LevelExpBarNode : GProgressBar
    {
        public GImage bg;

        public const string URL = "ui://i5c3g3lslv78tadiy1";

        public static LevelExpBarNode CreateInstance()
        {
            return (LevelExpBarNode)UIPackage.CreateObject("EducationUI", "LevelExpBarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
        }
    }
}
