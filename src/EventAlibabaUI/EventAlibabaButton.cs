/*
 * Button subtype that binds its first controller as status, right after the base button has built
 * itself from the package item.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaButton : FairyGUI.GButton
	{
		public FairyGUI.Controller status;
		public const string URL = "ui://7ix8n2zvrg1tb";

		public static EventAlibabaButton CreateInstance()
		{
			return (EventAlibabaButton)FairyGUI.UIPackage.CreateObject("EventAlibabaUI", "EventAlibabaButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
		}
	}
}
