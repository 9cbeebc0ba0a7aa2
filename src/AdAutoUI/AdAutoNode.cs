/*
 * Gives typed access to the auto-offer panel's children: the background, the title image and text,
 * the free and gem buttons, and two progress bars.
 */
namespace AdAutoUI
{
	public class AdAutoNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GImage titleNode;
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GButton freeBtn;
		public FairyGUI.GButton gemBtn;
		public AutoBarNode1 barNode1;
		public AutoBarNode barNode2;
		public const string URL = "ui://w3iej3ugl8tp8";

		public static AdAutoNode CreateInstance()
		{
			return (AdAutoNode)FairyGUI.UIPackage.CreateObject("AdAutoUI", "AdAutoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleNode = (FairyGUI.GImage)GetChildAt(1);
			titleLabel = (FairyGUI.GTextField)GetChildAt(2);
			// Children 4, 6 and 7 get no field. Each index is the child's position in the package
			// layout, so adding or removing an earlier child shifts the ones after it.
			freeBtn = (FairyGUI.GButton)GetChildAt(3);
			gemBtn = (FairyGUI.GButton)GetChildAt(5);
			// barNode1 and barNode2 are two distinct bar types whose title labels sit at different
			// child indices.
			barNode1 = (AutoBarNode1)GetChildAt(8);
			barNode2 = (AutoBarNode)GetChildAt(9);
		}
	}
}
