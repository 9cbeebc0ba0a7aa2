/// <summary>
/// Makes FairyGUI create CustomLoader for loaders; only loaders created after this call use it.
/// </summary>
public class CustomLoaderBinder
{
	public static void BindAll()
	{
		FairyGUI.UIObjectFactory.SetLoaderExtension(typeof(CustomLoader));
	}
}
