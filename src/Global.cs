/*
 * Holds the app-wide singleton that owns a hidden, persistent Unity object and its
 * GlobalController component, which relays Unity lifecycle, pause and focus callbacks back into
 * this class. From those callbacks it reads the device locale and time zone, starts SDKs and
 * tracks pause and focus time. Each frame it runs the guide status update, the back-key quit flow,
 * one-second timers and an FPS average. It also owns overlay layers on FairyGUI's GRoot and builds
 * avatar paths from SHA1 hashes, and it forwards scene loads and asset unloads to the controller's
 * coroutines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using GameLib.NotificationCenter;
using Spine.Unity;
using GameHTTP;
using Newtonsoft.Json;
using System.Security.Cryptography;
using CommonUI;
using GuideUI;
using FairyGUI;
using GameSDK;
using NetworkLoadingUI;

public delegate void OnApplicationPauseDelegate(bool pauseStatus);
public delegate void OnApplicationFocusDelegate(bool focusStatus);

public class Global
{
    public event OnApplicationPauseDelegate OnPause;
    public event OnApplicationFocusDelegate OnFocus;

    /// <summary>
    /// Sorting orders for overlays on GRoot. The network loading overlay sits above the
    /// item-collect animation layer, and maintenanceOrder is one higher still.
    /// </summary>
    public const int locusAnimationOrder = 100000;
    public const int networkLoadingOrder = 100001;
    public const int maintenanceOrder = 100002;
    public const string AvatarJointKey = "AVATAR_JOINT_KEY";
    private static object syncRoot = new System.Object();
    private static Global _instance = null;
    private string _avatarImagePath = null;
    public GlobalSceneType sceneType;

    private float lastOpenTime = 0;
    public Vector2 ScreenWH;
    public Vector2 GRootWH;
    public float CurrentScale;
    public float FullScreenSaScale;
    public float DesignScale = (ScreenParams.Width / ScreenParams.Height);
    public bool isIPhoneX;
    public bool isIpad;
    public bool isChinaUser;
    public Dictionary<string, float> ShopWindowFoodPosYDic = new Dictionary<string, float>();

    /// <summary>
    /// Created lazily under syncRoot. The lock is re-entrant on one thread, so the nested Instance
    /// calls made while the constructor runs do not deadlock; they return the object already stored
    /// in _instance.
    /// </summary>
    public static Global Instance
    {
        get
        {
            lock (syncRoot)
            {
                if (null == _instance)
                {
                    _instance = new Global();
                }

            }
            return _instance;
        }
    }

    public GameObject gameObject;
    GlobalController _controller;
    private int _reloadTime = 3600;// 重新加载游戏的间隔时间(秒):一小时

	public Global()
	{
        // Stored first because adding GlobalController below runs its Awake at once on this active
        // object, and that calls Global.Instance.Awake(), which must find this object instead of
        // building a second one. As a result, Awake runs before ScreenWH, CurrentScale, isIpad and
        // isIPhoneX are set.
        _instance = this;

        this.gameObject = new GameObject("Global");
        this.gameObject.hideFlags = HideFlags.HideInHierarchy;
        this.gameObject.SetActive(true);
        // Kept across scene loads, so the controller keeps receiving Update and application
        // callbacks for the whole session.
        MonoBehaviour.DontDestroyOnLoad(this.gameObject);

        if (CommonConfig.canShowFPS)
        {
            this.gameObject.AddComponent<FPSDisplay>();
        }
        this._controller = this.gameObject.AddComponent<GlobalController>();

        this.ScreenWH = new Vector2(Screen.width, Screen.height);
        this.CurrentScale = _instance.ScreenWH.x / _instance.ScreenWH.y;
        // Wider screens give a larger ratio. For example, 1536x2048 gives 0.75, which counts as
        // iPad whenever DesignScale is below 0.75.
        this.isIpad = this.CurrentScale > this.DesignScale;
        this.isIPhoneX = Common.CheckIsIPhone10();

        Common.Log("_instance.isIpad " + _instance.isIpad);
        Common.Log("_instance.isIPhoneX " + _instance.isIPhoneX);
    }

    private int _onPauseTime;
    private bool pauseStatus = false;
    

    /// <summary>
    /// OnPause subscribers run first. Pausing stores the NTP time and pauses ads. Resuming resumes
    /// ads, re-initializes the account SDK each time, and calls ReloadGame(false) only when the
    /// previous call was a pause. The new status is stored last so that this check sees the old
    /// one.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (this.OnPause != null)
        {
            this.OnPause(pauseStatus);
        }
        Debug.Log(string.Format("OnApplicationPause:this.pauseStatus.{0},pauseStatus.{1}", this.pauseStatus, pauseStatus));
        if (pauseStatus)
        {
            Common.Log("游戏暂停");
            this._onPauseTime = NTPManager.Instance.time;
            SingletonData<AdsManager>.Instance.onPause();
        }
        else {
            Common.Log("游戏回复");
            SingletonData<AdsManager>.Instance.onResume();
            if (this.pauseStatus)
            {
                int offsetTime = NTPManager.Instance.time - this._onPauseTime;
                this.ReloadGame(false);
            }
            //重新初始化账号sdk
            ChannelManager.Instance.InitOrActiviteAccountSDK();
        }
        this.pauseStatus = pauseStatus;
    }

    /// <summary>
    /// On gaining focus, this updates the current event's offline duration, notifies OnFocus,
    /// restarts the alive-time clock and clears AdsUtils.PlayAds. On losing focus, it records the
    /// last offline time, notifies OnFocus, forces PlayerPrefs to disk, and reports the seconds
    /// since lastOpenTime only when they are positive and user data exists.
    /// </summary>
    public void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log(string.Format("OnApplicationFocus:focusStatus.{0}", focusStatus));
        if (focusStatus)
        {
            if (EducationUI.EducationNode.Instance != null)
            {
                DataHandler<EventDataHandler>.Instance.updateOfflineDuration(EducationUI.EducationNode.Instance.mainData.currentEventData);
            }
            if (this.OnFocus != null)
            {
                this.OnFocus(focusStatus);
            }
            this.lastOpenTime = Time.realtimeSinceStartup;

            AdsUtils.PlayAds = false;

            return;
        }

        if (EducationUI.EducationNode.Instance != null)
        {
            DataHandler<EventDataHandler>.Instance.updateLastOfflineTime(EducationUI.EducationNode.Instance.mainData.currentEventData);
        }
        if (this.OnFocus != null)
        {
            this.OnFocus(focusStatus);
        }
        PlayerPrefsUtils.ForceSave();
        float offsetTime = Time.realtimeSinceStartup - this.lastOpenTime;
        if (offsetTime > 0 && DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData != null)
        {
            ChannelManager.Instance.TrackingAliveTime(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, offsetTime);
        }
    }

    /// <summary>
    /// Passing true sends the player back to the loading scene. Passing false only re-runs the
    /// popup options, which is the path a resume after a pause takes.
    /// </summary>
    public void ReloadGame(bool reload)
    {
        if (reload)
        {
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }
        else
        {
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true, false);
        }
    }

	/// <summary>
	/// Reads GRoot's size, so FairyGUI's GRoot must already exist. SetFullScreenSaScale,
	/// CreateGuideLayerNode and UpdateLoadingNodeView all reuse the GRootWH stored here.
	/// </summary>
	public void Awake()
    {
        Common.PropertyTestLog("Profile Global Awake ");
		this.GRootWH = GRoot.inst.size;
		this.lastOpenTime = Time.realtimeSinceStartup;
		Screen.orientation=ScreenOrientation.Portrait;

		CreateAvatarDirectory ();


		CommonConfig.Device = "ANDROID";

        // The using blocks release the Java references once the locale has been read.
        // MobileRegionJson is replaced only when the ISO3 country is non-empty, and then holds a
        // one-element JSON array.
        using (var javaLocale = new AndroidJavaClass("java.util.Locale"))
        using (AndroidJavaObject localeObj = javaLocale.CallStatic<AndroidJavaObject>("getDefault"))
        {
            string region = localeObj.Call<string>("getISO3Country");

            if (!string.IsNullOrEmpty(region))
            {
                CommonConfig.MobileRegionJson = JsonParse.SerializeObject(new List<string>{region});
            }

            Debug.Log("默认语言代码: " + localeObj.Call<string>("getLanguage"));
            Debug.Log("默认地区代码: " + localeObj.Call<string>("getCountry"));
            Debug.Log("---------------------------------------");
            Debug.Log("默认语言描述: " + localeObj.Call<string>("getDisplayLanguage"));
            Debug.Log("默认地区描述: " + localeObj.Call<string>("getDisplayCountry"));
            Debug.Log("默认语言,地区描述: " + localeObj.Call<string>("getDisplayName"));
            Debug.Log("---------------------------------------");
            Debug.Log("语言环境三字母缩写: " + localeObj.Call<string>("getISO3Language"));
            Debug.Log("国家环境三字母缩写: " + localeObj.Call<string>("getISO3Country"));
            Debug.Log("---------------------------------------");
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("java.util.TimeZone"))
        {
            using (AndroidJavaObject timezone = jc.CallStatic<AndroidJavaObject>("getDefault"))
            {
                int offset = timezone.Call<int>("getRawOffset");
                Debug.Log("current timeOffset = "+ offset);
                // getRawOffset is in milliseconds, and integer division turns it into whole hours.
                // For example, 28800000 gives 8, while 19800000 gives 5 because the remainder is
                // truncated.
                CommonConfig.TimeZone = offset / 3600000;
                String displayName = timezone.Call<string>("getDisplayName");
                Debug.Log("current getDisplayName " + displayName);
            }
        }


       Common.PropertyTestLog("Profile Global CommonConfig ");

       ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();
       Common.PropertyTestLog("Profile Global ReloadFairyLocalizable ");

        Debug.LogFormat("time zone:{0}",CommonConfig.TimeZone);
        Common.Log("mobileRegionJson:" + CommonConfig.MobileRegionJson);

        Common.PropertyTestLog("Profile Global FacebookManager InitOrActivate ");


        Common.PropertyTestLog("Profile Global InitializeNativeManifest ");

        // The handler is keyed by this object, and OnDestroy removes it with the same key.
        NotificationCenter.Default.Register("NetworkLoading", this, (NotificationMessage msg) =>
            {
                this.NetworkLoadingHandler(msg);

            }
        );
    }

    public void OnDestroy()
    {
        NotificationCenter.Default.RemoveRegister("NetworkLoading", this);
    }

    /// <summary>
    /// Called from GlobalController.Start, after Awake. The account SDK is initialized here at
    /// launch and again on each resume; the crash reporter and the notification manager start after
    /// it.
    /// </summary>
    public void Start()
	{
        Common.PropertyTestLog("Profile Global Start ");

        ChannelManager.Instance.InitAppsflyer();
        ChannelManager.Instance.InitOrActiviteAccountSDK();

        Common.PropertyTestLog("Profile Global InitOrActiviteAccountSDK ");
        
        InitBuglySDK();
        Common.PropertyTestLog("Profile Global InitBuglySDK ");


        Common.PropertyTestLog("Profile Global CheckStatisticWithKey ");

        AdsManager adsManager = SingletonData<AdsManager>.Instance;
        Debug.Log("adsManager init" + ObjectConvert.toString(adsManager));

        SingletonData<NotificationManager>.Instance.Awake();
        Common.PropertyTestLog("Profile Global NotificationManager ");
    }

    /// <summary>
    /// Computes the scale a full-screen element needs. Each axis uses GRoot size divided by the
    /// design size, but only where GRoot is larger (otherwise 1), and the larger axis wins. For
    /// example, a 750x1334 design with a GRoot of 800x1500 gives 1.067 and 1.124, so 1.124. It
    /// needs the GRootWH set in Awake.
    /// </summary>
    public void SetFullScreenSaScale()
    {
        Common.Log("GRoot.inst.width " + GRoot.inst.width);
        Common.Log("GRoot.inst.height " + GRoot.inst.height);
        var aScale = 1f;
        if (GRootWH.x > ScreenParams.Width)
        {
            aScale = GRootWH.x / ScreenParams.Width;
        }

        var bScale = 1f;
        if (GRootWH.y > ScreenParams.Height)
        {
            bScale = GRootWH.y / ScreenParams.Height;
        }
        FullScreenSaScale = Mathf.Max(aScale, bScale);
        Common.Log("this.FullScreenSaScale " + FullScreenSaScale);
    }

    /// <summary>
    /// Debug mode follows the production flag. The channel and app version are configured before
    /// InitWithAppId, and the exception handler is enabled after it.
    /// </summary>
    private void InitBuglySDK()
    {
        if (CommonConfig.IsProduction())
        {
            BuglyAgent.ConfigDebugMode(false);
        }
        else
        {
            BuglyAgent.ConfigDebugMode(true);
        }
        BuglyAgent.ConfigDefault(CommonConfig.GetChannel(), UnityEngine.Application.version, null, 0);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();

        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }

    // Update is called once per frame
    public void Update()
    {
        // Per-frame order: PlayerPrefsUtils, guide step status, back-key check, the one- and
        // five-second timers, then the FPS average.
        PlayerPrefsUtils.Update();
        UpdateGuideStatus();
        CheckQuit();
        this.UpdateBySecond();
        this.UpdateFPS();
    }


    /// <summary>
    /// Checks the active scene's build index. IsInEduScene checks the sceneType field instead,
    /// which this class never sets, so the two can disagree.
    /// </summary>
    public bool IsEduScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)(SceneName.Education);
    }

    public bool IsInEduScene()
    {
        return (GlobalSceneType.SceneTypeEdu == this.sceneType);
    }

    public void GetIpInfo()
    {
        WWWGetJsonTextHelper.LoadJsonText(CommonConfig.GetIPInfoURL, (object obj) =>
        {
            string text = ObjectConvert.toString(obj);
            this.GetIpInfoHandler(text);
        
        });
    }

    void GetIpInfoHandler(string jsonString)
    {
        Common.Log("jsonString " + jsonString);
        if (jsonString != null && jsonString != string.Empty)
        {
            var returnValues = JsonParse.DeserializeObject<Dictionary<string, object>>(jsonString);
        }
    }

    /// <summary>
    /// Scene loading runs as a coroutine on the controller; if the controller or its object is
    /// gone, the call does nothing.
    /// </summary>
    public void LoadNewScene(SceneName sceneIndex)
    {
        if (this.gameObject != null && this._controller != null)
        {
            this._controller.LoadNewScene(sceneIndex);
        }
    }

	public void UnloadUnusedAssets(Action callback)
	{
		if (this.gameObject != null && this._controller != null) {
			this._controller.UnloadUnusedAssets (callback);
		}
	}

    /// <summary>
    /// Runs the focus-lost and pause paths first, so offline time, PlayerPrefs and alive time are
    /// saved before quitting.
    /// </summary>
    private void quitApplication()
    {
        OnApplicationFocus(false);
        OnApplicationPause(true);

        Application.Quit();
    }

    #region 图片保存

    protected void CreateAvatarDirectory()
    {
        // If creating the directory fails, the error is only logged and the path is still kept.
        this._avatarImagePath = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(this._avatarImagePath))
        {
            try
            {
                Directory.CreateDirectory(this._avatarImagePath);
            }
            catch (Exception e)
            {
                Common.Log("创建头像文件夹失败  error " + ObjectConvert.toString(e));
            }
        }
    }

    /// <summary>
    /// 保存分享图片
    /// </summary>
    /// <returns></returns>
    public string SaveSharePicture(byte[] data, string name)
    {
        // The path is returned whether or not the write succeeded; write errors are only logged.
        string path = this._avatarImagePath + name;
        try
        {
            File.WriteAllBytes(path, data);
        }
        catch (Exception e)
        {

            Common.Log("保存分享图片失败 error " + ObjectConvert.toString(e));
        }
        return path;
    }

    /// <summary>
    /// 获取用户头像的图片路径
    /// </summary>
    /// <returns></returns>
    public string GetUserAvatarPath(string userId)
    {
        // The file name is the SHA1 of userId followed by AvatarJointKey, plus .png.
        // GetUserAvatarServerPath uses the same name under CommonConfig.AvatarUrl, so each cached
        // file matches its server file.
        string keyString = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format(@"{0}{1}.png", this._avatarImagePath, StringConvert.SHA1(keyString));
    }

    public string GetUserAvatarServerPath(string userId)
    {
        string keyString = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format(@"{0}{1}.png", CommonConfig.AvatarUrl, StringConvert.SHA1(keyString));
    }

    /// <summary>
    /// 通过社交平台获取自己的用户id  担心与用户头像冲突,加前缀avatar
    /// </summary>
    /// <param name="platformKey"></param>
    /// <param name="platformId"></param>
    /// <returns></returns>
    public string GetPlatformAvatarPath(string platformKey, string platformId)
    {
        string keyString = platformKey + platformId + "avatar";
        return string.Format(@"{0}{1}.png", this._avatarImagePath, StringConvert.SHA1(keyString));
    }

    /// <summary>
    /// Renames a cached platform avatar to the user's avatar file name. It returns early when no
    /// platform file exists. If the move fails, for example because the destination already exists,
    /// the error is logged and the platform file stays.
    /// </summary>
    public void UpdateAvatarImagePath(string userId, string platformKey, string platformId)
    {
        string platformAvatarPath = this.GetPlatformAvatarPath(platformKey, platformId);
        string userAvatarPath = this.GetUserAvatarPath(userId);
        if (!File.Exists(platformAvatarPath))
        {
            Common.Log("本地没有第3方头像 path " + platformAvatarPath);
            return;
        }
        try
        {
            File.Move(platformAvatarPath, userAvatarPath);
        }
        catch (Exception e)
        {
            Common.Log("修改头像路径失败 error " + ObjectConvert.toString(e));
        }
    }

    public void SaveAvatarImagePath(byte[] data, string savePath)
    {
        try
        {
            File.WriteAllBytes(savePath, data);
        }
        catch (Exception e)
        {

            Common.Log("保存头像文件失败 error " + ObjectConvert.toString(e));
        }
    }

    public bool CheckUserAvatarExists(string userId)
    {
        string userAvatarPath = this.GetUserAvatarPath(userId);
        Common.Log("检查本地是否存在头像 path" + userAvatarPath);
        return File.Exists(userAvatarPath);
    }

    public bool CheckPlatformAvatarExists(string platformKey, string platformId)
    {
        string path = this.GetPlatformAvatarPath(platformKey, platformId);
        Common.Log("检查本地是否存在社交平台头像 path" + path);
        return File.Exists(path);
    }

    #endregion

	public void adapterIPhoneX(){
	}

    public void ModifiedLabelFontSize(GTextField label, int size)
    {
        TextFormat textformat = label.textFormat;
        textformat.size = size;

        label.textFormat = textformat;
    }

    private bool _quitflag;

	/// <summary>
	/// 监听退出按钮
	/// </summary>
	private void CheckQuit()
	{
        // The Escape key (Android back) is ignored while a close started here is still running,
        // while the network loading overlay is visible, or when no EducationNode exists. Otherwise
        // it closes the top popup if that window allows it, or asks to quit when no popup is open;
        // a popup that refuses does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (this._quitflag)
            {
                return;
            }
            Common.Log("退出按钮");
            if (this._loadingNode != null && this._loadingNode.visible)
            {
                return;
            }
            if (EducationUI.EducationNode.Instance == null)
            {
                return;
            }
            var window = SingletonData<PopupManager>.Instance.GetTopWindow();
            if (window != null)
            {
                if (window.CanQuit())
                {
                    // Blocks further presses until the window leaves the stage, so one press
                    // closes one window.
                    this._quitflag = true;
                    window.CloseWindowDoEvent(new OnRemovedFromStageEvent(()=>{
                        this._quitflag = false;
                    }));
                }
            }
            else
            {
                var alertWindow = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("Do you really want to exit the game?"), quitApplication, null);
                SingletonData<PopupManager>.Instance.ShowWindow(alertWindow);
            }
		}
	}

    #region 引导层 v1.3.8
    private GuideUI.GuideNodeLayer _guideLayer;
    public GlobalControlType controlType;

    public GuideUI.GuideNodeLayer GuideLayer
    {
        get { return this._guideLayer; }
    }

    public bool DontTriggerGuide
    {
        //是否不触发引导 : 正常版本下是false 调试版本下是true
        get { return this.controlType != GlobalControlType.Normal; }
    }

    /// <summary>
    /// True for every control type except Normal and Guide, so Guide mode still plays animations
    /// while the other modes skip them.
    /// </summary>
    public bool DontTriggerAnimation
    {
        get { return this.controlType != GlobalControlType.Normal && this.controlType != GlobalControlType.Guide; }
    }

    /// <summary>
    /// Created once and sized to GRootWH, so Awake must have run. It starts hidden.
    /// RemoveGuideLayerNode disposes it and clears the field so that a later call can build a new
    /// one.
    /// </summary>
    public void CreateGuideLayerNode()
    {
        if (!this.HadGuideLayer())
        {
            this._guideLayer = GuideNodeLayer.CreateInstance();
            GRoot.inst.AddChild(this._guideLayer);
            this._guideLayer.sortingOrder = ScreenParams.GuideLayerSortingOrder;
            var size = Global.Instance.GRootWH;
            this._guideLayer.size = size;
            Common.ChangeGraphicsLayer(this._guideLayer.displayObject, "21");
            HiddenGuideLayerNode();
        }
    }

    public void HiddenGuideLayerNode()
    {
        if (this.HadGuideLayer())
        {
            this._guideLayer.visible = false;
        }
    }

    public void RemoveGuideLayerNode()
    {
        if (this.HadGuideLayer())
        {
            GRoot.inst.RemoveChild(this._guideLayer, true);
            this._guideLayer = null;
        }
    }

    public bool HadGuideLayer()
    {
        return (this._guideLayer != null);
    }

    /// <summary>
    /// Dereferences the guide layer directly, so call it only while HadGuideLayer() is true.
    /// </summary>
    public void HideGesture()
    {
        this._guideLayer.guideGesture.HadEffect = false;
        this._guideLayer.guideGesture.HadGestures = false;
    }

    public void SetTouchStatus(GuideNodeLayerTouchStatus status)
    {
        if (this._guideLayer == null)
            return;
        this._guideLayer.TouchStatus = status;
    }

    /// <summary>
    /// 更新步骤的信息
    /// </summary>
    public void UpdateGuideStatus()
    {
        DataHandler<GuideDataHandler>.Instance.UpdateGuideStepStatus();
    }
    #endregion

    #region 加载tips
    private int _loadingTipsIndex = 0;
    public GTextField loadingTipsLabel;

    public void addLoadingTips(GTextField label)
    {
        loadingTipsLabel = label;
        updateLoadingTips();
    }

    /// <summary>
    /// Clears the label only if it is the one currently shown, so removing an old label cannot
    /// detach a newer one.
    /// </summary>
    public void removeLoadingTips(GTextField label)
    {
        if (loadingTipsLabel != null && loadingTipsLabel == label)
        {
            loadingTipsLabel = null;
        }
    }

    /// <summary>
    /// Shows tip 1, 2 or 3 in turn, then advances the counter; updateBy1s calls this once a second.
    /// For example, a counter of 4 gives 4 % 3 + 1 = 2, which shows loadingTips2.
    /// </summary>
    public void updateLoadingTips()
    {
        if (loadingTipsLabel == null)
            return;
        int index = (this._loadingTipsIndex % 3) + 1;
        switch (index)
        {
            case 1:
                loadingTipsLabel.text = Common.LocalizedStringForKey("loadingTips1");
                break;
            case 2:
                loadingTipsLabel.text = Common.LocalizedStringForKey("loadingTips2");
                break;
            case 3:
                loadingTipsLabel.text = Common.LocalizedStringForKey("loadingTips3");
                break;
            default:
                break;
        }
        this._loadingTipsIndex++;
    }
    #endregion

    #region 桌子上的食物移动v1.3.8
    public void UpdateShopPosY(string eventName, float posy)
    {
        this.ShopWindowFoodPosYDic[eventName] = posy;
    }
    #endregion
    #region 移动增加物品的动画 v1.3.8
    private LocusAnimationNode _locusNode = null;
    public void CreateLocusAnimationNode()
    {
        // Built once, with a sortingOrder that puts it below the network loading overlay. On
        // iPhone X it leaves out the top and bottom inset heights and is shifted down by the top
        // inset; on other devices it fills the screen.
        if (this._locusNode == null)
        {
            this._locusNode = UIPackage.CreateObject("CommonUI", "LocusAnimationNode") as LocusAnimationNode;
            GRoot.inst.AddChild(this._locusNode);
            this._locusNode.sortingOrder = locusAnimationOrder;
            if (Global.Instance.isIPhoneX)
            {
                this._locusNode.SetSize(GRoot.inst.width, GRoot.inst.height - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                this._locusNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
            else
            {
                this._locusNode.MakeFullScreen();
            }
            this._locusNode.visible = true;
        }
    }

    /// <summary>
    /// CreateLocusAnimationNode must have run first, because the node is used without a null check.
    /// This creates the item node at startPos, then its motion from startPos to endPos.
    /// </summary>
    public ObjectLocusNode SetLocusAnimation(Vector2 startPos, Vector2 endPos, ObjectConfig objectData, bool pivotAsAnchor, bool random, float scale = 1.0f, string locusName = null)
    {
        var objectNode = this._locusNode.CreateObjectNode(startPos, objectData, pivotAsAnchor,scale);
        return this._locusNode.CreateObjectLocusNode(objectNode, startPos, endPos, random, locusName);
    }

    /// <summary>
    /// Does nothing before the layer exists. Otherwise it switches the layer to its stay page, then
    /// shows one count node at index 0 and an effect at startPos.
    /// </summary>
    public void CollectObjectAnimation(ObjectKeyCount product, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1.0f, bool changePivot = true)
    {
        if (this._locusNode == null)
        {
            return;
        }
        this._locusNode.status.selectedPage = "stay";
        this._locusNode.CreateIncomeCountNode(product, 0,startPos, isAdd, scale, 0);
        this._locusNode.CreateEffectPoolNode(startPos, size, scale, changePivot);
    }

    public void CollectObjectsAnimation(List<ObjectKeyCount> products, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1.0f, int mantoId = 0)
    {
        if (this._locusNode == null)
        {
            return;
        }
        this._locusNode.status.selectedPage = "stay";
        // The page is switched to stay even for an empty list; only the count and effect nodes are
        // skipped.
        if (products.Count == 0)
        {
            return;
        }
        int index = 0;
        foreach(var  objectKeyCount in products)
        {
            this._locusNode.CreateIncomeCountNode(objectKeyCount, index, startPos, isAdd, scale, mantoId);
            index++;
        }
        this._locusNode.CreateEffectPoolNode(startPos, size, scale, true);
    }

    public void RemoveGetItemAni()
    {
        if (this._locusNode == null)
        {
            return;
        }
        this._locusNode.status.selectedPage = "remove";
    }

    #endregion

    #region 网络加载动画 v1.3.8
    private NetworkLoadingNode _loadingNode = null;
    int _showLoadingCount = 0;
    public NetworkLoadingNode loadingNode
    {
        get { return this._loadingNode; }
    }
    public void CreateNetworkLoadingNode()
    {
        if (this._loadingNode == null)
        {
            this._loadingNode = UIPackage.CreateObject("NetworkLoadingUI", "NetworkLoadingNode") as NetworkLoadingNode;
            GRoot.inst.AddChild(this._loadingNode);
            this._loadingNode.sortingOrder = networkLoadingOrder;
            this.UpdateLoadingNodeView();
            this._loadingNode.visible = false;
        }
    }

    public void UpdateLoadingNodeView()
    {
        if (this._loadingNode != null)
        {
            var size = Global.Instance.GRootWH;
            this._loadingNode.size = size;
        }
    }

    /// <summary>
    /// Counts overlapping requests: true increments, false decrements, and the overlay shows while
    /// the count is above zero. For example, two starts and one end leave 1, so it stays visible.
    /// The count changes even before the node exists, but show is set only on the first message
    /// after creation.
    /// </summary>
    private void NetworkLoadingHandler(NotificationMessage msg)
    {
        if(ObjectConvert.toBool(msg.UserInfo))
        {
            this._showLoadingCount++;
        }
        else
        {
            this._showLoadingCount--;
        }
        if( this._loadingNode == null )
            return;
        this._loadingNode.show = this._showLoadingCount > 0;
    }
    #endregion

    private float _delay1 = 1.0f;
    private float _delay5 = 5f;

    private float _currentDelay1 = 0;
    private float _currentDelay5 = 0;

    /// <summary>
    /// Feeds the frame time into both timers. Each timer sums time and, once its delay is reached,
    /// resets to 0 and drops the excess. For example, frames of 0.4 s reach 1.2 on the third frame,
    /// which fires updateBy1s and restarts the sum at 0.
    /// </summary>
    public void UpdateBySecond()
    {
        float dt = Time.deltaTime;
        updateBy1s(dt);
        updateBy5s(dt);
    }

    public void updateBy1s(float dt)
    {
        _currentDelay1 += dt;
        if (_currentDelay1 < _delay1)
            return;
        _currentDelay1 = 0;
        updateLoadingTips();
    }

    public void updateBy5s(float dt)
    {
        _currentDelay5 += dt;
        if (_currentDelay5 < _delay5)
            return;
        _currentDelay5 = 0;
    }


    #region fps统计 v1.3.8
    public float fpsDeltaTime;
    private void UpdateFPS()
    {
        if (!CommonConfig.canShowFPS)
        {
            return;
        }
        // Exponential moving average with weight 0.1 on the new frame. An average of 0.016 s and a
        // 0.026 s frame give 0.017 s; GlobalController.OnGUI turns the result into ms and fps.
        this.fpsDeltaTime += (Time.unscaledDeltaTime - this.fpsDeltaTime) * 0.1f;
    }
    #endregion
}
