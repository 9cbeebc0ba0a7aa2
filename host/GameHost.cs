using System;
using System.IO;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Unity player's setup, shared by the host program and the tests: paths, version, scenes
/// and prefabs, then one frame per Step.
/// </summary>
public static partial class GameHost
{
    public static void Setup(string dataPath)
    {
        Engine.resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.version = "1.0.0";
        RegisterScenes();
        SceneManager.LoadScene(0);
    }

    public static void Step(float deltaTime)
    {
        Engine.Step(deltaTime);
    }

    /// <summary>A touch (begin, end, click) on the object at a path of names from GRoot: at stage point x,y, or at its centre.</summary>
    public static bool Click(string path, float x = float.NaN, float y = float.NaN)
    {
        GObject target = GRoot.inst.FindByPath(path);
        if (target == null)
            return false;
        // The local points of an object anchored at its pivot count from the pivot.
        float anchor = target.pivotAsAnchor ? 1 : 0;
        Vector2 centre = new Vector2(target.width * (0.5f - anchor * target.pivotX), target.height * (0.5f - anchor * target.pivotY));
        Vector2 point = float.IsNaN(x) ? target.LocalToGlobal(centre) : new Vector2(x, y);
        Stage.inst.TouchBegin(point.x, point.y);
        Stage.inst.TouchEnd(point.x, point.y);
        return true;
    }
}
