/*
 * Wraps "DisasterUINode", binding the buffStatus controller at index 0 and the speed and auto
 * images at child indices 0 and 1.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class DisasterUINode : GComponent
	{
		public static DisasterUINode CreateInstance()
		{
			return (DisasterUINode)UIPackage.CreateObject("EducationUI", "DisasterUINode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.buffStatus = base.GetControllerAt(0);
			this.speedIcon = (GImage)base.GetChildAt(0);
			this.autoIcon = (GImage)base.GetChildAt(1);
		}

		public Controller buffStatus;

		public GImage speedIcon;

		public GImage autoIcon;

		public const string URL = "ui://i5c3g3lsqkfgtadj6l";
	}
}
