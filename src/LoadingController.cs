/*
 * Loading-scene component. Start disables multi-touch, targets 60 fps, sets the default font and
 * FairyGUI settings, then binds the loading UI and shows the loading window. On destroy it removes
 * any existing TrashMan.
 */
using FairyGUI;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        SettingManager.SetDefaultFont(null);
        UIConfig.modalLayerColor = new Color(0,0,0,1);
        UIConfig.touchScrollSensitivity = 90;
        UIConfig.touchDragSensitivity = 0;

        InitLoading();
    }

	private void InitLoading()
	{
        Common.PropertyTestLog("Profile LoadingController InitLoading ");
		LoadingUI.LoadingUIBinder.BindAll();
		new LoadingWindow().Show();
        Common.PropertyTestLog("Profile LoadingController ShowWindow LoadingWindow ");
	}

    void OnDestroy()
    {
        destroyTrashMan();
    }

    void destroyTrashMan()
    {
        if (TrashMan.instance == null)
        {
            return;
        }
        GameObject.Destroy(TrashMan.instance.gameObject);
        // Clearing the static reference after Destroy makes the null check above skip any later
        // call.
        TrashMan.instance = null;
    }
}
