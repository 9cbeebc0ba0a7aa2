/*
 * Registers the three level-up reward classes with FairyGUI's factory. It must run before any of
 * them is created.
 */
namespace LevelUpUI
{
	public class LevelUpUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(LevelUpRewardMainNode.URL, typeof(LevelUpRewardMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(LevelUpRewardAdapterNode.URL, typeof(LevelUpRewardAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(LevelUpRewardNode.URL, typeof(LevelUpRewardNode));
		}
	}
}
