/*
 * Registers the three rebirth classes with FairyGUI's factory. It must run before any of them is
 * created.
 */
namespace RebirthUI
{
	public class RebirthUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(RebirthMainNode.URL, typeof(RebirthMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(RebirthAdapterNode.URL, typeof(RebirthAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(RebirthNode.URL, typeof(RebirthNode));
		}
	}
}
