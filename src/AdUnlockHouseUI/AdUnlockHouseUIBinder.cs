/*
 * Tells the FairyGUI factory which class to build for each of the three AdUnlockHouseUI items;
 * call BindAll before creating them.
 */
namespace AdUnlockHouseUI
{
	public class AdUnlockHouseUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdUnlockHouseAdapterNode.URL, typeof(AdUnlockHouseAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdUnlockHouseNode.URL, typeof(AdUnlockHouseNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdUnlockHouseMainNode.URL, typeof(AdUnlockHouseMainNode));
		}
	}
}
