/// <summary>
/// What the game asks of a popup window without knowing its content type: whether the back key
/// may close it, closing it with a call once it has left the stage, whether it is showing, and the
/// name of its content component.
/// </summary>
public interface IPopupWindow
{
    string ResourceName { get; }
    bool CanQuit();
    void CloseWindowDoEvent(OnRemovedFromStageEvent removedEvent);
    bool OnShowWindow { get; }
}
