/*
 * Wraps the rebirth body. Child 0 is cast to RebirthNode and child 1 to the close button, so the
 * package must keep that order.
 */
namespace RebirthUI
{
	public class RebirthAdapterNode : FairyGUI.GComponent
	{
		public RebirthNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://r9bt3h7un3p61";

		public static RebirthAdapterNode CreateInstance()
		{
			return (RebirthAdapterNode)FairyGUI.UIPackage.CreateObject("RebirthUI", "RebirthAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (RebirthNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
