// Stand-in for the Unity player loop: frame stepping, Time and coroutines (driven by Engine.Step, not the wall clock).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static bool quitSent;

        /// <summary>Raised once per frame after all Update calls and before LateUpdate.</summary>
        public static event Action onFrame;

        /// <summary>Folder that Resources.Load reads.</summary>
        public static string resourcesPath;

        /// <summary>Advances one frame by deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Input.BeginFrame();

            var list = behaviours.ToArray();
            foreach (var mb in list)
            {
                if (Runnable(mb) && !mb.started)
                {
                    mb.started = true;
                    mb.Message("Start");
                }
            }
            foreach (var mb in list)
            {
                if (Runnable(mb) && mb.started)
                    mb.Message("Update");
            }
            RunCoroutines();
            onFrame?.Invoke();
            foreach (var mb in list)
            {
                if (Runnable(mb) && mb.started)
                    mb.Message("LateUpdate");
            }
            GUI.drawnTexts.Clear();
            foreach (var mb in list)
            {
                if (Runnable(mb) && mb.started)
                    mb.Message("OnGUI");
            }

            FlushDestroyed();
            SceneManagement.SceneManager.SwitchPending();

            if (Application.isQuitting && !quitSent)
            {
                quitSent = true;
                SendMessageToAll("OnApplicationQuit");
                PlayerPrefs.SaveIfLoaded();
                foreach (var go in GameObject.all.ToArray())
                    go.DestroyNow();
            }
        }

        /// <summary>Sends a message (e.g. OnApplicationPause with true) to every live behaviour.</summary>
        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken)
                    mb.Message(method, args);
            }
        }

        private static bool Runnable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var pending = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in pending)
                    obj.DestroyNow();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))
                    c.done = true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.lastFrame == Time.frameCount)
                    continue;
                if (c.owner.destroyed)
                {
                    c.done = true;
                    continue;
                }
                if (!c.owner.gameObject.activeInHierarchy || !Ready(c))
                    continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                        c.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = current;
                if (current is WaitForSeconds w)
                    c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public static partial class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public partial class YieldInstruction
    {
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }
}
