/*
 * Wraps the event dialog body. Child 0 is cast to EventAlibabaNode and child 1 to the close
 * button, so the package must keep that child order.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaAdapterNode : FairyGUI.GComponent
	{
		public EventAlibabaNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://7ix8n2zvrg1t7";

		public static EventAlibabaAdapterNode CreateInstance()
		{
			return (EventAlibabaAdapterNode)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (EventAlibabaNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
