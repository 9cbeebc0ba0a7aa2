/*
 * Binds the component's first transition as touchAni, so callers can play the touch effect through
 * that field without looking it up.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class TouchEffectNode : GComponent
    {
        public Transition touchAni;

        public const string URL = "ui://i5c3g3lsje0ltadj4l";

        public static TouchEffectNode CreateInstance()
        {
            return (TouchEffectNode)UIPackage.CreateObject("EducationUI", "TouchEffectNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            touchAni = GetTransitionAt(0);
        }
    }
}
