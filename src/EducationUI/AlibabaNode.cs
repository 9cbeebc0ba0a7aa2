/*
 * Wraps "AlibabaNode" and binds only its time text field, found at child index 1; child 0 is left
 * unbound.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class AlibabaNode : GComponent
	{
		public static AlibabaNode CreateInstance()
		{
			return (AlibabaNode)UIPackage.CreateObject("EducationUI", "AlibabaNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.timeLabel = (GTextField)base.GetChildAt(1);
		}

		public GTextField timeLabel;

		public const string URL = "ui://i5c3g3lsq6oqtadj5t";
	}
}
