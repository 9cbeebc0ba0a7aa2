/*
 * Wrapper for the free-upgrade panel. Unlike the other adapter nodes, it holds no close button;
 * that button is bound inside AdFreeUpgradeNode instead.
 */
namespace AdFreeUpgradePropUI
{
	public class AdFreeUpgradeAdapterNode : FairyGUI.GComponent
	{
		public AdFreeUpgradeNode mainNode;
		public const string URL = "ui://fon1ciaz8ujw0";

		public static AdFreeUpgradeAdapterNode CreateInstance()
		{
			return (AdFreeUpgradeAdapterNode)FairyGUI.UIPackage.CreateObject("AdFreeUpgradePropUI", "AdFreeUpgradeAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (AdFreeUpgradeNode)GetChildAt(0);
		}
	}
}
