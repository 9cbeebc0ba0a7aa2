/*
 * Background component whose first controller, eventStatus, selects among the page states set up
 * in the package.
 */
namespace EducationBgUI
{
	public class EducationBgNode : FairyGUI.GComponent
	{
		public FairyGUI.Controller eventStatus;
		public const string URL = "ui://7h9qul18g3syb";

		public static EducationBgNode CreateInstance()
		{
			return (EducationBgNode)FairyGUI.UIPackage.CreateObject("EducationBgUI", "EducationBgNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			eventStatus = GetControllerAt(0);
		}
	}
}
