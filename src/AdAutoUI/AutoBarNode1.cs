/*
 * Second progress bar variant for the auto-offer panel; its label is the first child.
 */
namespace AdAutoUI
{
	public class AutoBarNode1 : FairyGUI.GProgressBar
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://w3iej3ugixt0e";

		public static AutoBarNode1 CreateInstance()
		{
			return (AutoBarNode1)FairyGUI.UIPackage.CreateObject("AdAutoUI", "AutoBarNode1");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// This reads index 0, whereas AutoBarNode reads index 1, so the two types cannot be
			// swapped in AdAutoNode.
			titleLabel = (FairyGUI.GTextField)GetChildAt(0);
		}
	}
}
