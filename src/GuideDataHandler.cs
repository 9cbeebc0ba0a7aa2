/*
 * Tracks the game's guides (tutorial flows): it parses a protobuf guide table, keeps one progress
 * record per guide in user data under the guide id as a string, and runs a GuideData object for
 * each guide that was unfinished at load. On user-data load, CheckReloadLocalAndServerData first
 * creates missing records and marks guides complete when a related guide is already complete;
 * InitGuideDataList then rebuilds the runners from those records, ordered by the config's Order.
 * While a guide runs, IsGuiding and CurrentGuideData identify it. StopGuideData writes counts back
 * according to the config's save flags, reloads the runner from its record and clears both fields.
 * The static helpers post notifications only while a guide runs, or only while a given guide's
 * record is not complete.
 */
using System;
using System.Collections.Generic;

internal sealed class GuideDataHandler : DataHandler<GuideDataHandler>
{
    /// <summary>
    /// Read by the IsGuideN properties and by PostNotification; CleanCacheData and StopGuideData
    /// clear it together with CurrentGuideData.
    /// </summary>
    public bool IsGuiding;
    /// <summary>
    /// The IsGuideN properties dereference this whenever IsGuiding is true, so it must be non-null
    /// while IsGuiding is set.
    /// </summary>
    public GuideData CurrentGuideData;

    private GuideConfigRoot _guideConfigRoot;

    /// <summary>
    /// Holds only guides that were not complete when InitConfig built it, sorted by config Order;
    /// completed runners are stopped but stay in the list until the next rebuild.
    /// </summary>
    public ExtendList<GuideData> GuideDataList { get; private set; }

    public const string USERNAMEKEY = "<USERNAME>";
    /// <summary>
    /// Starts with a single entry, USERNAMEKEY mapped to an empty string.
    /// </summary>
    public Dictionary<string, object> IconDictionary = new Dictionary<string, object>
    {
        {USERNAMEKEY, ""}
    };

    /// <summary>
    /// Each IsGuideN property is true only while a guide runs and the current guide's config Id
    /// equals N; for example, IsGuide3 is false for guide 3 once StopGuideData has cleared
    /// IsGuiding.
    /// </summary>
    public bool IsGuide1
    {
        get
        {
            return IsGuiding && CurrentGuideData.GuideConfig.Id == 1;
        }
    }

    public bool IsGuide2
    {
        get
        {
            return IsGuiding && CurrentGuideData.GuideConfig.Id == 2;
        }
    }

    public bool IsGuide3
    {
        get
        {
            return IsGuiding && CurrentGuideData.GuideConfig.Id == 3;
        }
    }

    public bool IsGuide5
    {
        get
        {
            return IsGuiding && CurrentGuideData.GuideConfig.Id == 5;
        }
    }

    public bool IsGuide9
    {
        get
        {
            return IsGuiding && CurrentGuideData.GuideConfig.Id == 9;
        }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "guide.bytes";
        _tableName = "guide";
        GuideDataList = new ExtendList<GuideData>();
        CurrentGuideData = null;
        // The config asset is parsed as protobuf bytes in OnLoadConfig, not as a dictionary.
        isProtobuf = true;
    }

    public override void CleanCacheData()
    {
        CurrentGuideData = null;
        IsGuiding = false;
        // Every runner is stopped before the list is cleared, so none keeps running after its
        // reference is dropped; ToArray gives a snapshot to iterate.
        foreach (GuideData data in GuideDataList.ToArray)
        {
            data.Stop();
        }
        GuideDataList.Clear();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _guideConfigRoot = GuideConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        // Order matters: every non-discarded guide must have a record before InitConfig passes
        // GetGuideData results to ReloadData.
        CheckReloadLocalAndServerData();
        InitGuideDataList();
    }

    public GuideConfig GetGuideConfig(int guideId)
    {
        // Returns null when the table has no guide with this id.
        return _guideConfigRoot.Config.objectValue(guideId, null);
    }

