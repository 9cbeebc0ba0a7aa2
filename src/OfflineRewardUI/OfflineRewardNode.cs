/*
 * Binds the first controller as adStatus and three children by index: a text field, a plain
 * button, and the OfflineRewardTripleUPButton. The last cast relies on OfflineRewardUIBinder
 * having registered that button's URL before creation.
 */
namespace OfflineRewardUI
{
	public class OfflineRewardNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller adStatus;
		public FairyGUI.GTextField loadingTispLabel;
		public FairyGUI.GButton doubleBtn;
		public OfflineRewardTripleUPButton tripleBtn;
		public const string URL = "ui://o6fr1w3dh8j42";

		public static OfflineRewardNode CreateInstance()
		{
			return (OfflineRewardNode)FairyGUI.UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adStatus = GetControllerAt(0);
			loadingTispLabel = (FairyGUI.GTextField)GetChildAt(0);
			doubleBtn = (FairyGUI.GButton)GetChildAt(1);
			tripleBtn = (OfflineRewardTripleUPButton)GetChildAt(2);
		}
	}
}
