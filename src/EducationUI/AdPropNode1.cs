/*
 * Binds the "AdPropNode1" button the same way as AdPropNode, but it has a second controller and no
 * third title label, so the timer, icon and second title sit one index lower.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class AdPropNode1 : GButton
	{
		public static AdPropNode1 CreateInstance()
		{
			return (AdPropNode1)UIPackage.CreateObject("EducationUI", "AdPropNode1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.status = base.GetControllerAt(0);
			// Controller order matters: status is index 0 and eventStatus is index 1, and TopNode
			// selects eventStatus pages by name.
			this.eventStatus = base.GetControllerAt(1);
			this.bg = (GImage)base.GetChildAt(0);
			this.titleLabel1 = (GTextField)base.GetChildAt(1);
			this.timeLabel = (GTextField)base.GetChildAt(2);
			this.iconNode = (GImage)base.GetChildAt(3);
			this.titleLabel2 = (GTextField)base.GetChildAt(4);
		}

		public Controller status;

		public Controller eventStatus;

		public GImage bg;

		public GTextField titleLabel1;

		public GTextField timeLabel;

		public GImage iconNode;

		public GTextField titleLabel2;

		public const string URL = "ui://i5c3g3lsoqmctadj44";
	}
}
