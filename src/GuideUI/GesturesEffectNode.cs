using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
	/// <summary>
	/// Tap ripple played by the hand and by the guide layer; aniStatus page 1 is the ripple's start.
	/// </summary>
	public class GesturesEffectNode : GComponent
	{
		public Controller aniStatus;
		public Transition ani;

		public const string URL = "ui://8zd6mgzzqu4x2";

		public static GesturesEffectNode CreateInstance()
		{
			return (GesturesEffectNode)UIPackage.CreateObject("GuideUI", "GesturesEffectNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			aniStatus = GetControllerAt(0);
			ani = GetTransitionAt(0);
		}
	}
}
