/*
 * Sets up the game's global runtime settings and switches game data between scenes. Awake and
 * Start each do their work only once, because later calls return early. Awake configures tweening
 * and logging for production or development, binds the UI classes and restores the last scene
 * name. Start connects the websocket manager's user id, error and connection-failure events to
 * alert windows. ReloadSceneData chooses a data key prefix from a scene name, clears that scene's
 * data if asked, reloads config and data, and counts the reloads for firstLogin. SkillConfigObject
 * turns three parameter lists into int arrays, each with a non-empty flag.
 */
using System.Collections.Generic;


using UnityEngine;

using DG.Tweening;

using CommonUI;

using FairyGUI;

using GameHTTP;

using UnityEngine.SceneManagement;
using Item = Google.Protobuf.Collections.RepeatedField<string>;

public sealed class SettingManager : SingletonData<SettingManager>
{
    private bool hasAwoke = false;

    private bool hasStarted = false;

    private bool hasCommonPackageLoaded = false;

    public string currentSceneName;

    /// <summary>
    /// Counts ReloadSceneData calls since Awake or CleanCacheData; firstLogin is true only while
    /// this is exactly 1.
    /// </summary>
    private int _reloadSceneCount;

    public bool firstLogin
    {
        get { return _reloadSceneCount == 1; }
    }

    protected override void OnInit()
    {
        Common.PropertyTestLog ("OnInit ");
         
        CommonConfig.InitServerUrl ();
    }

    public void Awake()
    {
        if ( hasAwoke )
        {
            return;
        }

        Common.PropertyTestLog(string.Format("Application.version {0}", Application.version));

        // Production turns on DOTween safe mode, logs only tween errors and Unity warnings or
        // worse, and silences BestHTTP. It also makes FairyGUI tweens catch callback exceptions.
        // Development does the opposite with verbose logging. Both reserve capacity for 6000
        // tweeners and 400 sequences.
        if ( CommonConfig.IsProduction() )
        {
            DOTween.Init ( true, true, LogBehaviour.ErrorsOnly).SetCapacity ( 6000, 400 );
            Debug.unityLogger.logEnabled = true;
            Debug.unityLogger.filterLogType = LogType.Warning;
            BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.None;
            GTween.catchCallbackExceptions = true;
        }
        else
        {
            DOTween.Init ( true, false, LogBehaviour.Verbose ).SetCapacity ( 6000, 400 );
            Debug.unityLogger.logEnabled = true;
            BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.All;
            GTween.catchCallbackExceptions = false;
        }
        Common.PropertyTestLog ("Profile DOTween inited ");

        CustomLoaderBinder.BindAll();
        CommonUI.CommonUIBinder.BindAll();
        ButtonUI.ButtonUIBinder.BindAll();
        LoadingUI.LoadingUIBinder.BindAll();
        EducationUI.EducationUIBinder.BindAll();
        TransitionUI.TransitionUIBinder.BindAll();
        NetworkLoadingUI.NetworkLoadingUIBinder.BindAll();
        GuideUI.GuideUIBinder.BindAll();

        TestUI.TestUIBinder.BindAll();
        SettingUI.SettingUIBinder.BindAll();
        EducationBgUI.EducationBgUIBinder.BindAll();
        RateUI.RateUIBinder.BindAll();
        LevelUpUI.LevelUpUIBinder.BindAll();
        ComingSoonUI.ComingSoonUIBinder.BindAll();
        RebirthUI.RebirthUIBinder.BindAll();
        OfflineRewardUI.OfflineRewardUIBinder.BindAll();
        AdFreeUpgradePropUI.AdFreeUpgradePropUIBinder.BindAll();
        EventAlibabaUI.EventAlibabaUIBinder.BindAll();
        AdAutoUI.AdAutoUIBinder.BindAll();
        AdUnlockHouseUI.AdUnlockHouseUIBinder.BindAll();
        ShopProductUI.ShopProductUIBinder.BindAll();
        AdDisasterUI.AdDisasterUIBinder.BindAll();
        EventRebirthUI.EventRebirthUIBinder.BindAll();
        hasAwoke = true;

        Common.PropertyTestLog ("Profile FairyGUI Binder ");

        _reloadSceneCount = 0;
        // A null result means no scene name has been stored yet. It defaults to "main" and is
        // written back (value first, then key) so later launches find it.
        currentSceneName = Common.StringFromUserDefaults("currentSceneName");
        if (currentSceneName == null)
        {
            currentSceneName = "main";
            Common.SetStringToUserDefaults(currentSceneName, "currentSceneName");
        }
    }

