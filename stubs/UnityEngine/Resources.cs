// Stand-in for UnityEngine's Resources and TextAsset: files read from Engine.resourcesPath, prefabs made by host-registered builders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            this.bytes = bytes;
        }
    }

    public static partial class Resources
    {
        private static readonly string[] extensions = { "", ".bytes", ".json", ".txt", ".xml" };
        private static readonly Dictionary<string, Func<GameObject>> prefabMakers = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Registers how the prefab at path is built (its GameObject and components).</summary>
        public static void RegisterPrefab(string path, Func<GameObject> make)
        {
            prefabMakers[Path.ChangeExtension(path, null)] = make;
            prefabs.Remove(Path.ChangeExtension(path, null));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Asking for Object here finds only text files, never a registered prefab, unlike
            // Unity, which returns whatever asset is at the path.
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                foreach (var ext in extensions)
                {
                    string file = Path.Combine(Engine.resourcesPath, path + ext);
                    if (File.Exists(file))
                        return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                }
                return null;
            }
            GameObject prefab = Prefab(Path.ChangeExtension(path, null));
            if (prefab == null || systemTypeInstance == typeof(GameObject))
                return prefab;
            return prefab.GetComponent(systemTypeInstance);
        }

        private static GameObject Prefab(string key)
        {
            if (prefabs.TryGetValue(key, out GameObject prefab))
                return prefab;
            if (!prefabMakers.TryGetValue(key, out Func<GameObject> make))
                return null;
            GameObject.prefabBuilding++;
            try
            {
                prefab = make();
            }
            finally
            {
                GameObject.prefabBuilding--;
            }
            prefabs[key] = prefab;
            return prefab;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // In this stub the operation is done at once and nothing is freed; in Unity the unload
            // runs over later frames.
            return new AsyncOperation { isDone = true };
        }
    }
}
