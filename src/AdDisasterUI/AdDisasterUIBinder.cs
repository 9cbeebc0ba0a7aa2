/*
 * Registers the three AdDisasterUI classes with the FairyGUI object factory. Call BindAll before
 * creating any of them, or the typed casts fail.
 */
namespace AdDisasterUI
{
	public class AdDisasterUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdDisasterAdapterNode.URL, typeof(AdDisasterAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdDisasterMainNode.URL, typeof(AdDisasterMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdDisasterNode.URL, typeof(AdDisasterNode));
		}
	}
}
