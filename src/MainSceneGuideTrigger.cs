/// <summary>
/// Triggers only when the popup manager reports no top window open.
/// </summary>
public class MainSceneGuideTrigger : GuideTrigger
{

    protected override void CheckTrigger()
    {
        this.Triggered = false;
        if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
        {
            this.Triggered = true;
        }
    }
}
