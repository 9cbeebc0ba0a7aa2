using UnityEngine;

/// <summary>
/// Config of the space unit (space.json "space"): its ad skill {id, interval, duration, range},
/// id choosing the class SpaceSkill&lt;id&gt;. Each world has its own file ("event1/space.json"). The
/// handler keeps no player data.
/// </summary>
public sealed class SpaceDataHandler : DataHandler<SpaceDataHandler>
{
    public SpaceConfig spaceConfig { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "space.json";
        _tableName = "space";
        hasConfigExtraPrefix = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        spaceConfig = new SpaceConfig(_config.dictionaryValue("space"));
    }
}
