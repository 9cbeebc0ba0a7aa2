/*
 * Entry point for screenshots. It adds a new ShareScreenshotsBehaviour to the Global instance's
 * GameObject and starts the capture there. When that GameObject is null, nothing runs and the
 * callback is never called.
 */
using System;
using FairyGUI;
using UnityEngine;

public class ShareScreenshotsTextHelper
{
    public static void Screenshots(GObject dObject, Action<Texture2D> callback)
    {
        ShareScreenshotsBehaviour behaviour = GetOrCreateItem();
        if (behaviour == null) return;
        behaviour.screenshots(dObject, callback);
    }

    private static ShareScreenshotsBehaviour GetOrCreateItem()
    {
        GameObject obj = Global.Instance.gameObject;
        if (obj == null) return null;
        // A new component is added on each call, so overlapping captures keep separate object and
        // callback fields.
        return obj.AddComponent<ShareScreenshotsBehaviour>();
    }
}
