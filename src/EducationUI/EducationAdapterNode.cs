using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    /// <summary>
    /// Root of the main screen (the education scene's panel): the game node and, over it, the swipe
    /// hint that the first swipe hides.
    /// </summary>
    public class EducationAdapterNode : GComponent
    {
        public EducationNode mainNode;
        public EducationGuideNode guideNode;

        public const string URL = "ui://i5c3g3ls7xqrtadiwy";

        public static EducationAdapterNode CreateInstance()
        {
            return (EducationAdapterNode)UIPackage.CreateObject("EducationUI", "EducationAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            mainNode = (EducationNode)GetChildAt(0);
            guideNode = (EducationGuideNode)GetChildAt(1);
            mainNode.parentNode = this;
            // The hint only shows; swipes reach the game under it.
            guideNode.touchable = false;
        }

        public void touchGuideEvent()
        {
            guideNode.visible = false;
        }
    }
}
