/*
 * Binds the first child as tripleBtn, a plain GButton, once base construction from the package
 * item has finished.
 */
namespace EventRebirthUI
{
	public class EventRebirthNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton tripleBtn;
		public const string URL = "ui://e8rb4h6tf2g32";

		public static EventRebirthNode CreateInstance()
		{
			return (EventRebirthNode)FairyGUI.UIPackage.CreateObject("EventRebirthUI", "EventRebirthNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			tripleBtn = (FairyGUI.GButton)GetChildAt(0);
		}
	}
}
