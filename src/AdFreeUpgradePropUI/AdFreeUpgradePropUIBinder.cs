/*
 * Registers all five AdFreeUpgradePropUI classes, including the two icon nodes, so nested children
 * come out typed when the panel is built.
 */
namespace AdFreeUpgradePropUI
{
	public class AdFreeUpgradePropUIBinder
	{
		/// <summary>
		/// Run this before the first CreateObject from this package, or the casts to these types
		/// fail.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdFreeUpgradeAdapterNode.URL, typeof(AdFreeUpgradeAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdFreeUpgradeNode.URL, typeof(AdFreeUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(LittleUpgradeNode.URL, typeof(LittleUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(BigUpgradeNode.URL, typeof(BigUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdFreeUpgradeMainNode.URL, typeof(AdFreeUpgradeMainNode));
		}
	}
}
