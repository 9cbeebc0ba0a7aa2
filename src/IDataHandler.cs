/// <summary>
/// A module that keeps user data in a table of its own; module.json lists them.
/// </summary>
public interface IDataHandler
{
    void ReloadUserData();

    void SaveCacheData();

    void ClearGameDataByPrefix();

    void ReloadConfigByPrefix();

    void ReloadUserDataByPrefix();

    void DropDB();

    void ChangeLanguage();
}
