/*
 * Registers the four ComingSoonUI classes. ComingSoonNode is keyed by a literal URL string, so
 * that string must match the item's URL in the package.
 */
namespace ComingSoonUI
{
	public class ComingSoonUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(ComingSoonAdapterNode.URL, typeof(ComingSoonAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://gv336l6ml4gq1", typeof(ComingSoonNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(ComingSoonDoubleUpButton.URL, typeof(ComingSoonDoubleUpButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(ComingSoonMainNode.URL, typeof(ComingSoonMainNode));
		}
	}
}
