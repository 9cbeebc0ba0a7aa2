/*
 * Holds the offline config, parsed by OfflineConfig.ReloadConfig from the loaded config, plus
 * public offline-gold fields; loading and saving user data are left to the base class.
 */
using UnityEngine;

public sealed class OfflineDataHandler : DataHandler<OfflineDataHandler>
{
    OfflineConfig _offlineConfig;

    public OfflineConfig offlineConfig { get { return _offlineConfig; } }

    public double originOfflineAddGold = 0d;
    public double offlineAddGold = 0d; //最终增加的离线金币
    public int resourceGoldKey = 0;//同gameConfig.json 里面的key

    protected override void OnInit()
    {
        _configRelativeURL = "offline.json";
        _tableName = "offline";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _offlineConfig = new OfflineConfig();
        _offlineConfig.ReloadConfig(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
    }

    /// <summary>
    /// Empty override, so clearing cached data leaves the gold fields and config as they are and
    /// does not run the base cleanup.
    /// </summary>
    public override void CleanCacheData()
    {
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }

}
