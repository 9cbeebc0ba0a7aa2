/*
 * Registers the two rating classes with FairyGUI's factory before their items are created.
 */
namespace RateUI
{
	public class RateUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(RateMainNode.URL, typeof(RateMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(RateAdapterNode.URL, typeof(RateAdapterNode));
		}
	}
}
