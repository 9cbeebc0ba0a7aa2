/*
 * Thin wrapper that forwards each operation unchanged to a private List<T>. ToArray gives a copy
 * to iterate while the list changes, and list hands out the inner list itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list whose ToArray is a snapshot, so callers can walk it while the list itself changes.
/// </summary>
public class ExtendList<T> : IEnumerable<T>
{
    private readonly List<T> _list = new List<T>();

    /// <summary>
    /// Returns the inner list, not a copy, so changes made through it show up here.
    /// </summary>
    public List<T> list
    {
        get { return _list; }
    }

    /// <summary>
    /// Copies every item on each read. A loop over the copy is unaffected by later Add, RemoveAt,
    /// RemoveAll or Clear.
    /// </summary>
    public T[] ToArray
    {
        get { return _list.ToArray(); }
    }

    public int Count
    {
        get { return _list.Count; }
    }

    public T this[int index]
    {
        get { return _list[index]; }
    }

    public void Add(T item)
    {
        _list.Add(item);
    }

    public void AddRange(IEnumerable<T> items)
    {
        _list.AddRange(items);
    }

    public void RemoveAt(int index)
    {
        _list.RemoveAt(index);
    }

    public int RemoveAll(Predicate<T> match)
    {
        return _list.RemoveAll(match);
    }

    public void Clear()
    {
        _list.Clear();
    }

    public bool Contains(T item)
    {
        return _list.Contains(item);
    }

    public int IndexOf(T item)
    {
        return _list.IndexOf(item);
    }

    public int FindIndex(Predicate<T> match)
    {
        return _list.FindIndex(match);
    }

    public void Sort(Comparison<T> comparison)
    {
        _list.Sort(comparison);
    }

    /// <summary>
    /// Enumerates the live list. Changing the list during a foreach makes the enumerator throw
    /// InvalidOperationException, which iterating ToArray avoids.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        return _list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
