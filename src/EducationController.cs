/*
 * Unity component that sets up and tears down the education scene. Awake reloads scene settings,
 * spawns a TrashMan from a prefab and creates a hidden guide layer. It then registers fixed UI
 * packages plus three whose names embed the lowercased current scene name, builds the root panel
 * from EducationUI and starts EducationNode. Start closes the loading and transition windows
 * through notifications, plays background music and sets multi-touch and a 60 fps target.
 * OnDestroy stops music and coroutines, destroys the TrashMan and removes every package that Awake
 * added.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class EducationController : MonoBehaviour
{
    public const string ResourceName = "EducationAdapterNode";
    private const string PackName = "Education{0}UI";

    /// <summary>
    /// Records each package added in Awake so OnDestroy removes exactly that set; it is cleared
    /// afterwards, so a second teardown removes nothing.
    /// </summary>
    List<string> _addPackageList = new List<string>();

    /// <summary>
    /// Static handle to the built panel, set in Awake and nulled in OnDestroy so other code sees
    /// null once the scene is gone.
    /// </summary>
    public static UIPanel eduPanel = null;

    private void Awake()
    {
        Common.PropertyTestLog("Profile EducationController Awake ");
        SingletonData<SettingManager>.Instance.ReloadCurrentSceneData();

        awakeTrashMan();
        Global.Instance.CreateGuideLayerNode();
        Global.Instance.GuideLayer.visible =false;
        Common.PropertyTestLog("Profile EducationController ReloadLevel ");

        
        _addPackageList.Add("EducationUI");
        _addPackageList.Add("EducationBgUI");

        string currentSceneName = SingletonData<SettingManager>.Instance.currentSceneName.ToLower();
        // For example, a scene name of "Event1" is lowercased to "event1" and gives
        // "Humanevent1AniUI".
        string humanPackageName = string.Format("Human{0}AniUI", currentSceneName);
        _addPackageList.Add(humanPackageName);

        string eventPackageName = string.Format("EducationBg{0}UI", currentSceneName);
        _addPackageList.Add(eventPackageName);


        string disasterPackageName = string.Format("Disaster{0}AniUI", currentSceneName);
        _addPackageList.Add(disasterPackageName);
        _addPackageList.Add("NewAniUI");

        foreach (var item in _addPackageList)
        {
            CacheManager.AddPackage(item, null);
        }
        Common.PropertyTestLog("Profile EducationController AddPackage ");

        Resources.UnloadUnusedAssets();
        Common.PropertyTestLog("Profile EducationController UnloadUnusedAssets ");

        UIPanel panel = GetComponent<UIPanel>();
        panel.packageName = "EducationUI"; 
        panel.componentName = ResourceName;
        panel.CreateUI();
        // Assigned before EducationNode start runs, so the static handle is already set during
        // that call.
        eduPanel = panel;
        EducationUI.EducationNode.Instance.start();
        Common.PropertyTestLog("Profile EducationController CreateUI ");

        Global.Instance.sceneType = GlobalSceneType.SceneTypeEdu;
    }

    private void OnDestroy()
    {
        eduPanel = null;
        GameSoundManager.stopMusic();
        this.StopAllCoroutines();
        destroyTrashMan();
        foreach (var item in _addPackageList)
        {
            CacheManager.RemovePackage(item);
        }
        _addPackageList.Clear();
    }
    void awakeTrashMan()
    {
        GameObject item = GameObject.Instantiate(SingletonData<FileUtils>.Instance.LoadFromFile<Transform>("TrashManObject.prefab")).gameObject;
        TrashMan trashMan = item.GetComponent<TrashMan>();
        Debug.Log("trashMan "+ trashMan);
    }

    void destroyTrashMan()
    {
        if (TrashMan.instance == null)
        {
            return;
        }
        GameObject.Destroy(TrashMan.instance.gameObject);
        TrashMan.instance = null;
    }
    void Start()
    {
        Common.PropertyTestLog("Profile EducationController Start ");
        GameLib.NotificationCenter.NotificationCenter.Default.Post("LoadingCloseWindowNotification", null, null, false);
        GameLib.NotificationCenter.NotificationCenter.Default.Post("TransitionCloseWindowNotification", null, null, false);

        Common.PropertyTestLog("Profile EducationController Post Notification ");
        GameSoundManager.playMusic("EducationBGM", 1f, 0);
        
        Common.PropertyTestLog("Profile EducationController playMusic ");

        

        Common.PropertyTestLog("Profile EducationController ReloadBuilding ");

        Input.multiTouchEnabled = true;

        Application.targetFrameRate = 60;
    }
}
