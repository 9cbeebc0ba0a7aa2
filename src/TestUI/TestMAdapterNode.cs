/*
 * The container for the debug menu; it binds the close button, the action list and the version
 * label from children 0 to 2, which TestNode then fills and wires after loading.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
	public class TestMAdapterNode : GComponent
	{
		public GButton closeButton;
		public GList list;
		public GTextField versionLabel;

		public const string URL = "ui://szy81fhdojsc0";

		public static TestMAdapterNode CreateInstance()
		{
			return (TestMAdapterNode)UIPackage.CreateObject("TestUI", "TestMAdapterNode");
		}

		public TestMAdapterNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			closeButton = (GButton)GetChildAt(0);
			list = (GList)GetChildAt(1);
			versionLabel = (GTextField)GetChildAt(2);
		}
	}
}
