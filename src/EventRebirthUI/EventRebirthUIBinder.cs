/*
 * Registers the main, adapter and inner rebirth-event classes with FairyGUI's factory. Call it
 * before creating these items so the casts in their CreateInstance succeed.
 */
namespace EventRebirthUI
{
	public class EventRebirthUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventRebirthMainNode.URL, typeof(EventRebirthMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventRebirthAdapterNode.URL, typeof(EventRebirthAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventRebirthNode.URL, typeof(EventRebirthNode));
		}
	}
}
