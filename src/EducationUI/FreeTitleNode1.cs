/*
 * Binds only the text field at child index 1 as title. Child 0 is left unbound, so the title
 * lookup depends on that first child keeping its place.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class FreeTitleNode1 : GComponent
    {
        public GTextField title;

        public const string URL = "ui://i5c3g3lsew0stadj0p";

        public static FreeTitleNode1 CreateInstance()
        {
            return (FreeTitleNode1)UIPackage.CreateObject("EducationUI", "FreeTitleNode1");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            title = (GTextField)GetChildAt(1);
        }
    }
}
