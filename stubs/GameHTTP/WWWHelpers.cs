// Stand-in for the maker's download helpers (GameHTTP): no network here, so each download ends in its callback with null on a later frame.
using System;
using UnityEngine;

namespace GameHTTP
{
    public class WWWLoadTextureHelper
    {
        public static void LoadTexture(string url, Action<object> callback)
        {
            Debug.Log("WWWLoadTextureHelper " + url + ": no network");
            NextFrame.Call(() => callback(null));
        }
    }

    public class WWWGetJsonTextHelper
    {
        public static void LoadJsonText(string url, Action<object> callback)
        {
            Debug.Log("WWWGetJsonTextHelper " + url + ": no network");
            NextFrame.Call(() => callback(null));
        }
    }
}
