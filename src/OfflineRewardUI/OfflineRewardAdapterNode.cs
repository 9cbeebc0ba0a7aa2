/*
 * Wraps the offline-reward body. Child 0 is cast to OfflineRewardNode and child 1 to the close
 * button, so the package must keep that order.
 */
namespace OfflineRewardUI
{
	public class OfflineRewardAdapterNode : FairyGUI.GComponent
	{
		public OfflineRewardNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://o6fr1w3dh8j41";

		public static OfflineRewardAdapterNode CreateInstance()
		{
			return (OfflineRewardAdapterNode)FairyGUI.UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (OfflineRewardNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
