/*
 * Button wrapper that binds its first controller and children 0 to 8: two loaders, six text fields
 * and one graph. All bindings are positional and run after base construction has created the
 * children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class MenuNewGetNode : GButton
    {
        public Controller status;
        /// <summary>
        /// bg1 and iconNode are both GLoader, at indexes 0 and 1, so swapping them in the editor
        /// silently exchanges what the two fields show.
        /// </summary>
        public GLoader bg1;
        public GLoader iconNode;
        public GTextField nameLabel;
        public GTextField levelLabel;
        public GTextField descLabel;
        /// <summary>
        /// Indexes 2 to 7 are all GTextField. Reordering any of those labels in the editor rebinds
        /// fields to the wrong text rather than failing a cast.
        /// </summary>
        public GTextField newGetLabel;
        public GTextField newGetLabel1;
        public GTextField newGetLabel2;
        public GGraph saNode;

        public const string URL = "ui://i5c3g3ls93vqtadj69";

        public static MenuNewGetNode CreateInstance()
        {
            return (MenuNewGetNode)UIPackage.CreateObject("EducationUI", "MenuNewGetNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg1 = (GLoader)GetChildAt(0);
            iconNode = (GLoader)GetChildAt(1);
            nameLabel = (GTextField)GetChildAt(2);
            levelLabel = (GTextField)GetChildAt(3);
            descLabel = (GTextField)GetChildAt(4);
            newGetLabel = (GTextField)GetChildAt(5);
            newGetLabel1 = (GTextField)GetChildAt(6);
            newGetLabel2 = (GTextField)GetChildAt(7);
            saNode = (GGraph)GetChildAt(8);
        }
    }
}
