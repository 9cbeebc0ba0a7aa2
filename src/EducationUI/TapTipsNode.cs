/*
 * Typed wrapper created from the EducationUI package, with no bound children or transitions.
 */
using FairyGUI;

namespace EducationUI
{
    public class TapTipsNode : GComponent
    {
        public const string URL = "ui://i5c3g3ls10bxgtadj4m";

        public static TapTipsNode CreateInstance()
        {
            return (TapTipsNode)UIPackage.CreateObject("EducationUI", "TapTipsNode");
        }
    }
}
