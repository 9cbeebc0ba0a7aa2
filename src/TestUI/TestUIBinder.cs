/*
 * Registers seven TestUI component classes with FairyGUI's object factory, keyed by each class's
 * URL. BindAll must run before these items are created, because CreateInstance and the child casts
 * in the adapter nodes expect the subclasses.
 */
using FairyGUI;

namespace TestUI
{
	public class TestUIBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(TestMAdapterNode.URL, typeof(TestMAdapterNode));
			UIObjectFactory.SetPackageItemExtension(TestCellNode.URL, typeof(TestCellNode));
			UIObjectFactory.SetPackageItemExtension(TestMainNode.URL, typeof(TestMainNode));
			UIObjectFactory.SetPackageItemExtension(TestNode.URL, typeof(TestNode));
			UIObjectFactory.SetPackageItemExtension(TestAdapterNode.URL, typeof(TestAdapterNode));
			UIObjectFactory.SetPackageItemExtension(TestListClippingNode.URL, typeof(TestListClippingNode));
			UIObjectFactory.SetPackageItemExtension(TestClippingCellNode.URL, typeof(TestClippingCellNode));
		}
	}
}
