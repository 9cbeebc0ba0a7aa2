/*
 * Registers seven EventAlibabaUI classes; two of them, the adapter and the button, are keyed by
 * literal URL strings instead of URL constants.
 */
namespace EventAlibabaUI
{
	public class EventAlibabaUIBinder
	{
		/// <summary>
		/// Run this once before creating anything from this package. EventAlibabaNode and
		/// EventAlibabaMainNode cast children to these types during construction, so an
		/// unregistered type shows up as an InvalidCastException.
		/// </summary>
		public static void BindAll()
		{
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventAlibabaLittleUpgradeNode1.URL, typeof(EventAlibabaLittleUpgradeNode1));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventAlibabaLittleUpgradeNode2.URL, typeof(EventAlibabaLittleUpgradeNode2));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://7ix8n2zvrg1t7", typeof(EventAlibabaAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventAlibabaNode.URL, typeof(EventAlibabaNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://7ix8n2zvrg1tb", typeof(EventAlibabaButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventAlibabaLittleUpgradeNode.URL, typeof(EventAlibabaLittleUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension(EventAlibabaMainNode.URL, typeof(EventAlibabaMainNode));
		}
	}
}
