/*
 * Binds a button built from the "AdPropNode" component of the EducationUI package to typed fields,
 * so callers reach its controller and six children directly instead of by index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class AdPropNode : GButton
	{
		public static AdPropNode CreateInstance()
		{
			return (AdPropNode)UIPackage.CreateObject("EducationUI", "AdPropNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// Each field is taken by display-list index, so a cast throws if the package changes
			// the order or types of these children.
			this.status = base.GetControllerAt(0);
			this.bg = (GImage)base.GetChildAt(0);
			this.titleLabel1 = (GTextField)base.GetChildAt(1);
			this.titleLabel3 = (GTextField)base.GetChildAt(2);
			this.timeLabel = (GTextField)base.GetChildAt(3);
			this.iconNode = (GImage)base.GetChildAt(4);
			this.titleLabel2 = (GTextField)base.GetChildAt(5);
		}

		public Controller status;

		public GImage bg;

		public GTextField titleLabel1;

		public GTextField titleLabel3;

		public GTextField timeLabel;

		public GImage iconNode;

		public GTextField titleLabel2;

		public const string URL = "ui://i5c3g3ls6uoftadj21";
	}
}
