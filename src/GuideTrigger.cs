/*
 * Base for guide triggers: Init binds a trigger to a guide config and that guide's GuideData,
 * subclasses override CheckTrigger to set Triggered, and CheckCanOperation gates that check before
 * handing GuideData to the guide data handler. ClearGuideData retires a trigger by marking it
 * destroyed, removing subclass notifications and zeroing Id, after which neither operation check
 * runs again.
 */
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

public class GuideTrigger
{
    public bool Triggered;
    public int Id;

    public GuideConfig GuideConfig;

    public GuideData GuideData;

    protected bool _isDestroyed;

    public GuideTrigger()
    {
    }

    public void Init(GuideConfig guideConfig)
    {
        this.Id = guideConfig.Id;
        this.GuideConfig = guideConfig;
        this.GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);
        this.ResetTrigger();
    }

    public virtual void ResetTrigger()
    {
        this.Triggered = false;
    }

    public virtual void ClearUserData()
    {
    }

    /// <summary>
    /// Re-evaluates CheckTrigger and returns the result without any of the destroyed, Id, guiding
    /// or completion guards.
    /// </summary>
    public virtual bool GuideTriggered()
    {
        this.CheckTrigger();
        return this.Triggered;
    }

    /// <summary>
    /// Runs the check only when the trigger is live (not destroyed, Id not 0), guides are not
    /// suppressed globally, no guide is already running, and this guide's data exists and is not
    /// complete.
    /// </summary>
    public virtual void CheckCanOperation()
    {
        if (!this._isDestroyed)
        {
            if (this.Id != 0)
            {
                if (!Global.Instance.DontTriggerGuide)
                {
                    if (!DataHandler<GuideDataHandler>.Instance.IsGuiding)
                    {
                        if (this.GuideData != null)
                        {
                            if (!this.GuideData.Complete)
                            {
                                this.CheckTrigger();
                                DataHandler<GuideDataHandler>.Instance.CheckGuideTrigger(this.GuideData);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gate as CheckCanOperation, except that Global.Instance.DontTriggerGuide is not
    /// consulted.
    /// </summary>
    public virtual void CheckBattleCanOperation()
    {
        if (!this._isDestroyed)
        {
            if (this.Id != 0)
            {
                if (!DataHandler<GuideDataHandler>.Instance.IsGuiding)
                {
                    if (this.GuideData != null)
                    {
                        if (!this.GuideData.Complete)
                        {
                            this.CheckTrigger();
                            DataHandler<GuideDataHandler>.Instance.CheckGuideTrigger(this.GuideData);
                        }
                    }
                }
            }
        }
    }

    protected virtual void CheckTrigger()
    {
        this.Triggered = true;
    }

    public void ClearGuideData()
    {
        this._isDestroyed = true;
        this.ClearNotification();
        this.Id = 0;
    }

    protected virtual void ClearNotification()
    {
    }
}
