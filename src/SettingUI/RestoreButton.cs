/*
 * A button whose only bound part is its first child, which is taken as the background image once
 * the base layout is built.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class RestoreButton : GButton
	{
		public GImage bg;

		public const string URL = "ui://oo5yv8k9cabzb";

		public static RestoreButton CreateInstance()
		{
			return (RestoreButton)UIPackage.CreateObject("SettingUI", "RestoreButton");
		}

		public RestoreButton()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
		}
	}
}
