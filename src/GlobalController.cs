/*
 * Unity component on Global's hidden, persistent object that forwards Awake, Start, Update,
 * OnDestroy and the application pause and focus callbacks to Global.Instance. It also runs the
 * coroutines Global cannot run itself, for loading scenes and unloading unused assets. It draws
 * the FPS readout from Global's averaged frame time.
 */
using UnityEngine;
using System.Collections;

public class GlobalController : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
        Common.PropertyTestLog("Profile GlobalController Awake ");
        Global.Instance.Awake();
	}

	void Start()
	{
        Common.PropertyTestLog("Profile GlobalController Start ");
        Global.Instance.Start();
	}
	// Update is called once per frame
	void Update()
    {
        Global.Instance.Update();
	}

    void OnDestroy()
    {
        // Stops any running scene-load or unload coroutines before Global unregisters its
        // notification handler.
        StopAllCoroutines();
        Global.Instance.OnDestroy();
    }

    public static bool beingQuit = false; // 防止退出游戏时重新加载场景

    void OnApplicationQuit()
    {
        beingQuit = true;
        Debug.Log("OnApplicationQuit");
    }

    protected void OnApplicationPause(bool pauseStatus)
    {
        Global.Instance.OnApplicationPause(pauseStatus);
    }

    protected void OnApplicationFocus(bool focusStatus)
    {
        Global.Instance.OnApplicationFocus(focusStatus);
    }

    private void onAppLovinEventReceived(string ev)
    {
        SingletonData<AdsManager>.Instance.onAppLovinEventReceived(ev);
    }

    private void OnURLScheme(string param)
    {
        Debug.Log("OnURLScheme param: " + param);
        // The URL scheme is queued with the popup manager, then popup options are re-run the same
        // way a resume does.
        SingletonData<PopupManager>.Instance.AddURLScheme(param);
        SingletonData<PopupManager>.Instance.TriggerPopupOption(true, false);
    }

    private void DidBecomeActive(string param)
    {
        //必须要走reload时的初始化账号sdk操作，不然激活账号sdk会有问题。
        Common.Log("游戏回复");
        GameSDK.ChannelManager.Instance.InitOrActiviteAccountSDK();
    }

    private void OnLowMemory()
    {
        Debug.Log("OnLowMemory");
        Resources.UnloadUnusedAssets();
    }

    public void LoadNewScene(SceneName sceneIndex)
    {
        StartCoroutine(LoadNewSceneAsync(sceneIndex));
    }

    /// <summary>
    /// Waits 0.1 s before starting. The enum value is used as the build index, and the loop yields
    /// one frame at a time until loading completes.
    /// </summary>
    private IEnumerator LoadNewSceneAsync(SceneName sceneIndex)
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("Loading sceneIndex:" + sceneIndex.ToString());
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)(sceneIndex));
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public void UnloadUnusedAssets(System.Action callback)
    {
        DateTimeFormatter.Clear();
        UniqueString.Clear();
        GameHTTP.WebSocketRequest.Clear();
        GameHTTP.WebSocketMessage.Clear();
        GameLib.NotificationCenter.NotificationMessage.Clear();

        StartCoroutine(UnloadUnusedAssetsAsync(callback));
    }

    private IEnumerator UnloadUnusedAssetsAsync(System.Action callback)
    {
        Debug.Log("Resources.UnloadUnusedAssets");
        var async = Resources.UnloadUnusedAssets();
        while (!async.isDone)
        {
            yield return null;
        }
        // Invoked without a null check, so callers must pass a callback.
        callback.Invoke();
    }
    void OnGUI()
    {
        if (!CommonConfig.canShowFPS)
        {
            return;
        }
        if (Global.Instance == null)
        {
            return;
        }

        // Sizes scale with the screen and use integer division: on a 1920-pixel-tall screen the
        // label rect is 38 px high and the font is 64 px.
        int w = Screen.width, h = Screen.height;

        GUI.Box(new Rect(0, 0, w * 0.5f, 130), "");

        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 60;
        style.normal.textColor = new Color(1f, 1f, 1f, 1.0f);
        float deltaTimeMs = Global.Instance.fpsDeltaTime * 1000.0f;
        // fpsDeltaTime is seconds per frame, so 0.0167 reads as 16.7 ms and 60 fps.
        float fps = 1.0f / Global.Instance.fpsDeltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", deltaTimeMs, fps);
        GUI.Label(rect, text, style);
    }
}
