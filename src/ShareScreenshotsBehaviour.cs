/*
 * One-shot component that renders a FairyGUI object into its painting texture, copies that into a
 * new Texture2D and hands it to a callback. It then destroys itself. ShareScreenshotsTextHelper
 * adds a new instance for each request.
 */
using System;
using System.Collections;
using UnityEngine;
using FairyGUI;

public class ShareScreenshotsBehaviour : MonoBehaviour
{
	GObject _Object;
	Action<Texture2D> _callback;

	public void screenshots(GObject dObject, Action<Texture2D> callback)
	{
		_Object = dObject;
		_callback = callback;
		// Started by name, so that the StopCoroutine("startScreenshots") call at the end refers to
		// it.
		StartCoroutine("startScreenshots");
	}

	IEnumerator startScreenshots()
	{
		if (_Object != null && _Object.displayObject != null && !_Object.isDisposed)
		{
            DisplayObject dObject = _Object.displayObject;
			dObject.EnterPaintingMode(1025, null);

			// Waits one frame so the painting texture has been rendered before its pixels are
			// read.
			yield return null;

			var rt = dObject.paintingGraphics.texture.nativeTexture as RenderTexture;
			int width = rt.width;
			int height = rt.height;
			Texture2D snapshot = new Texture2D(width, height, TextureFormat.RGBA32, false);
			RenderTexture previous = RenderTexture.active;
			// ReadPixels copies from the active RenderTexture, so the target is made active and
			// the previous one is restored afterwards.
			RenderTexture.active = rt;
			snapshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			snapshot.Apply();
			snapshot.ReadPixels(new Rect(0, 0, dObject.width, dObject.height), 0, 0);
			RenderTexture.active = previous;

			// The callback receives the snapshot; when there is none, the texture is destroyed
			// instead.
			if (_callback != null)
			{
				_callback(snapshot);
			}
			else
			{
                UnityEngine.Object.Destroy(snapshot);
                snapshot = null;
			}
            dObject.LeavePaintingMode(1025);
		}
        StopCoroutine("startScreenshots");
        // The component removes itself whether or not the capture ran.
        UnityEngine.Object.Destroy(this);
	}

    void OnDestroy()
    {
        Debug.Log("ShareScreenshotsBehaviour 释放了");
    }
}
