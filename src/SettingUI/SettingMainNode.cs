/*
 * The top-level settings component; its first child must be created as a SettingAdapterNode and is
 * bound to adapterNode after the base layout loads.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class SettingMainNode : GComponent
	{
		public SettingAdapterNode adapterNode;

		public const string URL = "ui://oo5yv8k9qqb0r";

		public static SettingMainNode CreateInstance()
		{
			return (SettingMainNode)UIPackage.CreateObject("SettingUI", "SettingMainNode");
		}

		public SettingMainNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (SettingAdapterNode)GetChildAt(0);
		}
	}
}
