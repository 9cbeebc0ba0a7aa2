/*
 * Wrapper for a house inside an event layer. It binds a controller, seven children at indexes 0 to
 * 6, and the first transition as touchAni. Child 4 is a nested TouchEffectNode, so that type must
 * be registered in BindAll before any HouseNode is built, and therefore before any EventNode
 * holding five of them. Five of the children are GGraph shapes that differ only by index, so
 * reordering them goes undetected by the casts.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class HouseNode : GComponent
    {
        public Controller status;
        public GGraph btnSizeNode;
        public GLoader houseNode1;
        public GGraph topHoleNode;
        public GGraph holeNode;
        public TouchEffectNode touchEffectNode;
        public GGraph body1;
        public GGraph body2;
        public Transition touchAni;

        public const string URL = "ui://i5c3g3lsth0rtadj1m";

        public static HouseNode CreateInstance()
        {
            return (HouseNode)UIPackage.CreateObject("EducationUI", "HouseNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            btnSizeNode = (GGraph)GetChildAt(0);
            houseNode1 = (GLoader)GetChildAt(1);
            topHoleNode = (GGraph)GetChildAt(2);
            holeNode = (GGraph)GetChildAt(3);
            touchEffectNode = (TouchEffectNode)GetChildAt(4);
            body1 = (GGraph)GetChildAt(5);
            body2 = (GGraph)GetChildAt(6);
            touchAni = GetTransitionAt(0);
        }
    }
}
