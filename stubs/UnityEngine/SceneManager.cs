// Stand-in for UnityEngine.SceneManagement: scenes registered by the host, switched at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public partial struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        private class Entry
        {
            public string name;
            public Action build;
        }

        private static readonly Dictionary<int, Entry> scenes = new Dictionary<int, Entry>();
        private static Scene active = new Scene { buildIndex = -1 };
        private static int pendingIndex = -1;
        private static AsyncOperation pendingOperation;

        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Registers a build scene; build creates its GameObjects.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new Entry { name = name, build = build };
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(IndexOf(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(IndexOf(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // An unregistered scene throws here; Unity logs an error and loads nothing instead.
            if (!scenes.ContainsKey(sceneBuildIndex))
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not registered");
            pendingIndex = sceneBuildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        private static int IndexOf(string sceneName)
        {
            foreach (var pair in scenes)
            {
                if (pair.Value.name == sceneName)
                    return pair.Key;
            }
            throw new ArgumentException("Scene '" + sceneName + "' is not registered");
        }

        /// <summary>Called by the engine at the end of the frame.</summary>
        internal static void SwitchPending()
        {
            if (pendingIndex < 0)
                return;
            int index = pendingIndex;
            AsyncOperation op = pendingOperation;
            pendingIndex = -1;
            pendingOperation = null;

            Scene old = active;
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                    go.DestroyNow();
            }
            Engine.FlushDestroyed();

            Entry entry = scenes[index];
            active = new Scene { buildIndex = index, name = entry.name };
            entry.build();
            // isDone is set in the same end-of-frame switch that builds the scene, with none of
            // the progress across frames that Unity's async loads report.
            op.isDone = true;

            if (old.buildIndex >= 0)
                sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, active);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
