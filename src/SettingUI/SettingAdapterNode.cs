/*
 * A settings container that binds a full-screen close button, the main settings node and a close
 * button from children 0 to 2. The middle child must be created as a SettingNode, or its cast
 * throws.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace SettingUI
{
	public class SettingAdapterNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public SettingNode mainNode;
		public GButton closeButton;

		public const string URL = "ui://oo5yv8k9h7o83";

		public static SettingAdapterNode CreateInstance()
		{
			return (SettingAdapterNode)UIPackage.CreateObject("SettingUI", "SettingAdapterNode");
		}

		public SettingAdapterNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)GetChildAt(0);
			mainNode = (SettingNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
		}
	}
}
