/*
 * Holds the ComingSoonUI panel as its first child; the panel's class is registered by a literal
 * URL in ComingSoonUIBinder.
 */
namespace ComingSoonUI
{
	public class ComingSoonAdapterNode : FairyGUI.GComponent
	{
		public ComingSoonNode mainNode;
		public const string URL = "ui://gv336l6ml4gq0";

		public static ComingSoonAdapterNode CreateInstance()
		{
			return (ComingSoonAdapterNode)FairyGUI.UIPackage.CreateObject("ComingSoonUI", "ComingSoonAdapterNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			mainNode = (ComingSoonNode)GetChildAt(0);
		}
	}
}
