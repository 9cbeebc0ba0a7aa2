/*
 * The dropdown popup component; after the base layout is built, it binds child 1 as the list that
 * holds the entries, and leaves child 0 unbound.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class LanguageComboBoxNodePopup : GComponent
	{
		public GList list;

		public const string URL = "ui://oo5yv8k9cabz5";

		public static LanguageComboBoxNodePopup CreateInstance()
		{
			return (LanguageComboBoxNodePopup)UIPackage.CreateObject("SettingUI", "LanguageComboBoxNodePopup");
		}

		public LanguageComboBoxNodePopup()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			list = (GList)GetChildAt(1);
		}
	}
}
