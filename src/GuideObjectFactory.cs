/*
 * Builds guide steps and triggers by reflection from names in the guide config. Each name is
 * resolved with Type.GetType, instantiated through its parameterless constructor and initialized
 * with its config before being handed back to GuideData.
 */
using System;

using XLua;
using UnityEngine;


public class GuideObjectFactory
{

    public static GuideStep NewGuideStep(GuideStepConfig stepConfig, GuideData guideData)
    {
        // InstanceName must be a type name that Type.GetType can resolve, such as
        // Guide1GuideStep3. On failure, the log names the guide id, guide name, step id and
        // instance name.
        var type = Type.GetType(stepConfig.InstanceName);
        if (type == null)
        {
             Debug.LogError(
              String.Format("没找到步骤实例：guideId:{0}, guideName:{1}, stepId:{2}, step instanceName:{3}", 
                                    guideData.GuideConfig.Id,
                                    guideData.GuideConfig.GuideName,
                                    stepConfig.Id,
                                    stepConfig.InstanceName));
        }

        // The as cast yields null when the created type is not a GuideStep.
        GuideStep stepData = Activator.CreateInstance(type) as GuideStep;
        stepData.Init(stepConfig, guideData.GuideConfig);
        return stepData;
    }

    public static GuideTrigger NewGuideTrigger(String triggerName, GuideData guideData)
    {
        var type = Type.GetType(triggerName);
        if (type == null)
        {
            Debug.LogError(
            String.Format("没找到触发实例：guideId:{0}, guideName:{1}, triggerName:{2}",
                            guideData.GuideConfig.Id,
                            guideData.GuideConfig.GuideName,
                            triggerName));
        }
        GuideTrigger trigger = Activator.CreateInstance(type) as GuideTrigger;
        // Triggers receive only the guide config, while steps also receive their own step config.
        trigger.Init(guideData.GuideConfig);
        return trigger;
    }
}
