/*
 * A test container that binds a back button at child 0 and a TestListClippingNode at child 1. The
 * second cast depends on TestUIBinder.BindAll having registered that type first.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
	public class TestAdapterNode : GComponent
	{
		public GButton backButton;
		public TestListClippingNode clippingNode;

		public const string URL = "ui://szy81fhdsq6i2";

		public static TestAdapterNode CreateInstance()
		{
			return (TestAdapterNode)UIPackage.CreateObject("TestUI", "TestAdapterNode");
		}

		public TestAdapterNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			backButton = (GButton)GetChildAt(0);
			clippingNode = (TestListClippingNode)GetChildAt(1);
		}
	}
}
