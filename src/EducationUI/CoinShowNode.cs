/*
 * Wraps "CoinShowNode", binding child 0 as the coin image and child 1 as the count text; both
 * casts depend on the package keeping that order.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class CoinShowNode : GComponent
	{
		public static CoinShowNode CreateInstance()
		{
			return (CoinShowNode)UIPackage.CreateObject("EducationUI", "CoinShowNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.coinIcon = (GImage)base.GetChildAt(0);
			this.countLabel = (GTextField)base.GetChildAt(1);
		}

		public GImage coinIcon;

		public GTextField countLabel;

		public const string URL = "ui://i5c3g3lse1wftadj1z";
	}
}
