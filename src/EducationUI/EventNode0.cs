/*
 * Typed wrapper for one of four event layers, EventNode0 to EventNode3, which share one layout:
 * five HouseNode children at indexes 0 to 4. ConstructFromXML binds them in order after the base
 * has built the children. Each cast needs HouseNode registered in BindAll first.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class EventNode0 : GComponent
    {
        public HouseNode houseNode1;
        public HouseNode houseNode2;
        public HouseNode houseNode3;
        public HouseNode houseNode4;
        public HouseNode houseNode5;

        public const string URL = "ui://i5c3g3lsmc3stadj1r";

        public static EventNode0 CreateInstance()
        {
            return (EventNode0)UIPackage.CreateObject("EducationUI", "EventNode0");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            houseNode1 = (HouseNode)GetChildAt(0);
            houseNode2 = (HouseNode)GetChildAt(1);
            houseNode3 = (HouseNode)GetChildAt(2);
            houseNode4 = (HouseNode)GetChildAt(3);
            houseNode5 = (HouseNode)GetChildAt(4);
        }
    }
}
