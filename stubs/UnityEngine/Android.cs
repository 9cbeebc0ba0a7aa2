// Stand-in for UnityEngine's Android Java bridge: there is no JVM here, calls return default values.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject()
        {
        }

        private static T Default<T>()
        {
            // A returned Java object is another inert bridge object, so chained calls keep returning defaults.
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject();
            return default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Default<T>();
        }

        public void Dispose()
        {
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
