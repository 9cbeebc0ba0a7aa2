/*
 * A small reward display inside a shop cell; it binds a background, an icon and the count label
 * from children 0 to 2, and ShopProductCellNode.ReloadData fills the count label.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace ShopProductUI
{
	public class ShopProductGemNode : GComponent
	{
		public GImage bg;
		public GImage iconNode;
		public GTextField countLabel;

		public const string URL = "ui://ga8a8pe0h27612";

		public static ShopProductGemNode CreateInstance()
		{
			return (ShopProductGemNode)UIPackage.CreateObject("ShopProductUI", "ShopProductGemNode");
		}

		public ShopProductGemNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			iconNode = (GImage)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(2);
		}
	}
}
