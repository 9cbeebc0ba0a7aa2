using System.Collections.Generic;
using Google.Protobuf.Collections;

/// <summary>
/// Copies protobuf repeated fields into plain lists.
/// </summary>
public static class RepeatedFieldConvert
{
    /// <summary>
    /// Appends the field's items to list, or to a new list when list is null, and returns it.
    /// </summary>
    public static List<T> toList<T>(RepeatedField<T> field, List<T> list)
    {
        if (list == null)
        {
            list = new List<T>();
        }
        list.AddRange(field);
        return list;
    }
}
