/*
 * Full-screen transition popup that covers a scene switch or a window swap and closes itself once
 * the target is ready. On show it hides other windows. For TransitionType.Scene it loads the
 * Loading scene; when that scene's sceneLoaded arrives, it unloads unused assets and loads the
 * target _sceneName, whose own load marks the window closable. For other types it unloads unused
 * assets and becomes closable directly. The close runs 0.25 s later from checkCloseWindow, reached
 * from the window path or from TransitionCloseWindowNotification, which does nothing until
 * _canClose is true.
 */
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using TransitionUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Integer constants for the type argument; any value other than Scene takes the window path in
/// loadTransition.
/// </summary>
public class TransitionType
{
    public const int Scene = 0;
    public const int Window = 1;
}


public class TransitionWindow : PopupWindow<TransitionNode>
{
    public const string TransitionCloseWindowNotification = "TransitionCloseWindowNotification";

    private SceneName _sceneName = SceneName.Gold;
    private int _type;
    private bool _canClose;
    private BaseUISource _uiSource;

    public TransitionWindow(SceneName sceneName = SceneName.Gold, int type = TransitionType.Scene)
    {
        _sceneName = sceneName;
        _type = type;
        _uiSource = new BaseUISource(true, "TransitionUI");
        Debug.Log("Profile TransitionWindow Construct " + Time.realtimeSinceStartup);
        AddUISource(_uiSource);
        Debug.Log("Profile TransitionWindow AddUISource " + Time.realtimeSinceStartup);
        ClosePopupTriggerGuide = false;
        PackageName = "TransitionUI";
        ResourceName = "TransitionNode";
    }

    public override void Dispose()
    {
        // Undoes everything OnInit registered: the loading tips label, the static SceneManager
        // handlers and the notification. It then releases the package.
        Global.Instance.removeLoadingTips(this.mainNode.adapterNode.loadingTipsLabel);
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister(TransitionCloseWindowNotification, this, null);
        base.Dispose();
    }

    protected override void OnInit()
    {
        Debug.Log("Profile TransitionWindow OnInit " + Time.realtimeSinceStartup);
        base.OnInit();
        ProhibitAppQuit = false;
        CanAppQuit = false;
        Debug.Log("Profile TransitionWindow base OnInit " + Time.realtimeSinceStartup);

        HasBackgroundAlphaChannel = false;

        // Reset on each init, so a notification cannot close the window before the target is
        // ready.
        _canClose = false;

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        // Scene transitions depend on this notification to close, because OnSceneLoaded only sets
        // _canClose and never calls checkCloseWindow.
        NotificationCenter.Default.Register(TransitionCloseWindowNotification, this, (message) => {
            checkCloseWindow();
        });

        Global.Instance.addLoadingTips(this.mainNode.adapterNode.loadingTipsLabel);
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Both branches call loadTransition, so the scene name does not change what happens here.
        if (_sceneName == SceneName.Gold)
            loadTransition();
        else
            loadTransition();
    }

    override protected void DoShowAnimation()
    {
        // OnShown, and with it the whole transition, runs only after this fade sequence finishes.
        mainNode.bg.alpha = 0.8f;
        FairyGUIAction.CreateSequence(this, true)
         .Append(mainNode.bg.DoTweenFade(1, 0.1f, true))
         .AppendCallback(() =>
         {
             OnShown();
         });
    }

    override protected void DoHideAnimation()
    {
        // Hiding runs the same fade sequence from full alpha and only then calls CloseAndDispose.
        mainNode.bg.alpha = 1.0f;
        FairyGUIAction.CreateSequence(this, true)
         .Append(mainNode.bg.DoTweenFade(1, 0.1f, true))
         .AppendCallback(() =>
         {
             CloseAndDispose();
         });
    }

    private void closePopupWindow()
    {
        ClosePopupWindow(false, true);
    }

    private void OnSceneUnloaded(Scene scene)
    {
        Debug.Log("Profile TransitionWindow OnSceneUnloaded " + Time.realtimeSinceStartup);
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    private void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        Debug.Log("Profile TransitionWindow OnActiveSceneChanged " + Time.realtimeSinceStartup);
        var buildIdx = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), buildIdx);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        var buildIdx = (SceneName)scene.buildIndex;
        Debug.Log("Profile TransitionWindow OnSceneLoaded " + Time.realtimeSinceStartup);
        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", buildIdx, mode);

        // The Loading scene is an intermediate step: reaching it triggers the asset unload and
        // then the real target load. Only a scene other than Loading marks the window closable.
        if (buildIdx == SceneName.Loading)
            Global.Instance.UnloadUnusedAssets(() =>
            {
                Global.Instance.LoadNewScene(this._sceneName);
            });
        else
            _canClose = true;
    }

    private void loadTransition()
    {
        // Other windows are hidden before any loading starts.
        SingletonData<PopupManager>.Instance.HideAllWindow(this);
        if (this._type == TransitionType.Scene)
        {
            Global.Instance.LoadNewScene(SceneName.Loading);
        }
        else
        {
            Global.Instance.UnloadUnusedAssets(() =>
            {
                loadNewSceneWindow();
            });
        }
    }

    private void loadNewSceneWindow()
    {
        _canClose = true;
        // Only the Education target starts its background music here.
        if (this._sceneName == SceneName.Education)
        {
            GameSoundManager.playMusic("EducationBGM", 1f, 0f);
        }
        checkCloseWindow();
    }

    private void checkCloseWindow()
    {
        if (_canClose)
        {
            // Both branches wait 0.25 s and then call closePopupWindow; they differ only in
            // passing a lambda or a method group.
            if (_sceneName == SceneName.Gold)
            {
                FairyGUIAction.CreateSequence(this, true)
                .AppendInterval(0.25f)
                .OnComplete(() =>
                {
                    closePopupWindow();
                });
            }
            else
            {
                FairyGUIAction.CreateSequence(this, true)
                .AppendInterval(0.25f)
                .OnComplete(closePopupWindow);
            }
        }
    }
}
