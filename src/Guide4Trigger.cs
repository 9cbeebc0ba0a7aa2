/*
 * Triggers its guide when the current event's config key is "event1", provided the education node
 * exists, the education scene is active and no popup is on top. It registers for
 * BackHomeGuideCheckNotification under its own key Guide4TriggerKey, so it is checked on the same
 * notification as BackHomeGuideTrigger, and ClearNotification removes that registration.
 */
using GameLib.NotificationCenter;

public class Guide4Trigger : GuideTrigger
{

    private const string Guide4TriggerKey = "Guide4TriggerKey";

    public Guide4Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("BackHomeGuideCheckNotification", "Guide4TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("BackHomeGuideCheckNotification", "Guide4TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    protected override void CheckTrigger()
    {
        // Starts from false, so any unmet condition below leaves the guide untriggered.
        this.Triggered = false;
        if (EducationUI.EducationNode.Instance != null)
        {
            if (Global.Instance.IsEduScene())
            {
                if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
                {
                    if (EducationUI.EducationNode.Instance.mainData.currentEventData.config.Key == "event1")
                    {
                        this.Triggered = true;
                    }
                }
            }
        }
    }
}
