/*
 * Outer rebirth component. Its first child is cast to RebirthAdapterNode, which holds once
 * RebirthUIBinder has registered that URL.
 */
namespace RebirthUI
{
	public class RebirthMainNode : FairyGUI.GComponent
	{
		public RebirthAdapterNode adapterNode;
		public const string URL = "ui://r9bt3h7un3p60";

		public static RebirthMainNode CreateInstance()
		{
			return (RebirthMainNode)FairyGUI.UIPackage.CreateObject("RebirthUI", "RebirthMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (RebirthAdapterNode)GetChildAt(0);
		}
	}
}
