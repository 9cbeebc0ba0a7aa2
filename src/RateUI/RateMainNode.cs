/*
 * Outer rating component. Its first child is cast to RateAdapterNode, which needs RateUIBinder to
 * have run first.
 */
namespace RateUI
{
	public class RateMainNode : FairyGUI.GComponent
	{
		public RateAdapterNode adapterNode;
		public const string URL = "ui://r4te5u2ik1m50";

		public static RateMainNode CreateInstance()
		{
			return (RateMainNode)FairyGUI.UIPackage.CreateObject("RateUI", "RateMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (RateAdapterNode)GetChildAt(0);
		}
	}
}
