/*
 * Drives an NPC dialog guide step as a state machine over NPCGuideStepStatus. StepPrepare loads
 * the config's text lines, StepProcess starts the show-in sequence, ProcessUpdateStatus advances
 * the timed states, and guide-layer mask touches advance or finish the dialog. Callbacks from
 * Global.Instance.GuideLayer animations move the state on when show-in and show-out end, while the
 * TextStatus setter fires side effects on entry to certain states. Lines play in order by
 * _playTextIndex, a line at a different Location gets a show-out and show-in in between, and a
 * touch on the last line shows out and completes the step.
 */
using System.Collections.Generic;
using FairyGUI;

public class NPCGuideStep : GuideStep
{

    protected string _textType;

    protected List<GuideTextConfig> _textList;

    /// <summary>
    /// Index into _textList of the line currently shown; InitTexts resets it to 0 and only touch
    /// handling advances it.
    /// </summary>
    protected int _playTextIndex;

    protected NPCGuideStepStatus _textStatus;

    private TypingEffect _typingEffect;

    /// <summary>
    /// True when the config supplied at least one text line; decides whether StepProcess starts the
    /// dialog.
    /// </summary>
    protected bool _hadTexts;

    /// <summary>
    /// When set, its touch effect is reset and the reference dropped on StepEnd or StepComplete.
    /// </summary>
    protected GList _mainList;

    public NPCGuideStepStatus TextStatus {
        get
        {
            return this._textStatus;
        }
        set
        {
            // Assigning the current value returns early, so the entry side effects below run only
            // on an actual change.
            if (this._textStatus == value)
            {
                return;
            }
            this._textStatus = value;
            if (this._textStatus == NPCGuideStepStatus.ShowText)
            {
                // Entering ShowText restores normal touch on the guide layer, re-enabling touches
                // that a show-out may have blocked.
                Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            }
            else
            {
                if (this._textStatus == NPCGuideStepStatus.ShowTextPrepare)
                {
                    // Entering ShowTextPrepare starts the show-in animation, whose callback then
                    // moves to ShowText.
                    this.ShowTextPrepareEvent();
                }
                else
                {
                    if (this._textStatus == NPCGuideStepStatus.ShowOutPrepare)
                    {
                        this.ShowOutPrepareEvent();
                    }
                    else
                    {
                        if (this._textStatus == NPCGuideStepStatus.ShowTextEnd)
                        {
                            this.ShowTextEndEvent();
                        }
                    }
                }
            }
        }
    }

    public NPCGuideStep()
    {
        // Registered with this instance as the key; every mask touch goes to
        // TouchGuideLayerMaskEvent, which ignores it unless this step is guiding.
        GameLib.NotificationCenter.NotificationCenter.Default.Register("TouchGuideLayerMaskNotification", this, delegate (GameLib.NotificationCenter.NotificationMessage msg)
        {
            this.TouchGuideLayerMaskEvent();
        });
        this._textList = new List<GuideTextConfig>();
        this.TextStatus = NPCGuideStepStatus.None;
    }

    public override void ClearGuideData()
    {
        // Drops the list reference before base cleanup; unlike StepEnd, its touch effect is not
        // reset here.
        this._mainList = null;
        base.ClearGuideData();
    }

    public virtual void InitTexts()
    {
        this._textList.Clear();
        // A null TextList leaves the list empty, so _hadTexts becomes false.
        Google.Protobuf.Collections.RepeatedField<GuideTextConfig> textList = this.Config.TextList;
        if (textList != null)
        {
            this._textList.AddRange(textList);
        }
        this._hadTexts = (this._textList.Count > 0);
        this._playTextIndex = 0;
        this._textType = this.Config.TextType;
    }

    public GuideTextConfig GetTextData(int index)
    {
        return ListConvert.objectValue<GuideTextConfig>(this._textList, index);
    }

    public IPopupWindow GetTopWindow()
    {
        return SingletonData<PopupManager>.Instance.GetTopWindow();
    }

    public override void StepPrepare()
    {
        base.StepPrepare();
        this.InitTexts();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        // With no texts the status stays None, which both ProcessUpdateStatus and the mask-touch
        // handler ignore.
        if (this._hadTexts)
        {
            this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
        }
        else
        {
            this.TextStatus = NPCGuideStepStatus.None;
        }
    }

    public override void StepEnd()
    {
        // The list's touch effect is reset before the reference is dropped, and returning to None
        // stops both the update state machine and touch handling before the base step ends.
        if (this._mainList != null)
        {
            ResetListTouchEffect(this._mainList);
            this._mainList = null;
        }
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepEnd();
    }

