/*
 * Decides whether its guide may start once the user's level reaches the unlock level of the event
 * keyed "event1", checked only while the current event is "main". Guide3CheckNotification drives
 * the check through the inherited CheckCanOperation, and ClearNotification removes that
 * registration.
 */
using GameLib.NotificationCenter;

public class Guide3Trigger : GuideTrigger
{

    private const string Guide3TriggerKey = "Guide3TriggerKey";

    public Guide3Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("Guide3CheckNotification", "Guide3TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("Guide3CheckNotification", "Guide3TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    protected override void CheckTrigger()
    {
        // Reset first so that any failed condition below leaves the guide untriggered.
        this.Triggered = false;
        if (EducationUI.EducationNode.Instance != null)
        {
            if (Global.Instance.IsEduScene())
            {
                if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
                {
                    if (EducationUI.EducationNode.Instance.mainData.currentEventData.config.Key == "main")
                    {
                        EventData eventData = DataHandler<EventDataHandler>.Instance.getEventData("event1");
                        // Without an "event1" entry Triggered stays false.
                        if (eventData != null)
                        {
                            int unlockLevel = eventData.config.UnlockLevel;
                            int userLevel = EducationUI.EducationNode.Instance.mainData.userData.userLevel;
                            // Inclusive comparison: with UnlockLevel 5, a user at level 5 already
                            // triggers.
                            this.Triggered = (userLevel >= unlockLevel);
                        }
                    }
                }
            }
        }
    }
}
