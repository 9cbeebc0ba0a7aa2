/*
 * Maps three CommonUI package URLs to their classes. It must run before those items are created,
 * or the casts in CreateInstance fail.
 */
namespace CommonUI
{
	public class CommonUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(SimpleAlertMainNode.URL, typeof(SimpleAlertMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(SimpleAlertAdapterNode.URL, typeof(SimpleAlertAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(LocusAnimationNode.URL, typeof(LocusAnimationNode));
		}
	}
}
