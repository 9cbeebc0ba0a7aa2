/*
 * Reports its guide as triggered when the current event's config key is "main", but only with the
 * education node present, the education scene active and no popup window on top.
 * Guide9CheckNotification feeds the inherited CheckCanOperation, and ClearNotification undoes the
 * registration.
 */
using GameLib.NotificationCenter;

public class Guide9Trigger : GuideTrigger
{

    private const string Guide9TriggerKey = "Guide9TriggerKey";

    public Guide9Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("Guide9CheckNotification", "Guide9TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("Guide9CheckNotification", "Guide9TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    protected override void CheckTrigger()
    {
        // Starts false on every call; the nested guards must all pass before the innermost branch
        // sets it true.
        this.Triggered = false;
        if (EducationUI.EducationNode.Instance != null)
        {
            if (Global.Instance.IsEduScene())
            {
                if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
                {
                    if (EducationUI.EducationNode.Instance.mainData.currentEventData.config.Key == "main")
                    {
                        this.Triggered = true;
                    }
                }
            }
        }
    }
}
