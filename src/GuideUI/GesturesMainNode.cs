using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
	/// <summary>
	/// The guide's hand: rotated to point in the gesture's direction, with its tap effect as child 0.
	/// </summary>
	public class GesturesMainNode : GComponent
	{
		public Controller aniStatus;
		public GesturesEffectNode effectNode;
		public Transition ani;

		public const string URL = "ui://8zd6mgzzqu4x1";

		public static GesturesMainNode CreateInstance()
		{
			return (GesturesMainNode)UIPackage.CreateObject("GuideUI", "GesturesMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			aniStatus = GetControllerAt(0);
			effectNode = (GesturesEffectNode)GetChildAt(0);
			ani = GetTransitionAt(0);
		}
	}
}
