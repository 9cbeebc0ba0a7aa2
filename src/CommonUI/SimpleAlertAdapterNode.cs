/*
 * Binds the alert's title and content text fields, and its confirm, cancel and close buttons, from
 * the loaded package item.
 */
namespace CommonUI
{
	public class SimpleAlertAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GTextField contentLabel;
		public FairyGUI.GButton confirmButton;
		public FairyGUI.GButton cancelButton;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://r2kxv8jam4p11";

		public static SimpleAlertAdapterNode CreateInstance()
		{
			return (SimpleAlertAdapterNode)FairyGUI.UIPackage.CreateObject("CommonUI", "SimpleAlertAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are taken by index, so the package's child order must stay title, content,
			// confirm, cancel, close. A reorder binds the wrong objects or makes a cast throw.
			titleLabel = (FairyGUI.GTextField)GetChildAt(0);
			contentLabel = (FairyGUI.GTextField)GetChildAt(1);
			confirmButton = (FairyGUI.GButton)GetChildAt(2);
			cancelButton = (FairyGUI.GButton)GetChildAt(3);
			closeButton = (FairyGUI.GButton)GetChildAt(4);
		}
	}
}