    public void Start()
    {
        if ( hasStarted )
        {
            return;
        }
        Global globalInstance = Global.Instance;
        Debug.LogFormat ("Global instance {0}", globalInstance);
        Common.PropertyTestLog ("Profile GlobalController inited ");

        GameSoundManager.startConfigAll ();
        Common.PropertyTestLog ("Profile GameSoundManager inited ");

        UIConfig.buttonSound = new NAudioClip ( GameSoundManager.loadButtonSFX() );
        Common.PropertyTestLog ("Profile UIConfig inited ");

        CommonConfig.TapticEngine = Common.GetTapticEngineSwitch();

        WebSocketManager instance = SingletonData<WebSocketManager>.Instance;
        // The manager calls this each time it needs the user id, so the id comes from the current
        // user base data rather than a value captured here.
        instance.GetUserIdEvent += () => {
            return DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        };
        instance.ResponseErrorEvent += (string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action) => {
            WebSocketResponseError ( title, errorCode, popupType, useFloatConfirm, action );
        };
        instance.ConnectFailEvent += () => {
            WebSocketHandleError ( Common.LocalizedStringForKey ( "Plase try later and reload", true ) );
        };

        hasStarted = true;
    }

    private void WebSocketResponseError(string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action)
    {
        // The message key is built from the numeric code; for example, code 5 looks up
        // "ServerErrorKey5". The Reload case replaces this text with the retry message.
        string content = Common.LocalizedStringForKey ( string.Format( "ServerErrorKey{0}", (int)errorCode ), true);
        AlertWindowOkEvent okEvent = null;
        bool checkPopup = true;
        // Any popup type other than these three leaves okEvent null, so nothing is shown.
        switch ( popupType ) {
            case ErrorPopupType.Confirm:
                okEvent = (() => {
                });
                break;
            case ErrorPopupType.Restart:
                okEvent = (() => {
                    action.Invoke ( errorCode );
                });
                checkPopup = false;
                break;
            case ErrorPopupType.Reload:
                okEvent = (() => {
                });
                checkPopup = false;
                content = Common.LocalizedStringForKey ("Plase try later and reload", true);
                break;
        }
        if ( okEvent != null )
        {
            // Positive codes show a window with no OK callback, or no window at all when
            // useFloatConfirm is set, so the Restart action runs only for zero or negative codes.
            // Those codes also apply the chosen CheckPopup value.
            if ((int)errorCode > 0)
            {
                if (!useFloatConfirm)
                {
                    SimpleAlertWindow newWindow = new SimpleAlertWindow(title, content, null);
                    SingletonData<PopupManager>.Instance.ShowWindow(newWindow);
                }
            }
            else
            {
                SimpleAlertWindow newWindow = new SimpleAlertWindow(title, content, okEvent);
                newWindow.CheckPopup = checkPopup;
                SingletonData<PopupManager>.Instance.ShowWindow(newWindow);
            }
        }
    }

    private void WebSocketHandleError(string content)
    {
        // The socket manager is cleaned before the alert appears. The alert has an empty title and
        // a no-op OK callback, and its button text is set to the localized "OkTitle" after
        // showing.
        SingletonData<WebSocketManager>.Instance.Clean();
        SimpleAlertWindow newWindow = new SimpleAlertWindow(string.Empty, content, (() => {
        }));
        newWindow.CheckPopup = false;
        SingletonData<PopupManager>.Instance.ShowWindow(newWindow);
        newWindow.ConfirmButton.title = Common.LocalizedStringForKey("OkTitle", true);
    }

    public void AddCommonPackage()
    {
        // The flag makes repeated calls add the four shared packages only once.
        // RemoveCommonPackage removes them only if they were added, then clears the flag so they
        // can be added again.
        if (hasCommonPackageLoaded)
        {
            return;
        }
        CacheManager.AddPackage("CommonUI", null);
        CacheManager.AddPackage("ButtonUI", null);
        CacheManager.AddPackage("GuideUI", null);
        CacheManager.AddPackage("NetworkLoadingUI", null);
        hasCommonPackageLoaded = true;
    }

