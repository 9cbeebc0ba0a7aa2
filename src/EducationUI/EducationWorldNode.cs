/*
 * Typed wrapper for the world component. Once FairyGUI has built the component and its children
 * from package data, ConstructFromXML stores the first controller and the sixteen children in
 * named fields, looked up by index, for game code to use. The field order mirrors the child order
 * in the editor. A child added, removed or reordered there shifts every later index, so a cast
 * throws or a field holds the wrong child.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class EducationWorldNode : GComponent
    {
        public Controller eventStatus;
        public GComponent disasterBotNode;
        public GComponent disasterEffectNode1;
        public EventNode0 eventNode0;
        public EventNode1 eventNode1;
        public EventNode2 eventNode2;
        public EventNode3 eventNode3;
        public GComponent humanNode;
        public GComponent disasterEffectNode;
        public GComponent disasterNode;
        public HouseBtn houseBtn1;
        public HouseBtn houseBtn2;
        public HouseBtn houseBtn3;
        public HouseBtn houseBtn4;
        public HouseBtn houseBtn5;
        public TapTipsNode tapTipsNode;
        public TapTipsNode tapTipsNode1;

        public const string URL = "ui://i5c3g3lsk7agtadixz";

        public static EducationWorldNode CreateInstance()
        {
            // The cast succeeds only if EducationUIBinder.BindAll registered this URL first.
            // Otherwise CreateObject returns a plain GComponent and the cast throws
            // InvalidCastException.
            return (EducationWorldNode)UIPackage.CreateObject("EducationUI", "EducationWorldNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Base construction must run first, because it creates the children and controllers
            // that the lookups below read.
            base.ConstructFromXML(xml);

            eventStatus = GetControllerAt(0);
            disasterBotNode = (GComponent)GetChildAt(0);
            disasterEffectNode1 = (GComponent)GetChildAt(1);
            eventNode0 = (EventNode0)GetChildAt(2);
            eventNode1 = (EventNode1)GetChildAt(3);
            eventNode2 = (EventNode2)GetChildAt(4);
            eventNode3 = (EventNode3)GetChildAt(5);
            humanNode = (GComponent)GetChildAt(6);
            disasterEffectNode = (GComponent)GetChildAt(7);
            disasterNode = (GComponent)GetChildAt(8);
            // The five house buttons sit at consecutive indexes 9 through 13, so houseBtnN is
            // child 8 + N. For example, houseBtn3 is child 11.
            houseBtn1 = (HouseBtn)GetChildAt(9);
            houseBtn2 = (HouseBtn)GetChildAt(10);
            houseBtn3 = (HouseBtn)GetChildAt(11);
            houseBtn4 = (HouseBtn)GetChildAt(12);
            houseBtn5 = (HouseBtn)GetChildAt(13);
            tapTipsNode = (TapTipsNode)GetChildAt(14);
            tapTipsNode1 = (TapTipsNode)GetChildAt(15);
        }
    }
}
