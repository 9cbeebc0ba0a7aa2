/*
 * Progress bar subclass that exposes its title text field, the second child, as titleLabel.
 */
namespace AdAutoUI
{
	public class AutoBarNode : FairyGUI.GProgressBar
	{
		public FairyGUI.GTextField titleLabel;
		public const string URL = "ui://w3iej3ugvt48d";

		public static AutoBarNode CreateInstance()
		{
			return (AutoBarNode)FairyGUI.UIPackage.CreateObject("AdAutoUI", "AutoBarNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// This reads index 1, while AutoBarNode1 reads index 0, because the two layouts
			// differ.
			titleLabel = (FairyGUI.GTextField)GetChildAt(1);
		}
	}
}