    public void RemoveCommonPackage()
    {
        if (!hasCommonPackageLoaded)
        {
            return;
        }

        CacheManager.RemovePackage("CommonUI");
        CacheManager.RemovePackage("ButtonUI");
        CacheManager.RemovePackage("GuideUI");
        CacheManager.RemovePackage("NetworkLoadingUI");

        hasCommonPackageLoaded = false;
    }

    /// <summary>
    /// A null language falls back to the current language. If that is also null or "en", the DIN
    /// font is used; any other code, such as "fr", gets the other font.
    /// </summary>
    public static void SetDefaultFont(string lang = null)
    {
        if (lang == null)
        {
            lang = Common.GetCurrentLanguage();
        }

        if (lang == null || lang == "en")
        {
            UIConfig.defaultFont = "res/Fonts/LinotypeDINNextLTProBoldCondensed";
        }
        else
        {
            UIConfig.defaultFont = "res/Fonts/Alibaba-PuHuiTi-Bold";
        }
    }
    
    private string _sceneName;

    public void ReloadCurrentSceneData()
    {
        ReloadSceneData(currentSceneName);
    }

    public void ReloadSceneData(string sceneName)
    {
        _sceneName = sceneName;
        // The "main" scene, or null, gets no prefix; any other scene uses its own name, so
        // "event1" gives the prefix "event1". The prefix is set before the clear and reload steps
        // so they act on this scene's keys.
        DataHandlerUtils.ExtraPrefix = (_sceneName == null || _sceneName == "main") ? string.Empty : _sceneName;

        EventData eventData = DataHandler<EventDataHandler>.Instance.getEventData(sceneName);
        // When the event asks for a clear, the prefixed data is cleared and the resource under
        // goldKey is reset. The clear flag is then set to false so the next reload keeps the data.
        if (eventData != null && eventData.needClearData)
        {
            ConfigHandler<ModuleManager>.Instance.ClearGameDataByPrefix();

            DataHandler<ResourceDataHandler>.Instance.resetResource(eventData.goldKey);
            DataHandler<EventDataHandler>.Instance.updateEventClearData(eventData, false);
        }
        
        // Config reloads before data, and unprefixed data reloads before the scene's prefixed
        // data.
        ConfigHandler<ModuleManager>.Instance.ReloadGameConfigByPrefix();
        ConfigHandler<ModuleManager>.Instance.ReloadGameData();
        ConfigHandler<ModuleManager>.Instance.ReloadGameDataByPrefix();
        
        _reloadSceneCount++;
    }

    /// <summary>
    /// Changes the scene name only in memory; the stored "currentSceneName" value is left
    /// unchanged.
    /// </summary>
    public void CleanCacheData()
    {
        _reloadSceneCount = 0;
        currentSceneName = "main";
    }

}

/// <summary>
/// Each flag is true only when its array is non-null and non-empty.
/// </summary>
public class SkillConfigObject
{
    public int[] canInterrupt;

    public int[] canPause;

    public int[] canPreventBy;
    public bool canInterruptExist;
    public bool canPauseExist;
    public bool canPreventByExist;

    public SkillConfigObject(Dictionary<string, object> parameters)
    {
        canInterrupt = getList(DictionaryConvert.listValue<string, object>(parameters, "canInterrupt"));
        canPause = getList(DictionaryConvert.listValue<string, object>(parameters, "canPause"));
        canPreventBy = getList(DictionaryConvert.listValue<string, object>(parameters, "canPreventBy"));
        canInterruptExist = canInterrupt != null && canInterrupt.Length > 0;
        canPauseExist = canPause != null && canPause.Length > 0;
        canPreventByExist = canPreventBy != null && canPreventBy.Length > 0;
    }

    /// <summary>
    /// Returns null for a missing or empty list. Each element is cast to string, so a non-string
    /// element throws InvalidCastException. Each id is the string's hash code, not a parsed number.
    /// </summary>
    private int[] getList(List<object> os)
    {
        if (os == null || os.Count == 0)
        {
            return null;
        }

        List<int> ids = new List<int>();
        foreach (string o in os)
        {
            ids.Add(o.GetHashCode());
        }
        return ids.ToArray();
    }
}
