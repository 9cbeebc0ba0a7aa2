/// <summary>
/// Fires whenever no popup window is open.
/// </summary>
public class MainSceneGuideTrigger : GuideTrigger
{

    protected override void CheckTrigger()
    {
        this.Triggered = false;
        bool flag = SingletonData<PopupManager>.Instance.GetTopWindow() != null;
        if (!flag)
        {
            this.Triggered = true;
        }
    }
}
