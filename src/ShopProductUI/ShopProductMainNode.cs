/*
 * The top-level shop component, holding a background image at child 0 and the
 * ShopProductAdapterNode at child 1. The second cast works only after ShopProductUIBinder.BindAll
 * has registered that type.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace ShopProductUI
{
	public class ShopProductMainNode : GComponent
	{
		public GImage bg;
		public ShopProductAdapterNode adapterNode;

		public const string URL = "ui://ga8a8pe0qqb013";

		public static ShopProductMainNode CreateInstance()
		{
			return (ShopProductMainNode)UIPackage.CreateObject("ShopProductUI", "ShopProductMainNode");
		}

		public ShopProductMainNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			adapterNode = (ShopProductAdapterNode)GetChildAt(1);
		}
	}
}
