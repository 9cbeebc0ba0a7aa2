using System.Collections.Generic;

/// <summary>
/// Reads from a list by index; an index outside the list gives the default.
/// </summary>
public static class ListConvert
{
    public static T objectValue<T>(this IList<T> list, int index, T defaultValue = default(T))
    {
        if (list == null || index < 0 || index >= list.Count)
        {
            return defaultValue;
        }
        return list[index];
    }

    public static int intValue(this IList<object> list, int index, int defaultValue = 0)
    {
        return ObjectConvert.toInt(objectValue(list, index), defaultValue);
    }
}
