/*
 * Binds the first child as the text field titleLabel and the second as goBtn, by position in the
 * package item.
 */
namespace RebirthUI
{
	public class RebirthNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GButton goBtn;
		public const string URL = "ui://r9bt3h7un3p62";

		public static RebirthNode CreateInstance()
		{
			return (RebirthNode)FairyGUI.UIPackage.CreateObject("RebirthUI", "RebirthNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(0);
			goBtn = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
