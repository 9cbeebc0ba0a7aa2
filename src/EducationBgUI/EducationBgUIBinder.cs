/*
 * Binds EducationBgNode to its package URL before it is created.
 */
namespace EducationBgUI
{
	public class EducationBgUIBinder
	{
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EducationBgNode.URL, typeof(EducationBgNode));
		}
	}
}
