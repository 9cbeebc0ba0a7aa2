/*
 * Binds the house-unlock panel's background, title image, free and gem buttons, and the needLabel
 * text.
 */
namespace AdUnlockHouseUI
{
	public class AdUnlockHouseNode : FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GImage titleNode;
		public FairyGUI.GButton freeBtn;
		public FairyGUI.GTextField needLabel;
		public FairyGUI.GButton gemBtn;
		public const string URL = "ui://8vw2bo3cwfqc1";

		public static AdUnlockHouseNode CreateInstance()
		{
			return (AdUnlockHouseNode)FairyGUI.UIPackage.CreateObject("AdUnlockHouseUI", "AdUnlockHouseNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleNode = (FairyGUI.GImage)GetChildAt(1);
			freeBtn = (FairyGUI.GButton)GetChildAt(2);
			// Child 3 has no field, so needLabel is index 4 and gemBtn is index 5; reordering
			// children in the package breaks these casts.
			needLabel = (FairyGUI.GTextField)GetChildAt(4);
			gemBtn = (FairyGUI.GButton)GetChildAt(5);
		}
	}
}
