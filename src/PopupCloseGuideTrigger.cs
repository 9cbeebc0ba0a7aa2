/// <summary>
/// Registers for PopupWindowOnHideNotification with itself as key and, on each one, compares
/// msg.UserInfo as a string with the config's Trigger.ResourceName; a null or empty ResourceName
/// matches any popup, otherwise only an equal name runs CheckCanOperation. CheckTrigger passes only
/// when no popup remains on top, and ClearNotification unregisters.
/// </summary>
public class PopupCloseGuideTrigger : GuideTrigger
{

    public PopupCloseGuideTrigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, new GameLib.NotificationCenter.NotificationDelegate(this.triggerEvent));
    }

    private void triggerEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        string text = msg.UserInfo.ToString();
        if (this.GuideConfig.Trigger.ResourceName == null || this.GuideConfig.Trigger.ResourceName.Length == 0 || this.GuideConfig.Trigger.ResourceName == text)
        {
            this.CheckCanOperation();
        }
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("PopupWindowOnHideNotification", this, new GameLib.NotificationCenter.NotificationDelegate(this.triggerEvent));
    }

    protected override void CheckTrigger()
    {
        this.Triggered = false;
        if (SingletonData<PopupManager>.Instance.GetTopWindow() == null)
        {
            this.Triggered = true;
        }
    }
}
