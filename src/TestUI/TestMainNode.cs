/*
 * Test root view whose adapterNode is its first child. The ConstructFromResource override only
 * forwards to the base, which builds the children that ConstructFromXML then reads.
 */
namespace TestUI
{
	public class TestMainNode : FairyGUI.GComponent
	{
		public TestAdapterNode adapterNode;
		public const string URL = "ui://szy81fhdqqb0f";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
		}

		public static TestMainNode CreateInstance()
		{
			return (TestMainNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (TestAdapterNode)GetChildAt(0);
		}
	}
}
