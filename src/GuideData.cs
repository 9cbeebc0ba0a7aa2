/*
 * Runtime state of one guide. ReloadData folds saved dictionaries into Data and reads the
 * completion counts, the complete flag and the step id, while UpdateGuideConfig supplies the table
 * config. Init must run first to create the trigger and step lists; CreateCondition then builds
 * triggers from the config, and CheckGuideTrigger makes this the current guide in GuideDataHandler
 * once every trigger passes. Start rebuilds the steps and runs the one at index 0, NextStep
 * advances it, UpdateStatus forwards frame updates to the active step, and Stop unregisters the
 * popup notifications and clears triggers and steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XLua;
using FairyGUI;
using UnityEngine;
using GameLib.NotificationCenter;


public class GuideData
{
    /// <summary>
    /// Persisted progress, refreshed by ReloadData from completeCount, triggerCount, complete and
    /// stepId, which default to 0, 0, false and 0.
    /// </summary>
    public int CompleteCount;
    public int TriggerCount;
    public bool Complete;
    public int StepId;

    /// <summary>
    /// Index into StepList of the active step; it is not read from saved data here.
    /// </summary>
    public int StepIndex;

    public GuideConfig GuideConfig { get; private set; } // 引导配置，来自配置表

    public Dictionary<String, System.Object> Data { get; private set; }

    public ExtendList<GuideTrigger> ConditionList { get; private set; }
    public ExtendList<GuideStep> StepList { get; private set; }
    public Dictionary<String, System.Object> ExtraData { get; private set; }

    public GuideStep GuideCurrentStep { get; private set; }

    // 用引导数据重新初始化 引导数据
    public void ReloadData(Dictionary<String, System.Object> data)
    {
        // Null or empty input leaves every field unchanged.
        if (data == null || data.Count == 0)
        {
            return;
        }
        // The first non-empty dictionary is kept by reference, and later ones are passed to
        // addEntriesFromDictionary on it. The fields below are read from Data, not from the
        // argument.
        if (Data == null)
        {
            Data = data;
        }
        else
        {
            Data.addEntriesFromDictionary(data);
        }

        this.CompleteCount = DictionaryConvert.intValue(Data, "completeCount", 0);
        this.TriggerCount = DictionaryConvert.intValue(Data, "triggerCount", 0);
        this.Complete = DictionaryConvert.boolValue(Data, "complete", false);
        this.StepId = DictionaryConvert.intValue(Data, "stepId", 0);
    }

    // 更新引导配置表数据
    public void UpdateGuideConfig(GuideConfig config)
    {
        GuideConfig = config;
    }

    public Boolean IsLastStep
    {
        get
        {
            // Example: with 4 steps, only index 3 counts as last; an empty list never matches,
            // since Count - 1 is -1.
            return this.StepIndex == this.StepList.Count - 1;
        }
    }

    // 初始化
    public void Init()
    {
        // Existing lists are reused rather than replaced, so any references to them stay valid but
        // are emptied.
        ClearExtraData();
        if (ConditionList == null)
        {
            ConditionList = new ExtendList<GuideTrigger>();
        }
        else
        {
            ConditionList.Clear();
        }

        if (StepList == null)
        {
            StepList = new ExtendList<GuideStep>();
        }
        else
        {
            StepList.Clear();
        }
    }

    public void ClearExtraData()
    {
        if (ExtraData == null)
        {
            ExtraData = new Dictionary<string, object>();
        }
        else
        {
            this.ExtraData.Clear();
        }
    }

    public void ClearTriggerAndStep()
    {
        // Triggers and steps each get ClearGuideData before both lists are emptied.
        foreach (var item in ConditionList.ToArray)
        {
            item.ClearGuideData();
        }

        foreach (var item in StepList.ToArray)
        {
            item.ClearGuideData();
        }
        ConditionList.Clear();
        StepList.Clear();
    }

    public void ResetTriggerAndStep()
    {
        ResetTrigger();
        ResetStep();
    }

    public void CreateCondition()
    {
        // Clearing first means a second call does not duplicate triggers; one trigger is made per
        // name in the config's condition list.
        ConditionList.Clear();
        foreach (var item in this.GuideConfig.Trigger.Condition.List)
        {
            GuideTrigger content = GuideObjectFactory.NewGuideTrigger(item, this);
            ConditionList.Add(content);
        }
    }

    public Boolean GuideTriggered()
    {
        // Checking stops at the first failing trigger; an empty list counts as triggered.
        Boolean ret = true;
        foreach (var content in ConditionList.ToArray)
        {
            if (content.GuideTriggered() ==false)
            {
                ret = false;
                break;
            }
        }

        // A failed check resets every trigger, including those after the failing one that were
        // never asked.
        if (ret == false)
        {
            ResetTrigger();
        }

        // User data is cleared after every check, whether it passed or not.
        ClearUserData();
        return ret;
    }

    public Boolean CheckGuideTrigger()
    {
        Boolean triggered = GuideTriggered();
        if(triggered)
        {
            // Handler state is set before Start, so it is already in place when the first step
            // starts. Start must run before the StepCompleteGuideData call, because
            // GuideCurrentStep is null until Start assigns it.
            Global.Instance.CreateGuideLayerNode();
            DataHandler<GuideDataHandler>.Instance.CurrentGuideData = this;
            DataHandler<GuideDataHandler>.Instance.IsGuiding = true;
            Global.Instance.controlType = GlobalControlType.Guide;
            Start();
            DataHandler<GuideDataHandler>.Instance.StepCompleteGuideData(this, this.GuideCurrentStep.Config.Id);
        }

        return triggered;
    }

    /**
     * 重置引导条件
     */
    public void ResetTrigger()
    {
        foreach (var content in ConditionList.ToArray)
        {
            content.ResetTrigger();
        }
    }

    // 清理用户数据
    public void ClearUserData()
    {
        foreach (var content in ConditionList.ToArray)
        {
            content.ClearUserData();
        }
    }

     /**
     * 重置引导步骤
     */
    public void ResetStep()
    {
        foreach (var content in StepList.ToArray)
        {
            content.ResetStatus();
        }
    }

    // 清理引导步骤
    public void ClearStep()
    {
        foreach (var item in StepList.ToArray)
        {
            // Each step is stopped before the list is emptied. The current step is then nulled so
            // that GetGuideCurrentStep does not stop it a second time.
            item.Stop();
        }
        StepList.Clear();
        GuideCurrentStep = null;
    }

    // 初始化引导步骤
    public void InitStep()
    {
        // One step is made per entry in the config's Step list, in config order, so StepIndex
        // follows that order.
        foreach (var guideStepConfig in this.GuideConfig.Step)
        {
            GuideStep guideStep = GuideObjectFactory.NewGuideStep(guideStepConfig, this);
            StepList.Add(guideStep);
        }
    }

    public void GetGuideCurrentStep()
    {
        if (GuideCurrentStep != null)
        {
            // The outgoing step is stopped before the incoming one starts.
            GuideCurrentStep.Stop();
        }
        GuideCurrentStep = StepList[StepIndex];
        GuideCurrentStep.Start();
        
        Debug.Log("guide.GetGuideCurrentStep." + GuideCurrentStep.Config.InstanceName);
    }

    // 下一个引导步骤
    public void NextStep()
    {
        // At the last step the index stays put, so GetGuideCurrentStep stops and restarts that
        // same step; for example, with 3 steps at index 2 the index remains 2.
        int index = StepIndex + 1;
        if (index < StepList.Count)
        {
            this.StepIndex = index;
        }

        GetGuideCurrentStep();
    }

    public GuideStepConfig GetStepConfig(int stepId)
    {
        // Linear search that returns the first step config with a matching Id, or null when none
        // matches.
        foreach (var item in GuideConfig.Step)
        {
            if(item.Id == stepId)
            {
                return item;
            }
        }
        return null;
    }

    // 结束本次引导
    public void EndGuide()
    {
        DataHandler<GuideDataHandler>.Instance.EndGuideData();
    }

    public void Start()
    {
        // Both handlers are registered with this as owner, which lets Stop remove them by the same
        // names; each handler converts UserInfo to a window name.
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (msg) =>
        {
            var windowName = ObjectConvert.toString(msg.UserInfo);
            HandlerPopupWindowOnShowStepComplete(windowName);
        });

        NotificationCenter.Default.Register("PopupWindowWillHideNotification", this, (msg) =>
        {
            var windowName = ObjectConvert.toString(msg.UserInfo);
            HandlerPopupWindowOnHideStepComplete(windowName);
        });

        // Steps are rebuilt from the config on every Start, so the step objects from an earlier
        // run are stopped and dropped.
        ClearStep();
        InitStep();
        this.StepIndex = 0;
        GetGuideCurrentStep();
    }

    public void Stop()
    {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnShowNotification", this);
        NotificationCenter.Default.RemoveRegister("PopupWindowWillHideNotification", this);
        ClearTriggerAndStep();
    }

    // 公共的处理逻辑
    Boolean CommonHandlerGuideStatus()
    {
        // Returns true only when guiding is on, this guide has a config, the handler's current
        // guide has the same config Id and an active step, and that step's config does not set
        // NotCheckPopup.
        if(DataHandler<GuideDataHandler>.Instance.IsGuiding == false)
        {
            return false;
        }

        if(GuideConfig == null)
        {
            return false;
        }

        var guideData = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;
        if (guideData == null)
        {
            return false;
        }

        if (guideData.GuideConfig.Id != GuideConfig.Id)
        {
            return false;
        }

        if (guideData.GuideCurrentStep == null)
        {
            return false;
        }

        if (guideData.GuideCurrentStep.Config.NotCheckPopup)
        {
            return false;
        }
        return true;
    }

    void HandlerPopupWindowOnShowStepComplete(String resourceName)
    {
    }

    void HandlerPopupWindowOnHideStepComplete(String resourceName)
    {
    }

    public void UpdateStatus()
    {
        // Does nothing until Start has picked a step.
        if(GuideCurrentStep == null)
        {
            return;
        }
        GuideCurrentStep.UpdateStatus();
    }
}
