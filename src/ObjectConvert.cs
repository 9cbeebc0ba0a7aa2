using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads loosely typed values (from JSON, user data or messages) as a given type; a value that is
/// missing or cannot be read gives the default.
/// </summary>
public static class ObjectConvert
{
    /// <summary>
    /// A destroyed Unity object counts as null too.
    /// </summary>
    public static bool isNull(this object value)
    {
        return value == null || (value is UnityEngine.Object unityObject && unityObject == null);
    }

    public static bool isNull(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static string toString(this object value, string defaultValue = null)
    {
        return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Numbers are truncated toward zero: 2.9 gives 2, -2.9 gives -2.
    /// </summary>
    public static int toInt(this object value, int defaultValue = 0)
    {
        return (int)toDouble(value, defaultValue);
    }

    public static long toLong(this object value, long defaultValue = 0)
    {
        return value is long whole ? whole : (long)toDouble(value, defaultValue);
    }

    public static float toFloat(this object value, float defaultValue = 0f)
    {
        return (float)toDouble(value, defaultValue);
    }

    public static double toDouble(this object value, double defaultValue = 0)
    {
        if (value == null)
        {
            return defaultValue;
        }
        if (value is string text)
        {
            double parsed;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }
        if (value is IConvertible)
        {
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }

    /// <summary>
    /// A number is true when it is not zero; text is true when it reads "true" or a number not zero.
    /// </summary>
    public static bool toBool(this object value, bool defaultValue = false)
    {
        if (value == null)
        {
            return defaultValue;
        }
        if (value is bool flag)
        {
            return flag;
        }
        if (value is string text)
        {
            bool parsed;
            if (bool.TryParse(text, out parsed))
            {
                return parsed;
            }
        }
        return toDouble(value, defaultValue ? 1 : 0) != 0;
    }

    /// <summary>
    /// The value itself when it is a string-keyed dictionary, a copy with text keys when it is any
    /// other dictionary, otherwise the default.
    /// </summary>
    public static Dictionary<string, object> toDictionary(this object value, Dictionary<string, object> defaultValue = null)
    {
        if (value is Dictionary<string, object> dict)
        {
            return dict;
        }
        if (value is IDictionary other)
        {
            Dictionary<string, object> copy = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in other)
            {
                copy[toString(entry.Key)] = entry.Value;
            }
            return copy;
        }
        return defaultValue;
    }

    public static Vector2 toVector2(this object value, Vector2 defaultValue)
    {
        if (value is Vector2 vector)
        {
            return vector;
        }
        if (value is Vector3 vector3)
        {
            return vector3;
        }
        return defaultValue;
    }

    public static string toMPString(this double value)
    {
        return MPString(value);
    }

    public static string toMPString(this string value)
    {
        return MPString(toDouble(value));
    }

    /// <summary>
    /// Short text for a large amount: below 10000 the whole number ("9999"), above it three
    /// figures and a unit, rounded down ("10K", "99.9K", "1.23M"). The units go K, M, B, T, then
    /// aa, ab, ... az, ba, ...
    /// </summary>
    private static string MPString(double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return "0";
        }
        string sign = value < 0 ? "-" : "";
        value = Math.Abs(value);
        if (value < 10000)
        {
            return sign + Math.Floor(value).ToString("0", CultureInfo.InvariantCulture);
        }
        int unit = -1;
        while (value >= 1000)
        {
            value /= 1000;
            unit++;
        }
        int decimals = value < 10 ? 2 : value < 100 ? 1 : 0;
        double scale = Math.Pow(10, decimals);
        // A tiny nudge keeps 1.23 from flooring to 1.22 through float error.
        value = Math.Floor(value * scale + 1e-9) / scale;
        return sign + value.ToString("0.##", CultureInfo.InvariantCulture) + UnitName(unit);
    }

    private static string UnitName(int unit)
    {
        string[] units = { "K", "M", "B", "T" };
        if (unit < units.Length)
        {
            return units[unit];
        }
        int index = unit - units.Length;
        return string.Concat((char)('a' + index / 26 % 26), (char)('a' + index % 26));
    }

    /// <summary>
    /// Reads a public static property, including one a base class declares (the Instance of a
    /// ConfigHandler&lt;T&gt;, say).
    /// </summary>
    public static T getStaticProperty<T>(Type type, string name)
    {
        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        return (T)property.GetValue(null);
    }

    /// <summary>
    /// Calls the named method of the target, public or not, with no arguments.
    /// </summary>
    public static void invokeMethod(object target, string methodName)
    {
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        method.Invoke(target, null);
    }
}
