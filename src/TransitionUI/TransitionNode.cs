/*
 * Builds package item URL through UIPackage; after the base constructs it, child 0 becomes bg and
 * child 1 the nested TransitionAdapterNode, so the descriptor's child order matters.
 */
namespace TransitionUI
{
	public class TransitionNode : FairyGUI.GComponent
	{
		public FairyGUI.GGraph bg;
		public TransitionAdapterNode adapterNode;
		public const string URL = "ui://t7nq2w5ea1b20";

		public static TransitionNode CreateInstance()
		{
			return (TransitionNode)FairyGUI.UIPackage.CreateObject("TransitionUI", "TransitionNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GGraph)GetChildAt(0);
			adapterNode = (TransitionAdapterNode)GetChildAt(1);
		}
	}
}
