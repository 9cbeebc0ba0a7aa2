/*
 * Registers, with FairyGUI's object factory, which C# class to create for each component of the
 * EducationUI package, keyed by the item's URL. After BindAll has run, UIPackage.CreateObject
 * builds those items as the registered subclasses, and their ConstructFromXML overrides fill typed
 * child fields. Components nested inside other components are built through the same mapping,
 * which is what lets a parent cast GetChildAt results to types such as HouseNode or TapTipsNode.
 * BindAll therefore has to run before any CreateInstance helper is called, and before any parent
 * holding these components is created, or the casts in those helpers and overrides fail.
 */
using FairyGUI;

namespace EducationUI
{
    public class EducationUIBinder
    {
        /// <summary>
        /// Must run before any object from the EducationUI package is created. Objects created
        /// earlier stay plain FairyGUI types, and a later cast to the subclass throws
        /// InvalidCastException. Each URL string must equal the URL constant of the class it names.
        /// For example, the EducationWorldNode entry uses the same string as
        /// EducationWorldNode.URL.
        /// </summary>
        public static void BindAll()
        {
            // Each call is an independent registration, so the order of the lines has no effect on
            // behaviour. The registered types derive from GComponent or its subclasses GButton,
            // GLabel and GProgressBar, matching the base object the factory would otherwise
            // create.
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls10bxgtadj4m", typeof(TapTipsNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls10rqvtadj68", typeof(JiGuangNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls10rqvtadj69", typeof(UFONode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls6uoftadj21", typeof(AdPropNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls6uoftadj25", typeof(GoldDropNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls6uoftadj26", typeof(MenuNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls7xqrtadiwy", typeof(EducationAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls7ziftadj4s", typeof(HumanNode2));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls93vqtadj69", typeof(MenuNewGetNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls93vqtadj6a", typeof(DisasterGetNewMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls93vqtadj6b", typeof(DisasterGetNewAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3ls9vsrtadj2k", typeof(EducationGuideNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsb09ptadj2t", typeof(BottomNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsb09ptadj32", typeof(TabBtn));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsb324tadj1e", typeof(LevelNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsb324tadj1g", typeof(GoldNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lse1wftadj1y", typeof(CoinNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lse1wftadj1z", typeof(CoinShowNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsew0stadj0o", typeof(FreeNode1));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsew0stadj0p", typeof(FreeTitleNode1));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsew0stadj0r", typeof(FreeNode2));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsew0stadj0u", typeof(ResourceNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsg0w8tadj5f", typeof(AimNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsgwnt0", typeof(EducationNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lshndotadj5g", typeof(HouseAdNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsid5ytadj6q", typeof(GemAddNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsje0ltadj4l", typeof(TouchEffectNode));
            // EducationWorldNode's children are created through this same mapping when it is
            // built. Its EventNode, HouseBtn and TapTipsNode children must therefore also be
            // registered, or the casts in EducationWorldNode.ConstructFromXML throw.
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsk7agtadixz", typeof(EducationWorldNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lslv78tadiy1", typeof(LevelExpBarNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lslv78tadiy3", typeof(LevelUpBtn));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lslv78tadiy4", typeof(TopNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lslv78tadiy9", typeof(MenuScrollBarNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lslv78tadiya", typeof(MenuCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsmc3stadj1r", typeof(EventNode0));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsmo68tadixy", typeof(TargetNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsmow2tadj4x", typeof(EventNode2));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsnccctadj56", typeof(DisasterTankNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsnccctadj57", typeof(DisasterAirshipNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsnqpctadj5q", typeof(EventNode3));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsnx8atadj5a", typeof(BigBombNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj33", typeof(HouseBtnNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj34", typeof(HouseLockNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj37", typeof(EventNode1));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj3b", typeof(FallingStoneNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj44", typeof(AdPropNode1));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj46", typeof(HumanNode1));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsoqmctadj4b", typeof(DisasterArrowNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lspndmtadj67", typeof(DisasterBoomSaNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq61itadj6j", typeof(GemBtn));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq61itadj6k", typeof(UnitCollideNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq6oqtadj5t", typeof(AlibabaNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq6oqtadj5u", typeof(HumanNode3));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsq6oqtadj64", typeof(DisasterNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsqkfgtadj6l", typeof(DisasterUINode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lssfcytadj2l", typeof(HouseBtn));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lssv4ztadj6m", typeof(EventRebirthBtn));
            // HouseNode sits inside each EventNode and itself holds a TouchEffectNode, registered
            // above. All three registrations are needed for an EventNode to build as its typed
            // class.
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsth0rtadj1m", typeof(HouseNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lstj1utadivz", typeof(NoticeInformationNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lstj1utadiw0", typeof(NoticeInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsu4k0tadj4c", typeof(ArrowNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lsvvp7tadj5c", typeof(LevelUpNode));
            UIObjectFactory.SetPackageItemExtension("ui://i5c3g3lszyn2tadj20", typeof(HumanNode0));
        }
    }
}
