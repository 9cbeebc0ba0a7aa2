/// <summary>
/// Popups queued on the popup manager.
/// </summary>
public enum PopupNodeOption
{
    OfflineRewardNode,
    LevelupShow,
    DisasterGetNew,
}
