/*
 * A list cell button whose background is its first child; TestNode sets its title and its click
 * handler when it renders the cell.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace TestUI
{
	public class TestCellNode : GButton
	{
		public GImage bg;

		public const string URL = "ui://szy81fhdojsc1";

		public static TestCellNode CreateInstance()
		{
			return (TestCellNode)UIPackage.CreateObject("TestUI", "TestCellNode");
		}

		public TestCellNode()
		{
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
		}
	}
}
