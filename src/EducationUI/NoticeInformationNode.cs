/*
 * Wraps a NoticeInfoNode together with the component's first transition, bound as playAni. The
 * cast on child 0 holds only if NoticeInfoNode is registered for its URL before creation.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class NoticeInformationNode : GComponent
    {
        public NoticeInfoNode infoNode;
        public Transition playAni;

        public const string URL = "ui://i5c3g3lstj1utadivz";

        public static NoticeInformationNode CreateInstance()
        {
            return (NoticeInformationNode)UIPackage.CreateObject("EducationUI", "NoticeInformationNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            infoNode = (NoticeInfoNode)GetChildAt(0);
            playAni = GetTransitionAt(0);
        }
    }
}
