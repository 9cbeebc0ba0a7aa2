/*
 * Typed wrapper for a notice panel. Once the package item has loaded, its first child, a text
 * field, is bound as titleLabel.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class NoticeInfoNode : GComponent
    {
        public GTextField titleLabel;

        public const string URL = "ui://i5c3g3lstj1utadiw0";

        public static NoticeInfoNode CreateInstance()
        {
            return (NoticeInfoNode)UIPackage.CreateObject("EducationUI", "NoticeInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleLabel = (GTextField)GetChildAt(0);
        }
    }
}
