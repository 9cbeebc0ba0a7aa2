/*
 * A FairyGUI combo box whose dropdown list, each time it is rendered, marks as selected the entry
 * whose name equals the current language. After its layout loads, it binds two of its child images
 * by fixed position.
 */
using FairyGUI;

using UnityEngine;
using ShopProductUI;

namespace SettingUI{
	public class LanguageComboBoxNode : GComboBox
	{
		public GImage iconNode;
		public GImage arrorIcon;

		public const string URL = "ui://oo5yv8k9cabz6";

		protected override void RenderDropdownList() {
			base.RenderDropdownList();
            // Each dropdown child's name is compared exactly with this string, so entry names must
            // equal the language values.
            string currentLanguage =  Common.GetCurrentLanguage();
			foreach(var child in _list.GetChildren()) {
                var btn = child.asButton;
				if(child.name == currentLanguage) {
					btn.selected = true;
				}
			}
		}

		public static LanguageComboBoxNode CreateInstance()
		{
			return (LanguageComboBoxNode)UIPackage.CreateObject("SettingUI", "LanguageComboBoxNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// These are fixed child positions in the package layout; if the layout is reordered,
			// these casts throw or pick up the wrong nodes.
			iconNode = (GImage)GetChildAt(5);
			arrorIcon = (GImage)GetChildAt(6);
		}
	}
}
