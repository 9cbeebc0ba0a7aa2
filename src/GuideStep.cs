/*
 * Base guide step. Init binds the step and guide configs and loads the guide's instance data, and
 * Start registers completion listeners and sets up the guide background. Repeated UpdateStatus
 * calls then walk the status from Start through Prepare and Process, one stage per call. Listeners
 * complete the step only through HandlerStepComplete, and only while this step is the guide's
 * current one. StepComplete records progress and then either ends the guide or leaves the next
 * UpdateStatus to advance; Stop unregisters the step's listeners.
 */
using UnityEngine;
using GameLib.NotificationCenter;
using FairyGUI;

public class GuideStep {
    public const string GuideStepResourceNameAnything = "anything";

    public GuideConfig GuideConfig;
    public GuideStepConfig Config;
    public GuideData GuideData;
    /// <summary>
    /// Lifecycle stage driven by UpdateStatus; it is None after Init, Stop or ResetStatus.
    /// </summary>
    public GuideStepStatus Status;

    // 是否被摧毁
    protected bool _isDestroyed = false;

    /// <summary>
    /// 是否有完成步骤的通知
    /// </summary>
    /// <value><c>true</c> if had step complete notification; otherwise, <c>false</c>.</value>
    public bool HadStepCompleteNotification {
        // A null string and an empty string both count as no notification.
        get {
            string notification = Config.StepCompleteNotification;
            return notification != null && notification != string.Empty;
        }
    }

	/// <summary>
	/// 初始化
	/// </summary>
    public void Init(GuideStepConfig stepConfig, GuideConfig guideConfig)
    {
        this.Config = stepConfig;
        this.GuideConfig = guideConfig;
        // This may be null. StepComplete then returns without changing status, and StepEnd and
        // StepIn skip the guide data.
        this.GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);

        this.ResetStatus();
    }

	public virtual void Start()
	{
        if (this.Config.StepCompleteNotification != null) {
            // The configured notification triggers completion, filtered by HandlerStepComplete, so
            // a post arriving when this step is not current does nothing.
            GameLib.NotificationCenter.NotificationCenter.Default.Register(this.Config.StepCompleteNotification, this, delegate(NotificationMessage msg)
            {
                this.HandlerStepComplete();
            });
        }
        
        if (this.Config.StepCompleteByShowWindow && this.Config.ResourceName != null) {
            GameLib.NotificationCenter.NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage msg) {
                string win = ObjectConvert.toString(msg.UserInfo, null);
                // UserInfo is converted to a string and must equal ResourceName exactly.
                if (win == this.Config.ResourceName) {
                    this.HandlerStepComplete();
                }
            });
        }

        if (this.Config.StepCompleteByHideWindow && this.Config.ResourceName != null) {
            GameLib.NotificationCenter.NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage msg) {
                string win = ObjectConvert.toString(msg.UserInfo, null);
                if (win == this.Config.ResourceName) {
                    this.HandlerStepComplete();
                }
            });
        }

        this._isDestroyed = false;
        this.Status = GuideStepStatus.Start;

        Global.Instance.GuideLayer.SetBackgroundVisible ();
		if (this.Config.HadBackground) {
            if (Global.Instance.GuideLayer != null)
            {
                // Fades the guide background node in through a tween sequence; without a
                // background, the node is made fully transparent at once.
                Global.Instance.GuideLayer.bgGuideNode.CreateSequence()
                             .Append(Global.Instance.GuideLayer.bgGuideNode.DoTweenFade(1, 0.1f));
            }
		} 
		else {
            if (Global.Instance.GuideLayer != null)
            {
                Global.Instance.GuideLayer.bgGuideNode.alpha = 0;
            }
        }

    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        // This is set before unregistering, so the list touch helpers stop acting on this step
        // straight away.
        this._isDestroyed = true;

        // Removes registrations owned by this step, as made in Start.
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);

        this.Status = GuideStepStatus.None;
    }

	public virtual void ResetStatus()
	{
		this.Status = GuideStepStatus.None;
	}

    public virtual void HandlerStepComplete()
    {
        if (this.IsGuidingStep()) {
           this.StepComplete();
        }
    }

	public virtual void StepPrepare()
	{
		this.Status = GuideStepStatus.Prepare;
	}

	public virtual void StepProcess()
	{
		this.Status = GuideStepStatus.Process;
	}

	public virtual void StepComplete()
	{
		// Repeat completions are ignored, so several listeners firing for one step record progress
		// only once.
		if (this.Status == GuideStepStatus.Complete) {
            return;
        }
        if (this.GuideData == null) {
            return;
        }
        this.Status = GuideStepStatus.Complete;
        DataHandler<GuideDataHandler>.Instance.StepCompleteGuideDataById(this.GuideConfig.Id, this.Config.Id);

		// Without NeedGuideEnd, the status stays Complete and the next UpdateStatus call moves on
		// through StepIn.
		if (this.Config.NeedGuideEnd) {
            this.StepEnd();
        }
	}

	public virtual void StepEnd()
	{
        this.Stop();
        if (this.GuideData != null) {
            this.GuideData.EndGuide();
        }
	}

	public virtual void StepIn()
	{
        if (this.GuideData != null) {
            this.GuideData.NextStep();
        }
	}

	public virtual void UpdateStatus()
	{
		// Example: a freshly started step needs two calls to reach Process (Start to Prepare, then
		// Prepare to Process). After that, each call runs ProcessUpdateStatus until something
		// completes the step. A None status does nothing.
		if (this.Status == GuideStepStatus.Start) {
			this.StepPrepare ();
			return;
		}
		if (this.Status == GuideStepStatus.Prepare) {
			this.StepProcess();
			return;
		}
		if (this.Status == GuideStepStatus.Process) {
			this.ProcessUpdateStatus();
			return;
		}
		if (this.Status == GuideStepStatus.Complete) {
			this.StepIn ();
			return;
		}
	}

	protected virtual void ProcessUpdateStatus()
	{
	}

	/// <summary>
	/// 是否正在进行当前步骤
	/// </summary>
	/// <returns><c>true</c>, if guiding step was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsGuidingStep()
	{
        if (!DataHandler<GuideDataHandler>.Instance.IsGuiding) {
			return false;
		}
		GuideData data = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;
		if (data == null) {
			return false;
		}
		if (data.GuideCurrentStep == null) {
			return false;
		}
		if (this.GuideConfig == null) {
			return false;
		}
        // Both the step id and the guide id must match, so equal step ids in different guides are
        // told apart.
        return data.GuideCurrentStep.Config.Id == this.Config.Id && data.GuideConfig.Id == this.GuideConfig.Id;
	}

	protected bool CheckListHadScrollPane(GList list)
	{
        // False once the step is stopped, or when the list or its scroll pane is missing.
        return !_isDestroyed && list != null && list.scrollPane != null;
	}

	/// <summary>
	/// 清除引导数据
	/// </summary>
	public virtual void ClearGuideData()
	{
        this.Stop();
		// A null config makes IsGuidingStep return false, so any completion that still arrives is
		// ignored.
		this.GuideConfig = null;
	}

	protected virtual void ForbiddenTouchEffect(GList list)
	{
		if (this.CheckListHadScrollPane (list)) {
			// Stops touch scrolling of the list while the step guides it; ResetListTouchEffect
			// turns it back on.
			list.scrollPane.touchEffect = false;
		}
	}

	protected virtual void ResetListTouchEffect(GList list)
	{
		if (this.CheckListHadScrollPane (list)) {
			list.scrollPane.touchEffect = true;
		}
	}
}
