/*
 * Button subclass exposing two controllers, its background and two title texts, so code can switch
 * its state and text.
 */
namespace ButtonUI
{
	public class AdButton : FairyGUI.GButton
	{
		public FairyGUI.Controller status;
		public FairyGUI.Controller colorStatus;
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField title1;
		public FairyGUI.GTextField title2;
		public const string URL = "ui://1urp4ybgfy8ztadiws";

		public static AdButton CreateInstance()
		{
			return (AdButton)FairyGUI.UIPackage.CreateObject("ButtonUI", "AdButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are indexed apart from children: status is controller 0 and colorStatus
			// is controller 1. Setting selectedIndex on either switches between pages defined in
			// the package.
			status = GetControllerAt(0);
			colorStatus = GetControllerAt(1);
			bg = (FairyGUI.GImage)GetChildAt(2);
			// Children 3 and 5 are skipped, so the titles sit at 4 and 6.
			title1 = (FairyGUI.GTextField)GetChildAt(4);
			title2 = (FairyGUI.GTextField)GetChildAt(6);
		}
	}
}
