/*
 * Button subclass exposing its background and the count text field at child index 3; children 1
 * and 2 get no field.
 */
namespace ButtonUI
{
	public class GemButton : FairyGUI.GButton
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField countLabel;
		public const string URL = "ui://1urp4ybgfy8ztadiwq";

		public static GemButton CreateInstance()
		{
			return (GemButton)FairyGUI.UIPackage.CreateObject("ButtonUI", "GemButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			countLabel = (FairyGUI.GTextField)GetChildAt(3);
		}
	}
}
