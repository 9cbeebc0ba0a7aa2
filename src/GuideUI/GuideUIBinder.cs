/*
 * Registers four GuideUI classes with FairyGUI's factory, so objects created from those package
 * URLs are built as instances of them.
 */
using FairyGUI;

namespace GuideUI
{
	public class GuideUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(GuideGesturesNode.URL, typeof(GuideGesturesNode));
			UIObjectFactory.SetPackageItemExtension(GesturesMainNode.URL, typeof(GesturesMainNode));
			UIObjectFactory.SetPackageItemExtension(GesturesEffectNode.URL, typeof(GesturesEffectNode));
			UIObjectFactory.SetPackageItemExtension(GuideNodeLayer.URL, typeof(GuideNodeLayer));
		}
	}
}
