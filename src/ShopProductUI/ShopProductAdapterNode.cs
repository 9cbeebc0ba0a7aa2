/*
 * A shop container that binds a resource label, the product list node and a close button from
 * children 0, 1 and 2. Child 1 is a ShopProductNode only if ShopProductUIBinder.BindAll ran before
 * creation.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace ShopProductUI
{
	public class ShopProductAdapterNode : GComponent
	{
		public GLabel resourceNode;
		public ShopProductNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://ga8a8pe0h276j";

		public static ShopProductAdapterNode CreateInstance()
		{
			return (ShopProductAdapterNode)UIPackage.CreateObject("ShopProductUI", "ShopProductAdapterNode");
		}

		public ShopProductAdapterNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			resourceNode = (GLabel)GetChildAt(0);
			mainNode = (ShopProductNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
		}
	}
}
