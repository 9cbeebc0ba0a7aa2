/// <summary>
/// Kinds of bottom menu cell, in the order the menu lists them.
/// </summary>
public enum MenuCellNodeType
{
    ChangeScene,
    AdTapHouse,
    HumanOutput,
    HumanSpeed,
    HumanExtraCount,
    DisasterCount,
    DisasterAd,
    DisasterOutput,
    DisasterSpeed,
    DisasterSkill,
    RemoveAd,
    Switch,
}
