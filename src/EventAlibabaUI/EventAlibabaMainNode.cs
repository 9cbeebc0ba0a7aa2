/*
 * Root view of EventAlibabaUI, holding the adapter node at index 0; the binder registers that
 * adapter type under a literal URL.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaMainNode : FairyGUI.GComponent
	{
		public EventAlibabaAdapterNode adapterNode;
		public const string URL = "ui://7ix8n2zvrg1tl";

		public static EventAlibabaMainNode CreateInstance()
		{
			return (EventAlibabaMainNode)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (EventAlibabaAdapterNode)GetChildAt(0);
		}
	}
}
