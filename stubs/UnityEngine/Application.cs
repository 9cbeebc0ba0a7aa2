// Stand-in for UnityEngine's Application, Screen, Input and SystemInfo (values set by the host, no device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static partial class Application
    {
        public static string persistentDataPath { get; set; }
        public static string dataPath { get; } = AppContext.BaseDirectory;
        public static string version { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed at English in this stub, whereas Unity reports the language the device is set to.
        /// </summary>
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

        /// <summary>Set by Quit; the engine sends OnApplicationQuit at the end of the frame.</summary>
        public static bool isQuitting { get; private set; }

        public static void Quit()
        {
            isQuitting = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL here; Unity opens it with the device's browser or handler.
            Console.WriteLine("[Application.OpenURL] " + url);
        }
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static partial class Input
    {
        private static readonly HashSet<KeyCode> fed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>The host feeds a key; GetKeyDown is true for the next frame only.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            fed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(fed);
            fed.Clear();
        }
    }

    public static partial class SystemInfo
    {
        /// <summary>
        /// A fixed name in this stub, whereas Unity reports the device's actual model.
        /// </summary>
        public static string deviceModel { get; } = "Headless";
    }
}
