/*
 * Wraps the ComingSoonNode package item. ConstructFromXML binds its first child as doubleBtn, and
 * the cast throws if that child is not a ComingSoonDoubleUpButton.
 */
namespace ComingSoonUI
{
	public class ComingSoonNode : FairyGUI.GComponent
	{
		public ComingSoonDoubleUpButton doubleBtn;
		public const string URL = "ui://gv336l6ml4gq1";

		public static ComingSoonNode CreateInstance()
		{
			return (ComingSoonNode)FairyGUI.UIPackage.CreateObject("ComingSoonUI", "ComingSoonNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			doubleBtn = (ComingSoonDoubleUpButton)GetChildAt(0);
		}
	}
}
