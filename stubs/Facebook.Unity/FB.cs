// Stand-in for the Facebook SDK's Graph API calls (never signed in: every request answers with an error result).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public static class FB
    {
        /// <summary>No one is signed in here, so the callback gets an error result at once.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            Debug.Log("FB.API " + method + " " + query + ": not logged in");
            callback?.Invoke(new GraphResult());
        }

        private class GraphResult : IGraphResult
        {
            public string Error { get { return "Not logged in to Facebook"; } }
            public string RawResult { get { return string.Empty; } }
            public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
            public Texture2D Texture { get { return null; } }
        }
    }

    public static class Utilities
    {
        /// <summary>True when the dictionary holds the key with a value of type T.</summary>
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
