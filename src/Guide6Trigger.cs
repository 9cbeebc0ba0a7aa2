/*
 * Allows its guide once the unlock-system data handler reports the system keyed "eventRebirth" as
 * unlocked, checked only when the education node exists, the education scene is active and no
 * popup is on top. Guide6CheckNotification triggers the check through the inherited
 * CheckCanOperation, and ClearNotification removes the registration.
 */
using GameLib.NotificationCenter;

public class Guide6Trigger : GuideTrigger
{

    private const string Guide6TriggerKey = "Guide6TriggerKey";

    public Guide6Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("Guide6CheckNotification", "Guide6TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("Guide6CheckNotification", "Guide6TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    protected override void CheckTrigger()
    {
        // Reset first so that any failed guard below leaves Triggered false.
        this.Triggered = false;
        if (EducationUI.EducationNode.Instance != null)
        {
            if (Global.Instance.IsEduScene())
            {
                if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
                {
                    if (DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("eventRebirth", null, false))
                    {
                        this.Triggered = true;
                    }
                }
            }
        }
    }
}
