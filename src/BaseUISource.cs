/*
 * Registers a fixed list of FairyGUI packages with CacheManager and calls one callback when all
 * are registered. In synced mode, Load adds each package with no per-package callback and reports
 * completion at once. Otherwise, it counts the per-package callbacks and completes when the count
 * reaches the package total. RemovePackage releases the same list.
 */
using System;
using UnityEngine;
using FairyGUI;

class BaseUISource : IUISource
{
    private bool _loaded;
    private bool _synced;
    private string[] _packages;
    private UILoadCallback _callback;
    private int _packageLoadedCount;

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public BaseUISource(bool synced, params string[] packages)
    {
        _synced = synced;
        _packages = packages;
    }

    public void Load(UILoadCallback callback)
    {
        _loaded = false;
        _callback = callback;
        // Reset so that a repeated Load counts from zero again instead of completing early.
        _packageLoadedCount = 0;
        if (_synced)
        {
            for (int i = 0; i < _packages.Length; i++)
            {
                CacheManager.AddPackage(_packages[i], null);
            }
            _loaded = true;
            _callback();
            return;
        }
        for (int i = 0; i < _packages.Length; i++)
        {
            CacheManager.AddPackage(_packages[i], PackageLoadCallback);
        }
    }

    private void PackageLoadCallback(UnityEngine.Object asset)
    {
        _packageLoadedCount++;
        // The count is compared with the array length, so two packages need two callbacks before
        // _loaded turns true.
        if (_packageLoadedCount >= _packages.Length)
        {
            _loaded = true;
            _callback();
        }
    }

    public void RemovePackage()
    {
        for (int i = 0; i < _packages.Length; i++)
        {
            CacheManager.RemovePackage(_packages[i]);
        }
    }
}
