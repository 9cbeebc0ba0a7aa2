/*
 * Binds the upgrade panel: a small upgrade node and a big one, each followed by a text label, plus
 * a free button, a close button and the showAni transition.
 */
namespace AdFreeUpgradePropUI
{
	public class AdFreeUpgradeNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GImage titleNode;
		public FairyGUI.GTextField titleLabel;
		public LittleUpgradeNode lastNode;
		public FairyGUI.GTextField lastLabel;
		public BigUpgradeNode nextNode;
		public FairyGUI.GTextField nextLabel;
		public FairyGUI.GButton freeBtn;
		public FairyGUI.GButton closeButton;
		public FairyGUI.Transition showAni;
		public const string URL = "ui://fon1ciaz8ujw1";

		public static AdFreeUpgradeNode CreateInstance()
		{
			return (AdFreeUpgradeNode)FairyGUI.UIPackage.CreateObject("AdFreeUpgradePropUI", "AdFreeUpgradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleNode = (FairyGUI.GImage)GetChildAt(1);
			// Child 2 is skipped, as is child 6 between the two upgrade nodes; indices follow the
			// package layout order.
			titleLabel = (FairyGUI.GTextField)GetChildAt(3);
			lastNode = (LittleUpgradeNode)GetChildAt(4);
			lastLabel = (FairyGUI.GTextField)GetChildAt(5);
			nextNode = (BigUpgradeNode)GetChildAt(7);
			nextLabel = (FairyGUI.GTextField)GetChildAt(8);
			freeBtn = (FairyGUI.GButton)GetChildAt(9);
			closeButton = (FairyGUI.GButton)GetChildAt(10);
			// Transitions have their own index list, separate from children, so this 0 means the
			// first transition, not child 0.
			showAni = GetTransitionAt(0);
		}
	}
}