    /// <summary>
    /// Saves user data once at the end, and only if some record was created or newly marked
    /// complete; discarded guides get no record.
    /// </summary>
    private void CheckReloadLocalAndServerData()
    {
        bool saveToServer = false;
        foreach (var item in _guideConfigRoot.Config)
        {
            GuideConfig guideConfig = item.Value;
            if (!guideConfig.Discard)
            {
                int guideId = guideConfig.Id;
                Dictionary<string, object> guideData = _userData.dictionaryValue(guideId.ToString(), null);
                var guideDataUpdate = false;
                if (guideData == null)
                {
                    // Default record for a guide seen for the first time: nothing triggered,
                    // nothing completed, step 0.
                    guideData = new Dictionary<string, object>
                        {
                            {"id", guideId},
                            {"triggerCount", 0},
                            {"completeCount", 0},
                            {"stepId", 0},
                            {"complete", false}
                        };
                    guideDataUpdate = true;
                }
                if (guideData.boolValue("complete", false) == false)
                {
                    // Example: guide 4 with RelevanceIds [2], where guide 2's record has complete
                    // true, is marked complete here and a save is scheduled.
                    var canComplete = CheckRelevanceCanComplete(guideConfig);
                    if (canComplete)
                    {
                        guideData["complete"] = true;
                        saveToServer = true;
                    }
                    canComplete = CheckNotSaveCanComplete(guideConfig);
                    if (canComplete)
                    {
                        guideData["complete"] = true;
                        saveToServer = true;
                    }
                }
                // The new record is added after the completion checks, so a guide first seen at
                // this load can be stored already complete.
                if (guideDataUpdate)
                {
                    _userData.Add(guideId.ToString(), guideData);
                    saveToServer = true;
                }
            }
        }
        if (saveToServer)
        {
            SaveUserData();
        }
    }

    private void InitGuideDataList()
    {
        // On a reload the old runners are stopped and dropped before new ones are built from the
        // refreshed records.
        if (GuideDataList.Count > 0)
        {
            foreach (GuideData data in GuideDataList.ToArray)
            {
                data.Stop();
            }
            GuideDataList.Clear();
        }
        InitConfig();
    }

    /// <summary>
    /// Each runner is loaded from its record first, then given its config, then initialised; only
    /// runners whose Complete is false after Init are kept.
    /// </summary>
    private void InitConfig()
    {
        foreach (var item in _guideConfigRoot.Config)
        {
            GuideConfig guideConfig = item.Value;
            if (!guideConfig.Discard)
            {
                int guideId = guideConfig.Id;
                Dictionary<string, object> guideData = GetGuideData(guideId);
                GuideData data = new GuideData();
                data.ReloadData(guideData);
                data.UpdateGuideConfig(guideConfig);
                data.Init();
                if (!data.Complete)
                {
                    GuideDataList.Add(data);
                }
            }
        }
        // Sorting happens before the CreateCondition pass, so conditions are created in ascending
        // Order.
        GuideDataList.Sort((GuideData x, GuideData y) =>
        {
            return x.GuideConfig.Order.CompareTo(y.GuideConfig.Order);
        });
        foreach (GuideData data in GuideDataList.ToArray)
        {
            data.CreateCondition();
        }
    }

