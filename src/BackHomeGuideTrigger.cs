/// <summary>
/// Re-checks whether its guide may start each time BackHomeGuideCheckNotification is posted, by
/// running the inherited CheckCanOperation; ClearNotification removes that registration under the
/// same key. CheckTrigger first resets Triggered to false and sets it true only when the education
/// node exists, the education scene is active and no popup window is on top.
/// </summary>
public class BackHomeGuideTrigger : GuideTrigger
{

    private const string BackHomeGuideTriggerKey = "BackHomeGuideTrigger";

    public BackHomeGuideTrigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("BackHomeGuideCheckNotification", "BackHomeGuideTrigger", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("BackHomeGuideCheckNotification", "BackHomeGuideTrigger", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    protected override void CheckTrigger()
    {
        this.Triggered = false;
        if (EducationUI.EducationNode.Instance != null)
        {
            if (Global.Instance.IsEduScene())
            {
                if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
                {
                    this.Triggered = true;
                }
            }
        }
    }
}
