/*
 * Outer level-up reward component. Its first child is cast to LevelUpRewardAdapterNode, which
 * needs LevelUpUIBinder to have registered that URL first.
 */
namespace LevelUpUI
{
	public class LevelUpRewardMainNode : FairyGUI.GComponent
	{
		public LevelUpRewardAdapterNode adapterNode;
		public const string URL = "ui://l3vu9p0rc5d60";

		public static LevelUpRewardMainNode CreateInstance()
		{
			return (LevelUpRewardMainNode)FairyGUI.UIPackage.CreateObject("LevelUpUI", "LevelUpRewardMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (LevelUpRewardAdapterNode)GetChildAt(0);
		}
	}
}
