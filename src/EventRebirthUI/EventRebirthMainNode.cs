/*
 * Outer rebirth-event component. Its first child is cast to EventRebirthAdapterNode, which works
 * once EventRebirthUIBinder has registered that URL.
 */
namespace EventRebirthUI
{
	public class EventRebirthMainNode : FairyGUI.GComponent
	{
		public EventRebirthAdapterNode adapterNode;
		public const string URL = "ui://e8rb4h6tf2g30";

		public static EventRebirthMainNode CreateInstance()
		{
			return (EventRebirthMainNode)FairyGUI.UIPackage.CreateObject("EventRebirthUI", "EventRebirthMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (EventRebirthAdapterNode)GetChildAt(0);
		}
	}
}
