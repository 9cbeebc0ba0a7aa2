/*
 * Wraps the disaster panel and its close button; both are fetched by position once the base
 * constructor has built the children.
 */
namespace AdDisasterUI
{
	public class AdDisasterAdapterNode : FairyGUI.GComponent
	{
		public AdDisasterNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://wztywy80tmtb0";

		public static AdDisasterAdapterNode CreateInstance()
		{
			return (AdDisasterAdapterNode)FairyGUI.UIPackage.CreateObject("AdDisasterUI", "AdDisasterAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 must be an AdDisasterNode, which requires AdDisasterUIBinder.BindAll to have
			// run first.
			mainNode = (AdDisasterNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
