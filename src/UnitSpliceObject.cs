/*
 * Reads a key and its default value from config; a missing default becomes an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSpliceObject
{
    public string key;
    public string defaultValue;

    public UnitSpliceObject(Dictionary<string, object> parameters)
    {
        key = DictionaryConvert.stringValue(parameters, "key");
        defaultValue = DictionaryConvert.stringValue(parameters, "default", string.Empty);

    }
}
