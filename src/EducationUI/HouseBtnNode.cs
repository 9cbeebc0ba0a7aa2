/*
 * Binds its first controller, goldStatus, and children 0 to 3 as three images and a text field.
 * bg1 and bg are both images, at indexes 0 and 1, so swapping their order in the editor swaps what
 * each field refers to without any cast failing.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class HouseBtnNode : GComponent
    {
        public Controller goldStatus;
        public GImage bg1;
        public GImage bg;
        public GImage goldIcon;
        public GTextField titleLabel;

        public const string URL = "ui://i5c3g3lsoqmctadj33";

        public static HouseBtnNode CreateInstance()
        {
            return (HouseBtnNode)UIPackage.CreateObject("EducationUI", "HouseBtnNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            goldStatus = GetControllerAt(0);
            bg1 = (GImage)GetChildAt(0);
            bg = (GImage)GetChildAt(1);
            goldIcon = (GImage)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
        }
    }
}
