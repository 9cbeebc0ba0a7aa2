/*
 * Registers GemButton and AdButton with the factory; this must happen before either is created.
 */
namespace ButtonUI
{
	public class ButtonUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(GemButton.URL, typeof(GemButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdButton.URL, typeof(AdButton));
		}
	}
}
