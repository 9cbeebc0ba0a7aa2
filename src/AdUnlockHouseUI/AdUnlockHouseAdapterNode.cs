/*
 * Wraps the house-unlock panel together with a close button that sits beside the panel rather than
 * inside it.
 */
namespace AdUnlockHouseUI
{
	public class AdUnlockHouseAdapterNode : FairyGUI.GComponent
	{
		public AdUnlockHouseNode mainNode;
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://8vw2bo3cwfqc0";

		public static AdUnlockHouseAdapterNode CreateInstance()
		{
			return (AdUnlockHouseAdapterNode)FairyGUI.UIPackage.CreateObject("AdUnlockHouseUI", "AdUnlockHouseAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Both casts depend on AdUnlockHouseUIBinder having registered AdUnlockHouseNode
			// before this object was created.
			mainNode = (AdUnlockHouseNode)GetChildAt(0);
			closeButton = (FairyGUI.GButton)GetChildAt(1);
		}
	}
}
