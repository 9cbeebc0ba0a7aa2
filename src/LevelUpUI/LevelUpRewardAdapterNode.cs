/*
 * Binds the reward body as mainNode, the close button as closeButton1 and the first transition as
 * closeBtnAni. Children are taken by index 0 and 1, so the package must keep that order.
 */
namespace LevelUpUI
{
	public class LevelUpRewardAdapterNode : FairyGUI.GComponent
	{
		public LevelUpRewardNode mainNode;
		public FairyGUI.GButton closeButton1;
		public FairyGUI.Transition closeBtnAni;
		public const string URL = "ui://l3vu9p0rc5d61";

		public static LevelUpRewardAdapterNode CreateInstance()
		{
			return (LevelUpRewardAdapterNode)FairyGUI.UIPackage.CreateObject("LevelUpUI", "LevelUpRewardAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (LevelUpRewardNode)GetChildAt(0);
			closeButton1 = (FairyGUI.GButton)GetChildAt(1);
			closeBtnAni = GetTransitionAt(0);
		}
	}
}
