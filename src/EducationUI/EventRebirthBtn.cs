/*
 * Button wrapper that, once the base has built its children, binds a background image, a text
 * field and a FreeNode2 badge from child indexes 0 to 2. FreeNode2 must be registered before this
 * button is created, or the third cast throws.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class EventRebirthBtn : GButton
    {
        public GImage bg;
        public GTextField titleLabel1;
        public FreeNode2 newIcon;

        public const string URL = "ui://i5c3g3lssv4ztadj6m";

        public static EventRebirthBtn CreateInstance()
        {
            return (EventRebirthBtn)UIPackage.CreateObject("EducationUI", "EventRebirthBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            titleLabel1 = (GTextField)GetChildAt(1);
            newIcon = (FreeNode2)GetChildAt(2);
        }
    }
}
