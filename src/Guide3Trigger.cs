using GameLib.NotificationCenter;

/// <summary>
/// Fires in the education scene with no popup, while the "main" event is current and the user level
/// has reached event1's unlock level.
/// </summary>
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
        this.Triggered = false;
        bool flag = EducationUI.EducationNode.Instance == null;
        if (!flag)
        {
            bool flag2 = !Global.Instance.IsEduScene();
            if (!flag2)
            {
                bool flag3 = SingletonData<PopupManager>.Instance.GetTopWindow() != null;
                if (!flag3)
                {
                    bool flag4 = EducationUI.EducationNode.Instance.mainData.currentEventData.config.Key != "main";
                    if (!flag4)
                    {
                        EventData eventData = DataHandler<EventDataHandler>.Instance.getEventData("event1");
                        // If there is no event1 data the trigger stays false.
                        bool flag5 = eventData == null;
                        if (!flag5)
                        {
                            int unlockLevel = eventData.config.UnlockLevel;
                            int userLevel = EducationUI.EducationNode.Instance.mainData.userData.userLevel;
                            this.Triggered = (userLevel >= unlockLevel);
                        }
                    }
                }
            }
        }
    }
}
