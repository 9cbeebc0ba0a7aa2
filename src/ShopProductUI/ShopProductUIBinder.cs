/*
 * Registers the five shop component classes with FairyGUI's object factory, so that package items
 * are created as these subclasses. It must run before any CreateInstance call or nested child
 * cast, or those casts throw.
 */
using FairyGUI;

namespace ShopProductUI
{
	public class ShopProductUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(ShopProductGemNode.URL, typeof(ShopProductGemNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductCellNode.URL, typeof(ShopProductCellNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductAdapterNode.URL, typeof(ShopProductAdapterNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductNode.URL, typeof(ShopProductNode));
			UIObjectFactory.SetPackageItemExtension(ShopProductMainNode.URL, typeof(ShopProductMainNode));
		}
	}
}
