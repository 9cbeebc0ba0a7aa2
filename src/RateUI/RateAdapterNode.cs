/*
 * Binds the rating dialog's first child as closeButton. The cast throws if that child is not a
 * button.
 */
namespace RateUI
{
	public class RateAdapterNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton closeButton;
		public const string URL = "ui://r4te5u2ik1m51";

		public static RateAdapterNode CreateInstance()
		{
			return (RateAdapterNode)FairyGUI.UIPackage.CreateObject("RateUI", "RateAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			closeButton = (FairyGUI.GButton)GetChildAt(0);
		}
	}
}
