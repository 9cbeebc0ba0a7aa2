/*
 * Exposes the loader at child index 1 so callers can set its url to show an image; child 0 is left
 * unbound.
 */
namespace AdFreeUpgradePropUI
{
	public class BigUpgradeNode : FairyGUI.GComponent
	{
		public FairyGUI.GLoader iconNode;
		public const string URL = "ui://fon1ciaz8ujw8";

		public static BigUpgradeNode CreateInstance()
		{
			return (BigUpgradeNode)FairyGUI.UIPackage.CreateObject("AdFreeUpgradePropUI", "BigUpgradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (FairyGUI.GLoader)GetChildAt(1);
		}
	}
}
