/*
 * Binds no children, only the first controller and the first transition. Its contents are
 * therefore driven through status and ani rather than through child fields.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class LevelUpNode : GComponent
    {
        public Controller status;
        public Transition ani;

        public const string URL = "ui://i5c3g3lsvvp7tadj5c";

        public static LevelUpNode CreateInstance()
        {
            return (LevelUpNode)UIPackage.CreateObject("EducationUI", "LevelUpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            ani = GetTransitionAt(0);
        }
    }
}
