/*
 * Button subclass that exposes only its background image, the first child, as bg so code can reach
 * it directly.
 */
namespace ComingSoonUI
{
	public class ComingSoonDoubleUpButton : FairyGUI.GButton
	{
		public FairyGUI.GImage bg;
		public const string URL = "ui://gv336l6ml4gq4";

		public static ComingSoonDoubleUpButton CreateInstance()
		{
			return (ComingSoonDoubleUpButton)FairyGUI.UIPackage.CreateObject("ComingSoonUI", "ComingSoonDoubleUpButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
		}
	}
}
