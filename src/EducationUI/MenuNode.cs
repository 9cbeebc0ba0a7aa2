/*
 * Binds one menu entry's status controller, icon loader and ten text fields from its package item.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class MenuNode : GComponent
    {
        public Controller status;
        public GLoader iconNode;
        public GTextField nameLabel;
        public GTextField levelLabel;
        public GTextField descLabel;
        public GTextField priceLabel;
        public GTextField lockLabel;
        public GTextField adLabel;
        public GTextField eventLockLabel;
        public GTextField gotoLabel;
        public GTextField removeAdPriceLabel;
        public GTextField switchLabel;

        public const string URL = "ui://i5c3g3ls6uoftadj26";

        public static MenuNode CreateInstance()
        {
            return (MenuNode)UIPackage.CreateObject("EducationUI", "MenuNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Everything is fetched by position: the controller at index 0, and children 0 through
            // 10 in the declared order. Reordering children in the package shifts which label each
            // field gets. A non-text child in one of these slots makes its cast throw.
            status = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(0);
            nameLabel = (GTextField)GetChildAt(1);
            levelLabel = (GTextField)GetChildAt(2);
            descLabel = (GTextField)GetChildAt(3);
            priceLabel = (GTextField)GetChildAt(4);
            lockLabel = (GTextField)GetChildAt(5);
            adLabel = (GTextField)GetChildAt(6);
            eventLockLabel = (GTextField)GetChildAt(7);
            gotoLabel = (GTextField)GetChildAt(8);
            removeAdPriceLabel = (GTextField)GetChildAt(9);
            switchLabel = (GTextField)GetChildAt(10);
        }
    }
}
