using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Typed reads from a loosely typed dictionary (parsed JSON, user data). A missing dictionary,
/// a missing key or a value of the wrong kind gives the default.
/// </summary>
public static class DictionaryConvert
{
    public static V objectValue<K, V>(this IDictionary<K, V> dict, K key, V defaultValue = default(V))
    {
        V value;
        if (dict != null && dict.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static int intValue<K, V>(this IDictionary<K, V> dict, K key, int defaultValue = 0)
    {
        return ObjectConvert.toInt(objectValue(dict, key), defaultValue);
    }

    public static long longValue<K, V>(this IDictionary<K, V> dict, K key, long defaultValue = 0)
    {
        return ObjectConvert.toLong(objectValue(dict, key), defaultValue);
    }

    public static float floatValue<K, V>(this IDictionary<K, V> dict, K key, float defaultValue = 0f)
    {
        return ObjectConvert.toFloat(objectValue(dict, key), defaultValue);
    }

    public static double doubleValue<K, V>(this IDictionary<K, V> dict, K key, double defaultValue = 0)
    {
        return ObjectConvert.toDouble(objectValue(dict, key), defaultValue);
    }

    public static bool boolValue<K, V>(this IDictionary<K, V> dict, K key, bool defaultValue = false)
    {
        return ObjectConvert.toBool(objectValue(dict, key), defaultValue);
    }

    public static string stringValue<K, V>(this IDictionary<K, V> dict, K key, string defaultValue = null)
    {
        return ObjectConvert.toString(objectValue(dict, key), defaultValue);
    }

    public static Dictionary<string, object> dictionaryValue<K, V>(this IDictionary<K, V> dict, K key, Dictionary<string, object> defaultValue = null)
    {
        return ObjectConvert.toDictionary(objectValue(dict, key), defaultValue);
    }

    /// <summary>
    /// The stored list itself when it is a List&lt;object&gt;, so changes to it stay in the
    /// dictionary; any other sequence is copied.
    /// </summary>
    public static List<object> listValue<K, V>(this IDictionary<K, V> dict, K key, List<object> defaultValue = null)
    {
        object value = objectValue(dict, key);
        if (value is List<object> list)
        {
            return list;
        }
        if (value is IEnumerable items && !(value is string) && !(value is IDictionary))
        {
            List<object> copy = new List<object>();
            foreach (object item in items)
            {
                copy.Add(item);
            }
            return copy;
        }
        return defaultValue;
    }

    public static bool isEmpty<K, V>(this IDictionary<K, V> dict)
    {
        return dict == null || dict.Count == 0;
    }

    /// <summary>
    /// Copies every entry of other into dict, replacing entries with the same key.
    /// </summary>
    public static void addEntriesFromDictionary(this Dictionary<string, object> dict, Dictionary<string, object> other)
    {
        if (other == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> pair in other)
        {
            dict[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// The values in the order they were added.
    /// </summary>
    public static V[] getValues<K, V>(this IDictionary<K, V> dict)
    {
        return new List<V>(dict.Values).ToArray();
    }

    public static List<V> getValuesList<K, V>(this IDictionary<K, V> dict)
    {
        return new List<V>(dict.Values);
    }
}
