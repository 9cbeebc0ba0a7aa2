/*
 * Label wrapper whose only binding is the component's first transition. It is stored in ani so
 * callers can play it without looking it up by index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class FreeNode1 : GLabel
    {
        public Transition ani;

        public const string URL = "ui://i5c3g3lsew0stadj0o";

        public static FreeNode1 CreateInstance()
        {
            return (FreeNode1)UIPackage.CreateObject("EducationUI", "FreeNode1");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ani = GetTransitionAt(0);
        }
    }
}
