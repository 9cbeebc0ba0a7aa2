/*
 * Wraps "EducationGuideNode" and binds only the graph at child index 2 as guideSa; children 0 and
 * 1 stay unbound but must remain ahead of it.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class EducationGuideNode : GComponent
	{
		public static EducationGuideNode CreateInstance()
		{
			return (EducationGuideNode)UIPackage.CreateObject("EducationUI", "EducationGuideNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.guideSa = (GGraph)base.GetChildAt(2);
		}

		public GGraph guideSa;

		public const string URL = "ui://i5c3g3ls9vsrtadj2k";
	}
}
