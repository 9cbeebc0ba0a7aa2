/*
 * Offers an event rebirth whose button is enabled only while educationData reports the rebirth
 * target as met, refreshed on every level change. Pressing it performs the rebirth, records the
 * event as cleared and reloads the education scene for the current event.
 */
using ButtonUI;
using EducationUI;
using FairyGUI;

public class EventRebirthWindow : PopupWindow<EventRebirthUI.EventRebirthMainNode>
{
    private BaseUISource _uiSource;

    public EventRebirthWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "EventRebirthUI" });
        AddUISource(_uiSource);
        PackageName = "EventRebirthUI";
        ResourceName = "EventRebirthMainNode";
    }

    public override void Dispose()
    {
        // Unsubscribes so later level changes don't reach this window's disposed UI.
        educationData.changeLevelEvent -= onChangeLevelEvent;
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.tripleBtn.onClick.Add(tripleBtnEvent);
        // Sets the initial button state before subscribing; the level argument is ignored.
        onChangeLevelEvent(0);
        educationData.changeLevelEvent += onChangeLevelEvent;
    }

    private void tripleBtnEvent()
    {
        // 进行重生
        educationData.upgradeEventRebirth();
        DataHandler<EventDataHandler>.Instance.updateEventClearData(educationData.currentEventData, true);
        SingletonData<PopupManager>.Instance.ReloadEducationScene(educationData.currentEventData.config.Key);
    }

    private void onChangeLevelEvent(int level)
    {
        mainNode.adapterNode.mainNode.tripleBtn.enabled = educationData.isEventRebirthTarget;
    }
}
