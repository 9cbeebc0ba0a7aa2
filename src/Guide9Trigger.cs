using GameLib.NotificationCenter;

/// <summary>
/// Fires in the education scene with no popup whenever the current event is "main".
/// </summary>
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
                        this.Triggered = true;
                    }
                }
            }
        }
    }
}
