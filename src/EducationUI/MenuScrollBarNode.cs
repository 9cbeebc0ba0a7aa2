/*
 * Typed wrapper for the MenuScrollBarNode package item, with no bound children. CreateInstance
 * builds it from the EducationUI package.
 */
using FairyGUI;

namespace EducationUI
{
    public class MenuScrollBarNode : GComponent
    {
        public const string URL = "ui://i5c3g3lslv78tadiy9";

        public static MenuScrollBarNode CreateInstance()
        {
            return (MenuScrollBarNode)UIPackage.CreateObject("EducationUI", "MenuScrollBarNode");
        }
    }
}
