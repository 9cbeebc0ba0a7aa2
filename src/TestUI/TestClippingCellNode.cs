/*
 * A test component made of two graph shapes, bound from children 0 and 1 as the background and the
 * graph after the base layout is built.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
	public class TestClippingCellNode : GComponent
	{
		public GGraph background;
		public GGraph graph;

		public const string URL = "ui://szy81fhdwjnxe";

		public static TestClippingCellNode CreateInstance()
		{
			return (TestClippingCellNode)UIPackage.CreateObject("TestUI", "TestClippingCellNode");
		}

		public TestClippingCellNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			background = (GGraph)GetChildAt(0);
			graph = (GGraph)GetChildAt(1);
		}
	}
}
