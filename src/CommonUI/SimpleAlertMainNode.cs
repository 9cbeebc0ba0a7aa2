/*
 * Outer alert component whose first child is the SimpleAlertAdapterNode. The cast holds only after
 * CommonUIBinder has registered that class.
 */
namespace CommonUI
{
	public class SimpleAlertMainNode : FairyGUI.GComponent
	{
		public SimpleAlertAdapterNode adapterNode;
		public const string URL = "ui://r2kxv8jam4p10";

		public static SimpleAlertMainNode CreateInstance()
		{
			return (SimpleAlertMainNode)FairyGUI.UIPackage.CreateObject("CommonUI", "SimpleAlertMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (SimpleAlertAdapterNode)GetChildAt(0);
		}
	}
}
