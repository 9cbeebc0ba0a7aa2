/*
 * Label subclass exposing its third child as titleLabel. The 1 and 2 variants share this layout
 * but are separate package items with their own URLs.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaLittleUpgradeNode : FairyGUI.GLabel
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://7ix8n2zvrg1tf";

		public static EventAlibabaLittleUpgradeNode CreateInstance()
		{
			return (EventAlibabaLittleUpgradeNode)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaLittleUpgradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
