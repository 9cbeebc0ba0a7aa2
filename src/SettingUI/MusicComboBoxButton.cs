/*
 * A button that binds two backgrounds, an icon, a title text field and a group from fixed child
 * positions after its layout loads. Index 4 is skipped, and each bound position must keep its
 * type, or its cast throws.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class MusicComboBoxButton : GButton
	{
		public GImage bg;
		public GImage bg1;
		public GImage getIcon;
		public GTextField titleLabel;
		public GGroup titleGroup;

		public const string URL = "ui://oo5yv8k9cabz9";

		public static MusicComboBoxButton CreateInstance()
		{
			return (MusicComboBoxButton)UIPackage.CreateObject("SettingUI", "MusicComboBoxButton");
		}

		public MusicComboBoxButton()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			bg1 = (GImage)GetChildAt(1);
			getIcon = (GImage)GetChildAt(2);
			titleLabel = (GTextField)GetChildAt(3);
			titleGroup = (GGroup)GetChildAt(5);
		}
	}
}
