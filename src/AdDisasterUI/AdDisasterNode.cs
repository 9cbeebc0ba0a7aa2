/*
 * Exposes the disaster panel's background, title image, description text and the free and gem
 * buttons.
 */
namespace AdDisasterUI
{
	public class AdDisasterNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GImage titleNode;
		public FairyGUI.GButton freeBtn;
		public FairyGUI.GTextField titleDescLabel;
		public FairyGUI.GButton gemBtn;
		public const string URL = "ui://wztywy80tmtb4";

		public static AdDisasterNode CreateInstance()
		{
			return (AdDisasterNode)FairyGUI.UIPackage.CreateObject("AdDisasterUI", "AdDisasterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleNode = (FairyGUI.GImage)GetChildAt(1);
			// Unlike AdAutoNode, freeBtn is index 2, and the description text sits between the two
			// buttons at index 3. Every child from 0 to 4 is bound.
			freeBtn = (FairyGUI.GButton)GetChildAt(2);
			titleDescLabel = (FairyGUI.GTextField)GetChildAt(3);
			gemBtn = (FairyGUI.GButton)GetChildAt(4);
		}
	}
}
