using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using EducationUI;

/// <summary>
/// A popup: a modal window whose content is the package component ResourceName of PackageName,
/// created in OnInit as a T. PopupManager shows it and keeps it in its list until it leaves the
/// stage. Showing posts "PopupWindowOnShowNotification" and closing posts
/// "PopupWindowWillHideNotification" and "PopupWindowOnHideNotification", each with ResourceName as
/// user info.
/// </summary>
public class PopupWindow<T> : Window, IPopupWindow where T : GComponent
{
    public string PackageName { get; set; }
    public string ResourceName { get; set; }

    protected T _mainNode;

    public T mainNode
    {
        get { return _mainNode; }
    }

    public WindowAniType windowAniType = WindowAniType.Normal;
    /// <summary>
    /// False shows and hides the window at once, without the windowAniType animation.
    /// </summary>
    public bool HadPopupAni = true;
    /// <summary>
    /// Whether the back key may close this window.
    /// </summary>
    public bool CanAppQuit = true;
    /// <summary>
    /// Set, the back key does nothing while this window is on top, whatever CanAppQuit says.
    /// </summary>
    public bool ProhibitAppQuit;
    /// <summary>
    /// Whether closing through CloseBtnEvent tells the guides (the hide notifications).
    /// </summary>
    public bool ClosePopupTriggerGuide = true;

    /// <summary>
    /// The dimmed modal layer under the window; without it the content covers the screen itself.
    /// </summary>
    public bool HasBackgroundAlphaChannel
    {
        get { return modal; }
        set { modal = value; }
    }

    public bool OnShowWindow { get; private set; }

    private bool _closing;
    private bool _triggerGuide;
    private bool _triggerPopupOption;
    private OnRemovedFromStageEvent _removedEvent;

    public PopupWindow()
    {
        modal = true;
    }

    public EducationData educationData
    {
        get { return EducationNode.Instance != null ? EducationNode.Instance.mainData : null; }
    }

    public EducationNode educationNode
    {
        get { return EducationNode.Instance; }
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = (T)UIPackage.CreateObject(PackageName, ResourceName);
        _mainNode.MakeFullScreen();
        contentPane = _mainNode;

        // The close buttons of the usual layout (mainNode > adapterNode > closeButton) close the
        // window; a window that adds the same handler itself still gets one call per click.
        GComponent adapterNode = _mainNode.GetChild("adapterNode") as GComponent;
        if (adapterNode != null)
        {
            GObject closeButton = adapterNode.GetChild("closeButton");
            if (closeButton != null)
                closeButton.onClick.Add(CloseBtnEvent);
            GObject fullScreenCloseButton = adapterNode.GetChild("fullScreenCloseButton");
            if (fullScreenCloseButton != null)
                fullScreenCloseButton.onClick.Add(CloseBtnEvent);
        }
    }

    protected override void DoShowAnimation()
    {
        if (HadPopupAni && windowAniType == WindowAniType.Normal)
            NormalDoShowAnimation();
        else
            OnShown();
    }

    protected override void DoHideAnimation()
    {
        if (HadPopupAni && windowAniType == WindowAniType.Normal)
            NormalDoHideAnimation();
        else
            CloseAndDispose();
    }

    /// <summary>
    /// Grows the content from 0.8 to full size while fading it in, over 0.2 seconds.
    /// </summary>
    protected virtual void NormalDoShowAnimation()
    {
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.scale = Vector2.one * 0.8f;
        _mainNode.alpha = 0;
        _mainNode.CreateSequence(true)
            .Append(_mainNode.DoTweenScale(Vector2.one, 0.2f, true))
            .Join(_mainNode.DoTweenFade(1, 0.2f, true))
            .AppendCallback(OnShown);
    }

    /// <summary>
    /// Shrinks the content to 0.8 while fading it out, over 0.15 seconds, then closes.
    /// </summary>
    protected virtual void NormalDoHideAnimation()
    {
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.CreateSequence(true)
            .Append(_mainNode.DoTweenScale(Vector2.one * 0.8f, 0.15f, true))
            .Join(_mainNode.DoTweenFade(0, 0.15f, true))
            .AppendCallback(CloseAndDispose);
    }

    protected override void OnShown()
    {
        base.OnShown();
        OnShowWindow = true;
        NotificationCenter.Default.Post("PopupWindowOnShowNotification", this, ResourceName);
    }

    protected override void OnHide()
    {
        base.OnHide();
        OnShowWindow = false;
        if (_triggerGuide)
            NotificationCenter.Default.Post("PopupWindowOnHideNotification", this, ResourceName);
        SingletonData<PopupManager>.Instance.RemoveWindow(this, _triggerPopupOption);
        if (_removedEvent != null)
        {
            OnRemovedFromStageEvent removedEvent = _removedEvent;
            _removedEvent = null;
            removedEvent();
        }
    }

    /// <summary>
    /// What every close button does; a window that pays or saves on closing overrides it and calls
    /// this last.
    /// </summary>
    public virtual void CloseBtnEvent()
    {
        ClosePopupWindow(ClosePopupTriggerGuide, true);
    }

    /// <summary>
    /// Closes once: with triggerGuide the guides hear of it, with triggerPopupOption the popup
    /// manager shows the next queued popup (or posts that the game is back home) once it is gone.
    /// </summary>
    public void ClosePopupWindow(bool triggerGuide, bool triggerPopupOption)
    {
        if (_closing)
            return;
        _closing = true;
        _triggerGuide = triggerGuide;
        _triggerPopupOption = triggerPopupOption;
        // No second click reaches the buttons while the hide animation plays.
        touchable = false;
        OnShowWindow = false;
        if (_triggerGuide)
            NotificationCenter.Default.Post("PopupWindowWillHideNotification", this, ResourceName);
        if (isShowing)
        {
            Hide();
        }
        else
        {
            // Never on the stage, so OnHide will not run to take it off the manager's list.
            SingletonData<PopupManager>.Instance.RemoveWindow(this, _triggerPopupOption);
            CloseAndDispose();
        }
    }

    public void CloseAndDispose()
    {
        if (isDisposed)
            return;
        GRoot.inst.HideWindowImmediately(this, true);
    }

    public bool CanQuit()
    {
        return CanAppQuit && !ProhibitAppQuit && !_closing;
    }

    /// <summary>
    /// The back key: closes as the close button does, then calls removedEvent once the window has
    /// left the stage.
    /// </summary>
    public void CloseWindowDoEvent(OnRemovedFromStageEvent removedEvent)
    {
        _removedEvent = removedEvent;
        CloseBtnEvent();
    }
}
