/*
 * Wraps "DisasterGetNewAdapterNode", binding its MenuNewGetNode child and two transitions by
 * index; transition 0 becomes ani and transition 1 hideAni, so reordering them in the package
 * swaps which one callers play.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class DisasterGetNewAdapterNode : GComponent
	{
		public static DisasterGetNewAdapterNode CreateInstance()
		{
			return (DisasterGetNewAdapterNode)UIPackage.CreateObject("EducationUI", "DisasterGetNewAdapterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.node = (MenuNewGetNode)base.GetChildAt(0);
			this.ani = base.GetTransitionAt(0);
			this.hideAni = base.GetTransitionAt(1);
		}

		public MenuNewGetNode node;

		public Transition ani;

		public Transition hideAni;

		public const string URL = "ui://i5c3g3ls93vqtadj6b";
	}
}
