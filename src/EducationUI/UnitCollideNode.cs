/*
 * Binds the first child as graph, a GGraph. The cast throws if the package item's first child is
 * another kind of object.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class UnitCollideNode : GComponent
    {
        public GGraph graph;

        public const string URL = "ui://i5c3g3lsq61itadj6k";

        public static UnitCollideNode CreateInstance()
        {
            return (UnitCollideNode)UIPackage.CreateObject("EducationUI", "UnitCollideNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            graph = (GGraph)GetChildAt(0);
        }
    }
}
