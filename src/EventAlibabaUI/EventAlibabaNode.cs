/*
 * Binds the event panel: the background, two title texts, a typed free button, the saNode graph
 * and the disasterNode label.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField titleLabel1;
		public FairyGUI.GTextField titleLabel;
		public EventAlibabaButton freeBtn;
		public FairyGUI.GGraph saNode;
		public EventAlibabaLittleUpgradeNode2 disasterNode;
		public const string URL = "ui://7ix8n2zvrg1t8";

		public static EventAlibabaNode CreateInstance()
		{
			return (EventAlibabaNode)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleLabel1 = (FairyGUI.GTextField)GetChildAt(1);
			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
			// EventAlibabaButton is registered by a literal URL. If that URL does not match, this
			// child comes out as a plain GButton and the cast throws.
			freeBtn = (EventAlibabaButton)GetChildAt(3);
			saNode = (FairyGUI.GGraph)GetChildAt(4);
			// Children 5 to 7 are not bound, so disasterNode is index 8.
			disasterNode = (EventAlibabaLittleUpgradeNode2)GetChildAt(8);
		}
	}
}
