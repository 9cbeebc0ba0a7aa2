/*
 * Lets its guide start while the current event is "main" and mainData.unlockAdTapHouse is set, on
 * top of the usual checks for the education node, the education scene and no popup on top.
 * Guide5CheckNotification drives the check through the inherited CheckCanOperation, and
 * ClearNotification removes the registration.
 */
using GameLib.NotificationCenter;

public class Guide5Trigger : GuideTrigger
{

    private const string Guide5TriggerKey = "Guide5TriggerKey";

    public Guide5Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("Guide5CheckNotification", "Guide5TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("Guide5CheckNotification", "Guide5TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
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
                    if (EducationUI.EducationNode.Instance.mainData.currentEventData.config.Key == "main")
                    {
                        // Copies the flag directly, so Triggered is true exactly when
                        // unlockAdTapHouse is true at check time.
                        this.Triggered = EducationUI.EducationNode.Instance.mainData.unlockAdTapHouse;
                    }
                }
            }
        }
    }
}
