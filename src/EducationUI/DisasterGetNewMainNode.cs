/*
 * Wraps "DisasterGetNewMainNode", whose first child is a DisasterGetNewAdapterNode, so callers
 * reach the adapter's node and both its transitions through one field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class DisasterGetNewMainNode : GComponent
	{
		public static DisasterGetNewMainNode CreateInstance()
		{
			return (DisasterGetNewMainNode)UIPackage.CreateObject("EducationUI", "DisasterGetNewMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.adapterNode = (DisasterGetNewAdapterNode)base.GetChildAt(0);
		}

		public DisasterGetNewAdapterNode adapterNode;

		public const string URL = "ui://i5c3g3ls93vqtadj6a";
	}
}