    public override void StepComplete()
    {
        // Same teardown as StepEnd, done before base.StepComplete runs.
        if (this._mainList != null)
        {
            ResetListTouchEffect(this._mainList);
            this._mainList = null;
        }
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepComplete();
    }

    protected override void ProcessUpdateStatus()
    {
        // ShowTextPrepare, ShowTextEnd and ShowOutPrepare are waiting states: nothing happens here
        // until an animation callback or a touch moves the status on.
        if (this._textStatus != NPCGuideStepStatus.None)
        {
            if (this._textStatus == NPCGuideStepStatus.ShowInPrepare)
            {
                this.ShowInPrepareEvent();
            }
            else
            {
                if (this._textStatus == NPCGuideStepStatus.ShowIn)
                {
                    this.ShowInEvent();
                }
                else
                {
                    if (this._textStatus != NPCGuideStepStatus.ShowTextPrepare)
                    {
                        if (this._textStatus == NPCGuideStepStatus.ShowText)
                        {
                            if (this._typingEffect != null)
                            {
                                // Print returning false means typing has finished, which moves the
                                // step to ShowTextEnd.
                                if (!this._typingEffect.Print())
                                {
                                    this.NPCTextAnimationFinish();
                                }
                            }
                            else
                            {
                                // Without a typing effect the whole line counts as shown at once.
                                this.NPCTextAnimationFinish();
                            }
                        }
                        else
                        {
                            if (this._textStatus != NPCGuideStepStatus.ShowTextEnd)
                            {
                                if (this._textStatus != NPCGuideStepStatus.ShowOutPrepare)
                                {
                                    if (this._textStatus == NPCGuideStepStatus.ShowOut)
                                    {
                                        this.ShowOutEvent();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes the current line to the dialog and drops any typing effect left from the previous
    /// line.
    /// </summary>
    private void ReloadNpcMainView()
    {
        GuideTextConfig textData = this.GetTextData(this._playTextIndex);
        this.UpdateNpcDialogText(textData);
        if (this._typingEffect != null)
        {
            this._typingEffect = null;
        }
    }

    public virtual void UpdateNpcDialogText(GuideTextConfig textDict)
    {
        // Skipped when no guide layer exists, so the dialog text is then not updated.
        if (Global.Instance.HadGuideLayer())
        {
            Global.Instance.GuideLayer.ReloadNPCDialogText(textDict.Text, textDict.Location, textDict.HasInput);
            this.SetNpcDialogArrowVisible(textDict.HasInput);
        }
    }

    public virtual void ShowInPrepareEvent()
    {
        // Order matters: the text is loaded and the animation view reset to the line's Location
        // before ShowIn hands off to ShowTextPrepare on the next update.
        this.ReloadNpcMainView();
        this.ResetNPCAnimationView();
        this.TextStatus = NPCGuideStepStatus.ShowIn;
    }

    public virtual void ShowInEvent()
    {
        this.TextStatus = NPCGuideStepStatus.ShowTextPrepare;
    }

    public virtual void ShowTextPrepareEvent()
    {
        this.PlayNPCAnimation();
    }

    public virtual void ShowOutEvent()
    {
        // StepComplete already sets status None, so the assignment after it changes nothing unless
        // base.StepComplete moved the status.
        this.StepComplete();
        this.TextStatus = NPCGuideStepStatus.None;
    }

    public virtual void ShowOutPrepareEvent()
    {
    }

    /// <summary>
    /// Hook for subclasses to refuse a touch in ShowTextEnd; the base always accepts.
    /// </summary>
    public virtual bool CanTouchEvent()
    {
        return true;
    }

    public virtual void ShowTextEndEvent()
    {
    }

    public virtual void NPCTextTouchFinish()
    {
        int num = this._playTextIndex + 1;
        string location = this.GetTextData(num).Location;
        string location2 = this.GetTextData(this._playTextIndex).Location;
        if (!location.Equals(location2))
        {
            // Touches stay blocked until the show-out callback restores Normal.
            Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
            this.PlayShowOutAnimation(location2, false);
        }
        else
        {
            this._playTextIndex++;
            this.ReloadNpcMainView();
            this.TextStatus = NPCGuideStepStatus.ShowIn;
        }
    }

    public virtual void NPCTextAnimationFinish()
    {
        if (this._typingEffect != null)
        {
            this._typingEffect = null;
        }
        // ShowTextEnd waits for a mask touch to move to the next line or finish.
        this.TextStatus = NPCGuideStepStatus.ShowTextEnd;
    }

    public virtual void NPCTextFinishAndComplete()
    {
        string location = this.GetTextData(this._playTextIndex).Location;
        // end is true, so the show-out callback goes to ShowOut and the next update completes the
        // step.
        this.PlayShowOutAnimation(location, true);
    }

    public virtual void NPCTextShowOutAnimationComplete()
    {
        this.TextStatus = NPCGuideStepStatus.ShowOut;
    }

    public virtual void TouchGuideLayerMaskEvent()
    {
        // Touches are ignored while status is None or when the base reports this step is not the
        // one guiding.
        if (this._textStatus != NPCGuideStepStatus.None)
        {
            if (base.IsGuidingStep())
            {
                if (this._textStatus == NPCGuideStepStatus.ShowText)
                {
                    // A touch during typing cancels it and shows the full line at once instead of
                    // advancing.
                    if (this._typingEffect != null)
                    {
                        this._typingEffect.Cancel();
                        GuideTextConfig textData = this.GetTextData(this._playTextIndex);
                        this.UpdateNpcDialogText(textData);
                        this.NPCTextAnimationFinish();
                    }
                }
                else
                {
                    if (this._textStatus == NPCGuideStepStatus.ShowTextEnd)
                    {
                        if (this.CanTouchEvent())
                        {
                            if (this._hadTexts)
                            {
                                // Last-line check: with 3 texts, index 2 is >= 2, so the dialog
                                // shows out and completes; at index 0 or 1 the next line is
                                // played.
                                if (this._playTextIndex >= this._textList.Count - 1)
                                {
                                    this.NPCTextFinishAndComplete();
                                }
                                else
                                {
                                    this.NPCTextTouchFinish();
                                }
                            }
                            else
                            {
                                // With no texts, a touch in ShowTextEnd completes the step
                                // directly.
                                this.StepComplete();
                            }
                        }
                    }
                }
            }
        }
    }

    public void ResetNPCAnimationView()
    {
        // Prepares the guide layer's dialog animation for the current line's Location.
        string location = this.GetTextData(this._playTextIndex).Location;
        Global.Instance.GuideLayer.NPCDialogAnimationPrepare(location);
    }

    public void PlayNPCAnimation()
    {
        // The callback moves to ShowText once the show-in animation finishes; until then
        // ShowTextPrepare stays idle.
        Global.Instance.GuideLayer.PlayShowInAnimation(delegate ()
        {
            this.TextStatus = NPCGuideStepStatus.ShowText;
        });
    }

    public void PlayShowOutAnimation(string location, bool end)
    {
        // ShowOutPrepare is idle for both updates and touches, so nothing else can advance the
        // dialog while the show-out plays.
        this.TextStatus = NPCGuideStepStatus.ShowOutPrepare;
        Global.Instance.GuideLayer.PlayShowOutAnimation(location, delegate ()
        {
            // end true finishes the dialog through ShowOut; otherwise the index advances and the
            // next line starts at ShowInPrepare, which reloads the text and animation view.
            if (end)
            {
                this.NPCTextShowOutAnimationComplete();
            }
            else
            {
                this._playTextIndex++;
                this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
            }
            // Touch is re-enabled and the animation is prepared at the location that was just
            // shown out.
            Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            Global.Instance.GuideLayer.NPCDialogAnimationPrepare(location);
        });
    }

    public void SetGestures(GObject targetObj, GObject areaObj, GObject bgAreaObj, string gesturesTypeString = null)
    {
        // A null gesture type falls back to the config's GesturesTypeString; the gesture, effect
        // and animation flags always come from the config.
        if (gesturesTypeString == null)
        {
            gesturesTypeString = this.Config.GesturesTypeString;
        }
        bool hadGestures = this.Config.HadGestures;
        bool hadEffect = this.Config.HadEffect;
        bool hadAni = this.Config.HadAni;
        Global.Instance.GuideLayer.PlayGesturesNode(gesturesTypeString, hadGestures, hadEffect);
        Global.Instance.GuideLayer.PointToTarget(targetObj, areaObj, bgAreaObj, hadAni);
    }

    private void SetNpcDialogArrowVisible(bool hideArrow)
    {
    }

    public void SetGesturesMoveAnimation(GObject targetObj)
    {
        Global.Instance.GuideLayer.RunMoveAnimation(targetObj);
    }

    public void PlayGesturesAnimation()
    {
    }
}
