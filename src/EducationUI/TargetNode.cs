/*
 * Typed wrapper created from the EducationUI package, with no bound children or transitions.
 */
using FairyGUI;

namespace EducationUI
{
    public class TargetNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsmo68tadixy";

        public static TargetNode CreateInstance()
        {
            return (TargetNode)UIPackage.CreateObject("EducationUI", "TargetNode");
        }
    }
}
