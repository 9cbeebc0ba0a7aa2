/*
 * Binds children 0, 1 and 3; child 2 is not stored. goldIcon therefore depends on exactly one
 * child sitting between it and titleLabel.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class HouseLockNode : GComponent
    {
        public GImage bg;
        public GTextField titleLabel;
        public GImage goldIcon;

        public const string URL = "ui://i5c3g3lsoqmctadj34";

        public static HouseLockNode CreateInstance()
        {
            return (HouseLockNode)UIPackage.CreateObject("EducationUI", "HouseLockNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            goldIcon = (GImage)GetChildAt(3);
        }
    }
}
