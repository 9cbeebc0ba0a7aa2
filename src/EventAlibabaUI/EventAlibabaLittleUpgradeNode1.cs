/*
 * Second of three label variants with identical binding, reading the text field at child index 2;
 * it differs from the others only by package item and URL.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaLittleUpgradeNode1 : FairyGUI.GLabel
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://7ix8n2zvhndop";

		public static EventAlibabaLittleUpgradeNode1 CreateInstance()
		{
			return (EventAlibabaLittleUpgradeNode1)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaLittleUpgradeNode1");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
