using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using EducationUI;

/// <summary>
/// Shows the popup windows and keeps them in show order until they leave the stage. Popups that
/// must wait their turn (offline reward, level up, new disaster) are queued as options and shown
/// one at a time in the education scene, only while no popup, loading or transition window is up;
/// when a popup closes and nothing is left to show, "BackHomeGuideCheckNotification" tells the
/// guides the game is back on its main screen.
/// </summary>
public class PopupManager : SingletonData<PopupManager>
{
    private List<Window> _windows = new List<Window>();
    private List<PopupNodeOption> _popupOptions = new List<PopupNodeOption>();
    private Dictionary<PopupNodeOption, Window> _optionWindows = new Dictionary<PopupNodeOption, Window>();
    private List<AnimationOption> _animationOptions = new List<AnimationOption>();
    private string _urlScheme;

    public void ShowWindow(Window window)
    {
        if (_windows.Contains(window))
        {
            return;
        }
        _windows.Add(window);
        window.Show();
    }

    public T ShowWindow<T>() where T : Window, new()
    {
        T window = new T();
        ShowWindow(window);
        return window;
    }

    /// <summary>
    /// The last shown popup still on the stage, or null when none is.
    /// </summary>
    public IPopupWindow GetTopWindow()
    {
        if (_windows.Count == 0)
        {
            return null;
        }
        return _windows[_windows.Count - 1] as IPopupWindow;
    }

    public IPopupWindow GetWindow(string resourceName)
    {
        foreach (Window window in _windows)
        {
            IPopupWindow popupWindow = window as IPopupWindow;
            if (popupWindow != null && popupWindow.ResourceName == resourceName)
            {
                return popupWindow;
            }
        }
        return null;
    }

    /// <summary>
    /// Closes every popup but except at once, without animation, guide notifications or the next
    /// queued popup; the queue itself is dropped, since its popups belong to the screen being left.
    /// </summary>
    public void HideAllWindow(Window except = null)
    {
        _popupOptions.Clear();
        foreach (Window window in _windows.ToArray())
        {
            if (window != except)
            {
                GRoot.inst.HideWindowImmediately(window, true);
                RemoveWindow(window, false);
            }
        }
    }

    /// <summary>
    /// Called by a popup as it leaves the stage.
    /// </summary>
    public void RemoveWindow(Window window, bool triggerPopupOption)
    {
        _windows.Remove(window);
        foreach (PopupNodeOption option in new List<PopupNodeOption>(_optionWindows.Keys))
        {
            if (_optionWindows[option] == window)
            {
                _optionWindows.Remove(option);
            }
        }
        if (triggerPopupOption)
        {
            // Next frame, so the closed window has finished disposing before another opens.
            Timers.inst.CallLater(TriggerPopupOptionLater);
        }
    }

    /// <summary>
    /// Queues a popup once: an option already queued or whose window is open is not added again.
    /// </summary>
    public void AddPopupOption(PopupNodeOption option)
    {
        if (_popupOptions.Contains(option) || _optionWindows.ContainsKey(option))
        {
            return;
        }
        _popupOptions.Add(option);
    }

    /// <summary>
    /// Shows the first queued popup. With checkWindow it waits while another popup is open; with
    /// delay it tries on the next frame instead of now. With nothing left to show and no popup open,
    /// it tells the guides the game is back home.
    /// </summary>
    public void TriggerPopupOption(bool checkWindow = true, bool delay = false)
    {
        if (delay)
        {
            Timers.inst.CallLater(TriggerPopupOptionLater);
            return;
        }
        if (EducationNode.Instance == null || IsLoadingWindowShowing())
        {
            return;
        }
        if (checkWindow && _windows.Count > 0)
        {
            return;
        }
        if (_urlScheme != null)
        {
            Debug.Log("PopupManager URL scheme " + _urlScheme);
            _urlScheme = null;
        }
        while (_popupOptions.Count > 0)
        {
            PopupNodeOption option = _popupOptions[0];
            _popupOptions.RemoveAt(0);
            Window window = CreateOptionWindow(option);
            if (window != null)
            {
                _optionWindows[option] = window;
                ShowWindow(window);
                return;
            }
        }
        if (_windows.Count == 0)
        {
            NotificationCenter.Default.Post("BackHomeGuideCheckNotification");
        }
    }

    private void TriggerPopupOptionLater(object param)
    {
        TriggerPopupOption();
    }

    /// <summary>
    /// The window of an option, or null when what it would show is gone by now.
    /// </summary>
    private Window CreateOptionWindow(PopupNodeOption option)
    {
        switch (option)
        {
            case PopupNodeOption.OfflineRewardNode:
                OfflineDataHandler offline = DataHandler<OfflineDataHandler>.Instance;
                if (offline.offlineAddGold <= 0)
                {
                    return null;
                }
                return new OfflineRewardWindow(offline.originOfflineAddGold, offline.offlineAddGold, offline.resourceGoldKey);
            case PopupNodeOption.LevelupShow:
                return new LevelUpWindow();
            case PopupNodeOption.DisasterGetNew:
                if (DisasterGetNewWindow.disasterData == null)
                {
                    return null;
                }
                return new DisasterGetNewWindow();
        }
        return null;
    }

    private bool IsLoadingWindowShowing()
    {
        GRoot root = GRoot.inst;
        for (int i = 0; i < root.numChildren; i++)
        {
            if (root.GetChildAt(i) is LoadingWindow)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The loading window is gone: the popups queued behind it may show.
    /// </summary>
    public void CloseLoadingWindow()
    {
        TriggerPopupOption();
    }

    public void AddAnimation(AnimationOption option)
    {
        if (!_animationOptions.Contains(option))
        {
            _animationOptions.Add(option);
        }
    }

    /// <summary>
    /// Plays the queued animations, then the popups that waited for them.
    /// </summary>
    public void TriggerAniOption()
    {
        if (EducationNode.Instance == null)
        {
            return;
        }
        foreach (AnimationOption option in _animationOptions.ToArray())
        {
            _animationOptions.Remove(option);
            if (option == AnimationOption.GuideUnlockSystem)
            {
                // Systems unlocked while the guide ran show up in the menu now.
                EducationNode.Instance.updateMenuUI();
            }
        }
        TriggerPopupOption();
    }

    /// <summary>
    /// A URL the app was opened with; it is taken at the next trigger.
    /// </summary>
    public void AddURLScheme(string param)
    {
        _urlScheme = param;
    }

    /// <summary>
    /// Back to the loading scene, which loads everything again.
    /// </summary>
    public void ReloadLoadingScene()
    {
        HideAllWindow();
        Global.Instance.LoadNewScene(SceneName.Loading);
    }

    /// <summary>
    /// Rebuilds the education scene for the world key behind a transition window.
    /// </summary>
    public void ReloadEducationScene(string key)
    {
        SingletonData<SettingManager>.Instance.currentSceneName = key;
        ShowWindow(new TransitionWindow(SceneName.Education));
    }
}
