/*
 * Maps each AdAutoUI package item's URL to its C# class so that UIPackage.CreateObject builds
 * these types.
 */
namespace AdAutoUI
{
	public class AdAutoUIBinder
	{
		/// <summary>
		/// This must run before any of these objects are created. Otherwise CreateInstance and the
		/// child casts in ConstructFromXML fail, because plain FairyGUI objects come back.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AutoBarNode1.URL, typeof(AutoBarNode1));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdAutoAdapterNode.URL, typeof(AdAutoAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdAutoMainNode.URL, typeof(AdAutoMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AdAutoNode.URL, typeof(AdAutoNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(AutoBarNode.URL, typeof(AutoBarNode));
		}
	}
}
