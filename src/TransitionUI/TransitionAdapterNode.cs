/*
 * Component class for package item URL; CreateInstance builds it through UIPackage, and
 * ConstructFromXML then keeps its first child as loadingTipsLabel.
 */
namespace TransitionUI
{
	public class TransitionAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField loadingTipsLabel;
		public const string URL = "ui://t7nq2w5ea1b21";

		public static TransitionAdapterNode CreateInstance()
		{
			return (TransitionAdapterNode)FairyGUI.UIPackage.CreateObject("TransitionUI", "TransitionAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			loadingTipsLabel = (FairyGUI.GTextField)GetChildAt(0);
		}
	}
}
