/*
 * Registers all four offline-reward classes, including the triple button, with FairyGUI's factory.
 * Without this step the casts in CreateInstance and in OfflineRewardNode fail.
 */
namespace OfflineRewardUI
{
	public class OfflineRewardUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(OfflineRewardMainNode.URL, typeof(OfflineRewardMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(OfflineRewardAdapterNode.URL, typeof(OfflineRewardAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(OfflineRewardNode.URL, typeof(OfflineRewardNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(OfflineRewardTripleUPButton.URL, typeof(OfflineRewardTripleUPButton));
		}
	}
}
