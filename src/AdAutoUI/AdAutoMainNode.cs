/*
 * Root view of the AdAutoUI package, holding the adapter wrapper found at its first child.
 */
namespace AdAutoUI
{
	public class AdAutoMainNode : FairyGUI.GComponent
	{
		public AdAutoAdapterNode adapterNode;
		public const string URL = "ui://w3iej3ugl8tp7";

		public static AdAutoMainNode CreateInstance()
		{
			return (AdAutoMainNode)FairyGUI.UIPackage.CreateObject("AdAutoUI", "AdAutoMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// This resolves to AdAutoAdapterNode only if AdAutoUIBinder.BindAll registered that
			// type before creation; otherwise the cast throws.
			adapterNode = (AdAutoAdapterNode)GetChildAt(0);
		}
	}
}
