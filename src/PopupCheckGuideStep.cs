/// <summary>
/// Guide step that, every half second of ProcessUpdateStatus time, looks up the popup window named
/// by Config.ResourceName in PopupManager. It calls HandlerStepComplete once that window exists and
/// reports OnShowWindow.
/// </summary>
public class PopupCheckGuideStep : NPCGuideStep
{
    private float _currentDelay;
    private float _delay;

    public override void StepProcess()
    {
        base.StepProcess();
        _currentDelay = 0;
        _delay = 0.5f;
    }

    override protected void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        _currentDelay += UnityEngine.Time.deltaTime;
        if (_currentDelay < _delay)
        {
            return;
        }
        // Resetting the accumulator makes the lookup run about once per half second, not on every
        // frame after the first wait.
        _currentDelay = 0;
        IPopupWindow windowComponent = SingletonData<PopupManager>.Instance.GetWindow(Config.ResourceName);
        if ((windowComponent != null) && windowComponent.OnShowWindow)
        {
            HandlerStepComplete();
        }
    }
}
