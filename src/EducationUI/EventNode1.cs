/*
 * Same shape as EventNode0 under a different URL: five HouseNode children bound from indexes 0 to
 * 4 once base construction has created them. A HouseNode that is not registered makes these casts
 * throw.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class EventNode1 : GComponent
    {
        public HouseNode houseNode1;
        public HouseNode houseNode2;
        public HouseNode houseNode3;
        public HouseNode houseNode4;
        public HouseNode houseNode5;

        public const string URL = "ui://i5c3g3lsoqmctadj37";

        public static EventNode1 CreateInstance()
        {
            return (EventNode1)UIPackage.CreateObject("EducationUI", "EventNode1");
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
