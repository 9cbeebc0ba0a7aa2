/*
 * Button subtype with no bound parts. It exists so the factory can build tripleBtn as this type.
 */
namespace OfflineRewardUI
{
	public class OfflineRewardTripleUPButton : FairyGUI.GButton
	{
		public const string URL = "ui://o6fr1w3dh8j43";

		public static OfflineRewardTripleUPButton CreateInstance()
		{
			return (OfflineRewardTripleUPButton)FairyGUI.UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardTripleUPButton");
		}
	}
}
