/*
 * Root view of AdDisasterUI. Its first child is the adapter wrapper, which in turn holds the panel
 * and the close button.
 */
namespace AdDisasterUI
{
	public class AdDisasterMainNode : FairyGUI.GComponent
	{
		public AdDisasterAdapterNode adapterNode;
		public const string URL = "ui://wztywy80tmtb3";

		public static AdDisasterMainNode CreateInstance()
		{
			return (AdDisasterMainNode)FairyGUI.UIPackage.CreateObject("AdDisasterUI", "AdDisasterMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast throws if index 0 is any other type.
			adapterNode = (AdDisasterAdapterNode)GetChildAt(0);
		}
	}
}
