/*
 * Root view of ComingSoonUI; callers reach the panel through adapterNode.mainNode once BindAll has
 * registered the wrapper types.
 */
namespace ComingSoonUI
{
	public class ComingSoonMainNode : FairyGUI.GComponent
	{
		public ComingSoonAdapterNode adapterNode;
		public const string URL = "ui://gv336l6ml4gq7";

		public static ComingSoonMainNode CreateInstance()
		{
			return (ComingSoonMainNode)FairyGUI.UIPackage.CreateObject("ComingSoonUI", "ComingSoonMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (ComingSoonAdapterNode)GetChildAt(0);
		}
	}
}
