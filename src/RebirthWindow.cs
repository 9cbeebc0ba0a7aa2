using RebirthUI;
using EducationUI;

/// <summary>
/// Offers a world the player has reached the level for but not opened yet; its button opens the
/// world and moves there, as the menu does for a world already open.
/// </summary>
public class RebirthWindow : PopupWindow<RebirthMainNode>
{
    private BaseUISource _uiSource;
    private EventData _eventData;

    public RebirthWindow(EventData eventData)
    {
        _uiSource = new BaseUISource(true, new string[] { "RebirthUI" });
        AddUISource(_uiSource);
        PackageName = "RebirthUI";
        ResourceName = "RebirthMainNode";
        _eventData = eventData;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey(_eventData.objectConfig.Title);
        mainNode.adapterNode.mainNode.goBtn.onClick.Add(goBtnEvent);
    }

    private void goBtnEvent()
    {
        // The offline time of the world being left is saved before the key changes, so its
        // offline gain counts from now.
        DataHandler<EventDataHandler>.Instance.updateLastOfflineTime(educationData.currentEventData);
        Common.SetStringToUserDefaults(_eventData.config.Key, "currentSceneName");
        DataHandler<EventDataHandler>.Instance.unlockEventById(_eventData.id);
        SingletonData<PopupManager>.Instance.ReloadEducationScene(_eventData.config.Key);
    }
}
