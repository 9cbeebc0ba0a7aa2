/*
 * Button wrapper that binds children 0 to 2 in order: a background image, an icon image and a text
 * field. The casts run after base construction has created these children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class GemBtn : GButton
    {
        public GImage bg;
        public GImage iconNode;
        public GTextField titleLabel;

        public const string URL = "ui://i5c3g3lsq61itadj6j";

        public static GemBtn CreateInstance()
        {
            return (GemBtn)UIPackage.CreateObject("EducationUI", "GemBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            iconNode = (GImage)GetChildAt(1);
            titleLabel = (GTextField)GetChildAt(2);
        }
    }
}
