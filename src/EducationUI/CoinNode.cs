/*
 * Wraps the "CoinNode" component and binds its first child as coinIcon; the cast fails if that
 * child is not an image.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class CoinNode : GComponent
	{
		public static CoinNode CreateInstance()
		{
			return (CoinNode)UIPackage.CreateObject("EducationUI", "CoinNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.coinIcon = (GImage)base.GetChildAt(0);
		}

		public GImage coinIcon;

		public const string URL = "ui://i5c3g3lse1wftadj1y";
	}
}
