/// <summary>
/// A module whose config file is loaded during loading; module.json lists them.
/// </summary>
public interface IConfigHandler
{
    bool configLoaded { get; }

    void LoadConfig();

    void ChangeLanguage();
}
