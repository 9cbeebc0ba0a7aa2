/*
 * A test component that stacks a background graph, a list and a mask graph, bound from children 0,
 * 1 and 2; each child must keep its type at that position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
	public class TestListClippingNode : GComponent
	{
		public GGraph background;
		public GList list;
		public GGraph maskGraph;

		public const string URL = "ui://szy81fhdwjnxd";

		public static TestListClippingNode CreateInstance()
		{
			return (TestListClippingNode)UIPackage.CreateObject("TestUI", "TestListClippingNode");
		}

		public TestListClippingNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			background = (GGraph)GetChildAt(0);
			list = (GList)GetChildAt(1);
			maskGraph = (GGraph)GetChildAt(2);
		}
	}
}
