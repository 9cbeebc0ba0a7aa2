/*
 * Same shape as BigUpgradeNode but a separate package item: the loader at child index 1 becomes
 * iconNode, and child 0 is not bound.
 */
namespace AdFreeUpgradePropUI
{
	public class LittleUpgradeNode : FairyGUI.GComponent
	{
		public FairyGUI.GLoader iconNode;
		public const string URL = "ui://fon1ciaz8ujw4";

		public static LittleUpgradeNode CreateInstance()
		{
			return (LittleUpgradeNode)FairyGUI.UIPackage.CreateObject("AdFreeUpgradePropUI", "LittleUpgradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (FairyGUI.GLoader)GetChildAt(1);
		}
	}
}
