/*
 * Third label variant, used by EventAlibabaNode as disasterNode; like its siblings, it binds only
 * the text field at child index 2.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaLittleUpgradeNode2 : FairyGUI.GLabel
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://7ix8n2zvhndoq";

		public static EventAlibabaLittleUpgradeNode2 CreateInstance()
		{
			return (EventAlibabaLittleUpgradeNode2)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaLittleUpgradeNode2");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
