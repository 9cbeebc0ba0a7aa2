/*
 * Root view of AdFreeUpgradePropUI; callers reach the upgrade panel through adapterNode.mainNode.
 */
namespace AdFreeUpgradePropUI
{
	public class AdFreeUpgradeMainNode : FairyGUI.GComponent
	{
		public AdFreeUpgradeAdapterNode adapterNode;
		public const string URL = "ui://fon1ciaz8ujwd";

		public static AdFreeUpgradeMainNode CreateInstance()
		{
			return (AdFreeUpgradeMainNode)FairyGUI.UIPackage.CreateObject("AdFreeUpgradePropUI", "AdFreeUpgradeMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Index 0 must be the AdFreeUpgradeAdapterNode registered by
			// AdFreeUpgradePropUIBinder.
			adapterNode = (AdFreeUpgradeAdapterNode)GetChildAt(0);
		}
	}
}
