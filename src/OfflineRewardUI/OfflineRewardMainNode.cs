/*
 * Outer offline-reward component. Its first child is cast to OfflineRewardAdapterNode, which holds
 * once OfflineRewardUIBinder has registered that URL.
 */
namespace OfflineRewardUI
{
	public class OfflineRewardMainNode : FairyGUI.GComponent
	{
		public OfflineRewardAdapterNode adapterNode;
		public const string URL = "ui://o6fr1w3dh8j40";

		public static OfflineRewardMainNode CreateInstance()
		{
			return (OfflineRewardMainNode)FairyGUI.UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (OfflineRewardAdapterNode)GetChildAt(0);
		}
	}
}