    /// <summary>
    /// Returns true as soon as any related guide's record has complete true; a null RelevanceIds
    /// list or missing records give false.
    /// </summary>
    private bool CheckRelevanceCanComplete(GuideConfig config)
    {
        if (config.RelevanceIds != null)
        {
            foreach (int relevanceId in config.RelevanceIds)
            {
                Dictionary<string, object> guideData = _userData.dictionaryValue(relevanceId.ToString(), null);
                if (guideData != null && guideData.boolValue("complete", false))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool CheckNotSaveCanComplete(GuideConfig config)
    {
        if (config == null)
        {
            return false;
        }
        return false;
    }

    public void CheckNotSaveCanSave(GuideConfig config)
    {
        if (config == null)
        {
            return;
        }
        if (config.NotSave)
        {
            int guideCompleteId = config.Id;
            GetGuideComplete(guideCompleteId);
        }
    }

    /// <summary>
    /// Example: with CompleteLimit 1 and CompleteCount 0, the count becomes 1 and Complete true.
    /// Each record is written with the flag false, then SaveUserData runs once after the loop; the
    /// runners are stopped but stay in GuideDataList.
    /// </summary>
    public void TestCompleteAllGuide()
    {
        foreach (GuideData data in GuideDataList.ToArray)
        {
            var guideData = _userData.dictionaryValue(data.GuideConfig.Id.ToString(), null);
            data.CompleteCount += data.GuideConfig.CompleteLimit;
            data.TriggerCount += data.GuideConfig.Trigger.Limit;
            data.Complete = data.CompleteCount >= data.GuideConfig.CompleteLimit;
            guideData["triggerCount"] = data.TriggerCount;
            guideData["completeCount"] = data.CompleteCount;
            guideData["complete"] = data.Complete;
            SetUserData(data.GuideConfig.Id.ToString(), guideData, false);
            data.ReloadData(guideData);
            data.Stop();
        }
        SaveUserData();
    }

    /// <summary>
    /// Also returns true when GuideDataList is empty, for example when every guide was complete at
    /// load.
    /// </summary>
    public bool CheckAllGuideComplete()
    {
        var complete = true;
        foreach (GuideData data in GuideDataList.ToArray)
        {
            if (!data.Complete)
            {
                complete = false;
                break;
            }
        }
        return complete;
    }

    public Dictionary<string, object> GetGuideData(int guideId)
    {
        return _userData.dictionaryValue(guideId.ToString(), null);
    }

    /// <summary>
    /// Linear search of GuideDataList, so guides that were complete at load return null.
    /// </summary>
    public GuideData GetGuideInstanceData(int guideId)
    {
        foreach (GuideData data in GuideDataList.ToArray)
        {
            if (data.GuideConfig.Id == guideId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// A guide with no record counts as not complete.
    /// </summary>
    public bool GetGuideComplete(int guideId)
    {
        var data = GetGuideData(guideId);
        if (data == null)
        {
            return false;
        }
        return data.boolValue("complete", false);
    }

    public bool HadAreaIntensifyGuide()
    {
        return false;
    }

    /// <summary>
    /// The save flag is read from CurrentGuideData rather than from the argument, and
    /// SaveGuideToDataBase also writes CurrentGuideData, so this needs CurrentGuideData set
    /// whenever the trigger check passes.
    /// </summary>
    public void CheckGuideTrigger(GuideData guideData)
    {
        if (guideData.CheckGuideTrigger())
        {
            if (CurrentGuideData.GuideConfig.TriggerToSaveData)
            {
                SaveGuideToDataBase();
            }
        }
    }

    /// <summary>
    /// Does nothing when no guide is current; otherwise hides the guide layer before saving and
    /// clearing state.
    /// </summary>
    public void StopGuideData()
    {
        if (CurrentGuideData == null)
        {
            return;
        }

        Global.Instance.HiddenGuideLayerNode();

        // Guides with TriggerToSaveData were already counted when triggered, so they are not
        // counted again on stop. Other guides are counted now, or, when CheckLastStepToSaveData is
        // set, only if they stopped on their last step.
        if (CurrentGuideData.GuideConfig.TriggerToSaveData == false)
        {
            if (CurrentGuideData.GuideConfig.CheckLastStepToSaveData == false)
            {
                SaveGuideToDataBase();
            }
            else
            {
                if (CurrentGuideData.IsLastStep)
                {
                    SaveGuideToDataBase();
                }
            }
        }

        // The runner is reloaded from its stored record so Complete matches what was saved; an
        // incomplete runner is not stopped and stays in GuideDataList.
        var data = GetGuideData(CurrentGuideData.GuideConfig.Id);
        CurrentGuideData.ReloadData(data);
        if (CurrentGuideData.Complete)
        {
            CurrentGuideData.Stop();
        }
        CheckNotSaveCanSave(CurrentGuideData.GuideConfig);
        //停止掉这个引导
        CurrentGuideData = null;
        IsGuiding = false;
    }

    /// <summary>
    /// Stops the current guide, hands control back to the user, queues the unlock animation and
    /// triggers the popup animation queue.
    /// </summary>
    public void EndGuideData()
    {
        StopGuideData();
        Global.Instance.controlType = GlobalControlType.User;
        SingletonData<PopupManager>.Instance.AddAnimation(AnimationOption.GuideUnlockSystem);
        SingletonData<PopupManager>.Instance.TriggerAniOption();
    }

    /// <summary>
    /// Only guides still in GuideDataList are handled. The runner and its record are both set
    /// complete, and the record is written with the flag true; a stored record is assumed to exist.
    /// </summary>
    public void SaveCompleteGuideDataWithGuideId(int guideId)
    {
        var data = GetGuideInstanceData(guideId);
        if (data == null)
        {
            return;
        }
        var guideData = GetGuideData(guideId);
        guideData["complete"] = data.Complete = true;
        SetUserData(guideId.ToString(), guideData, true);
    }

    public void StepCompleteGuideData(GuideData guideData, int stepId)
    {
        StepCompleteGuideDataById(guideData.GuideConfig.Id, stepId);
    }

    /// <summary>
    /// Id 0 and guides with no record are ignored; otherwise the step is stored and isUpload is
    /// reset to false.
    /// </summary>
    public void StepCompleteGuideDataById(int guideId, int stepId)
    {
        if (guideId == 0)
        {
            return;
        }
        var guideData = GetGuideData(guideId);
        if (guideData == null)
        {
            return;
        }
        guideData["stepId"] = stepId;
        guideData["isUpload"] = false;
        SetUserData(guideId.ToString(), guideData, true);
    }

    /// <summary>
    /// NotSave guides are never counted. Example with CompleteLimit 2: the first save gives
    /// CompleteCount 1 and complete false, the second gives 2 and true; the trigger count rises by
    /// one each time.
    /// </summary>
    private void SaveGuideToDataBase()
    {
        if (!CurrentGuideData.GuideConfig.NotSave)
        {
            var guideData = _userData.dictionaryValue(CurrentGuideData.GuideConfig.Id.ToString(), null);
            CurrentGuideData.CompleteCount++;
            CurrentGuideData.TriggerCount++;
            CurrentGuideData.Complete = CurrentGuideData.CompleteCount >= CurrentGuideData.GuideConfig.CompleteLimit;
            guideData["triggerCount"] = CurrentGuideData.TriggerCount;
            guideData["completeCount"] = CurrentGuideData.CompleteCount;
            guideData["complete"] = CurrentGuideData.Complete;
            SetUserData(CurrentGuideData.GuideConfig.Id.ToString(), guideData, true);
        }
    }

    /// <summary>
    /// Updates the current runner only while a guide runs and one is set.
    /// </summary>
    public void UpdateGuideStepStatus()
    {
        if (!IsGuiding)
        {
            return;
        }
        if (CurrentGuideData != null)
        {
            CurrentGuideData.UpdateStatus();
        }
    }

    /// <summary>
    /// Notifications are dropped when no guide is running.
    /// </summary>
    public static void PostNotification(string notificationName, object source = null, object userInfo = null)
    {
        if (DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            GameLib.NotificationCenter.NotificationCenter.Default.Post(notificationName, source, userInfo);
        }
    }

    /// <summary>
    /// Guide 2's check notification is posted until its record is complete; a missing record counts
    /// as incomplete. The guide 3, 5 and 6 variants below follow the same rule.
    /// </summary>
    public static void PostNotificationGuide2()
    {
        if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(2) == true)
        {
            return;
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("Guide2CheckNotification");
    }

    public static void PostNotificationGuide3()
    {
        if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(3) == true)
        {
            return;
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("Guide3CheckNotification");
    }

    public static void PostNotificationGuide5()
    {
        if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(5) == true)
        {
            return;
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("Guide5CheckNotification");
    }

    public static void PostNotificationGuide6()
    {
        if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(6) == true)
        {
            return;
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("Guide6CheckNotification");
    }
}
