using System.Collections.Generic;

/// <summary>
/// Data that is filled from a saved or received dictionary.
/// </summary>
public interface IReloadData
{
    void ReloadData(Dictionary<string, object> data);
}
