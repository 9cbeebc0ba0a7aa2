/*
 * Maps both TransitionUI package item URLs to their classes, so created objects come out as these
 * types.
 */
namespace TransitionUI
{
	public class TransitionUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(TransitionNode.URL, typeof(TransitionNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(TransitionAdapterNode.URL, typeof(TransitionAdapterNode));
		}
	}
}
