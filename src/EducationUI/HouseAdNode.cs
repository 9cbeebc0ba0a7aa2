/*
 * Binds children 0 to 2 as a background image, a gold icon image and a text field. As in the other
 * wrappers, the casts run only after base construction has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class HouseAdNode : GComponent
    {
        public GImage bg;
        public GImage goldIcon;
        public GTextField titleLabel;

        public const string URL = "ui://i5c3g3lshndotadj5g";

        public static HouseAdNode CreateInstance()
        {
            return (HouseAdNode)UIPackage.CreateObject("EducationUI", "HouseAdNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            goldIcon = (GImage)GetChildAt(1);
            titleLabel = (GTextField)GetChildAt(2);
        }
    }
}
