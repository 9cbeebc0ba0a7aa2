/*
 * Wraps the auto-offer panel: after the base has built the children from the package, it keeps the
 * panel and its close button as typed fields.
 */
namespace AdAutoUI
{
	public class AdAutoAdapterNode : FairyGUI.GComponent
	{
		public AdAutoNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://w3iej3ugl8tp5";

		public static AdAutoAdapterNode CreateInstance()
		{
			return (AdAutoAdapterNode)FairyGUI.UIPackage.CreateObject("AdAutoUI", "AdAutoAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Index 0 must be an AdAutoNode and index 1 a button, or these casts throw.
			mainNode = (AdAutoNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
