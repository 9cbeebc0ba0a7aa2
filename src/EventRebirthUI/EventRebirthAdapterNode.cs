/*
 * Wraps the rebirth-event body. Child 0 is cast to EventRebirthNode and child 1 to the close
 * button, so the package must keep that child order.
 */
namespace EventRebirthUI
{
	public class EventRebirthAdapterNode : FairyGUI.GComponent
	{
		public EventRebirthNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://e8rb4h6tf2g31";

		public static EventRebirthAdapterNode CreateInstance()
		{
			return (EventRebirthAdapterNode)FairyGUI.UIPackage.CreateObject("EventRebirthUI", "EventRebirthAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (EventRebirthNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
