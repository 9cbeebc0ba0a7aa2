/*
 * Builds on GLabel and binds its first child as countLabel. The cast requires that child to be a
 * text field, or construction throws.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class ResourceNode : GLabel
    {
        public GTextField countLabel;

        public const string URL = "ui://i5c3g3lsew0stadj0u";

        public static ResourceNode CreateInstance()
        {
            return (ResourceNode)UIPackage.CreateObject("EducationUI", "ResourceNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            countLabel = (GTextField)GetChildAt(0);
        }
    }
}
