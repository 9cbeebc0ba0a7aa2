/// <summary>
/// One language the settings offer: FileName is the language code of Localizable-&lt;code&gt;.json,
/// Title the localization key of its display name.
/// </summary>
public class LocalizableConfig
{
    public string Title { get; private set; }
    public string FileName { get; private set; }

    public LocalizableConfig(string title, string fileName)
    {
        Title = title;
        FileName = fileName;
    }
}
