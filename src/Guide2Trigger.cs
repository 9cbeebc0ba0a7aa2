/// <summary>
/// Listens for Guide2CheckNotification and routes it through the inherited CheckCanOperation, and
/// ClearNotification undoes the registration. CheckTrigger starts from false and passes only when
/// the education node exists, the scene is the education scene, no popup is on top, and the user's
/// exp has reached what getLevelExp returns for the next level; for example, at level 3 with
/// getLevelExp(4) returning 500, exp 500 or more passes.
/// </summary>
public class Guide2Trigger : GuideTrigger
{

    private const string Guide2TriggerKey = "Guide2TriggerKey";

    public Guide2Trigger()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.Register("Guide2CheckNotification", "Guide2TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
    }

    private void BackHomeEvent(GameLib.NotificationCenter.NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("Guide2CheckNotification", "Guide2TriggerKey", new GameLib.NotificationCenter.NotificationDelegate(this.BackHomeEvent));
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
                    GameUserData userData = EducationUI.EducationNode.Instance.mainData.userData;
                    if (userData.exp >= userData.getLevelExp(userData.userLevel + 1))
                    {
                        this.Triggered = true;
                    }
                }
            }
        }
    }
}
