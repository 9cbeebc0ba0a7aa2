/*
 * Top-level view of AdUnlockHouseUI. Its only bound child is the adapter at index 0, from which
 * callers reach mainNode and closeButton.
 */
namespace AdUnlockHouseUI
{
	public class AdUnlockHouseMainNode : FairyGUI.GComponent
	{
		public AdUnlockHouseAdapterNode adapterNode;
		public const string URL = "ui://8vw2bo3cwfqcc";

		public static AdUnlockHouseMainNode CreateInstance()
		{
			return (AdUnlockHouseMainNode)FairyGUI.UIPackage.CreateObject("AdUnlockHouseUI", "AdUnlockHouseMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (AdUnlockHouseAdapterNode)GetChildAt(0);
		}
	}
}
