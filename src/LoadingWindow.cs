/*
 * Full-screen modal loading window built from the LoadingUI package, with CommonUI registered
 * alongside it. On init it sizes its content to the screen, subscribes to scene events and
 * registers for a close notification. That notification closes the window only after a scene has
 * loaded and that scene's name string matches the stored _sceneName, which is Education by
 * default. Dispose undoes the subscriptions, the registration and the packages, and removal from
 * the stage asks PopupManager to resume popups.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using FairyGUI;
using LoadingUI;
using GameLib.NotificationCenter;

public class LoadingWindow : Window
{
    public const string LoadingCloseWindowNotification = "LoadingCloseWindowNotification";
    public string PackageName { get; set; }
    public string ResourceName { get; set; }
    private SceneName _sceneName = SceneName.Education;
    private BaseUISource _uiSource;
    private bool _canClose;
    private string _closeName;
    private bool _isIPhoneX;
    LoadingNode _mainNode;

    public LoadingWindow()
    {
        // Synced source, so Load registers both packages and calls back straight away, with no
        // wait for asynchronous loading.
        _uiSource = new BaseUISource(true, "LoadingUI", "CommonUI");
        AddUISource(_uiSource);
        PackageName = "LoadingUI";
        ResourceName = "LoadingNode";
    }

    public override void Dispose()
    {
        // SceneManager events are static, so without these removals they would keep calling into a
        // disposed window.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();
        onRemovedFromStage.Remove(OnRemovedFromStageEvent);
        NotificationCenter.Default.RemoveRegister(LoadingCloseWindowNotification, this, null);
        base.Dispose();
    }

    override protected void OnInit()
    {
        base.OnInit();
        onRemovedFromStage.Add(OnRemovedFromStageEvent);
        GRoot.inst.modalLayer.alpha = 0.3f;
        modal = true;
        contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;

        _isIPhoneX = Common.CheckIsIPhone10();
        if (_isIPhoneX)
        {
            // The pane shrinks by the top and bottom insets and moves down by the top inset; for
            // example, a root 1334 high with insets of 88 and 68 gives a pane 1178 high at y 88.
            contentPane.SetSize(GRoot.inst.size.x, GRoot.inst.size.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
            this.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
        }
        else
        {
            contentPane.size = GRoot.inst.size;
        }
        // The as-cast leaves this null if the created pane is not a LoadingNode.
        _mainNode = this.contentPane as LoadingNode;

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;

        NotificationCenter.Default.Register(LoadingCloseWindowNotification, this, (message) =>
        {
            // Ignored until OnSceneLoaded has recorded a scene, so a notification sent before any
            // load has no effect.
            if (_canClose == true)
            {
                if (_closeName != null)
                {
                    if (_closeName == ObjectConvert.toString(_sceneName, null))
                    {
                        ClosePopupWindow();
                    }
                }
            }
        });
    }

    public void OnRemovedFromStageEvent()
    {
        SingletonData<PopupManager>.Instance.TriggerPopupOption(true, false);
    }

    private void ClosePopupWindow()
    {
        CloseAndDispose();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        var buildIdx = (SceneName)scene.buildIndex;
        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", buildIdx, mode);
        // Each later load overwrites the recorded name, so only the most recently loaded scene is
        // compared with _sceneName.
        _canClose = true;
        _closeName = ObjectConvert.toString(buildIdx, null);
    }

    private void OnSceneUnloaded(Scene scene)
    {
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    private void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        var buildIdx = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), buildIdx);
    }

    override protected void DoShowAnimation()
    {
        // No animation: the window counts as shown immediately.
        OnShown();
    }

    override protected void DoHideAnimation()
    {
        CloseLoadingWindow();
    }

    private void CloseLoadingWindow()
    {
        Debug.Log("CloseLoadingWindow");
        // The window is hidden first, and then PopupManager is told that the loading window is
        // gone.
        CloseAndDispose();
        SingletonData<PopupManager>.Instance.CloseLoadingWindow();
    }

    private void CloseAndDispose()
    {
        root.HideWindowImmediately(this, true);
    }
}
