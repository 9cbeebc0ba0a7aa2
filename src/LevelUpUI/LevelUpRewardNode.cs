/*
 * Binds the first controller as adStatus, the first child as the text field titleLabel3, and the
 * second child as doubleBtn. Controller and child indices are counted separately.
 */
namespace LevelUpUI
{
	public class LevelUpRewardNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller adStatus;
		public FairyGUI.GTextField titleLabel3;
		public FairyGUI.GButton doubleBtn;
		public const string URL = "ui://l3vu9p0rc5d62";

		public static LevelUpRewardNode CreateInstance()
		{
			return (LevelUpRewardNode)FairyGUI.UIPackage.CreateObject("LevelUpUI", "LevelUpRewardNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adStatus = GetControllerAt(0);
			titleLabel3 = (FairyGUI.GTextField)GetChildAt(0);
			doubleBtn = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
