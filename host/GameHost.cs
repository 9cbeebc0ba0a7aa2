using System;
using System.Collections.Generic;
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
    /// <summary>Frames a drag or swipe takes: one touch move a frame.</summary>
    const int GestureFrames = 10;

    /// <summary>Touches still to come, one a frame (a drag or swipe in progress).</summary>
    static readonly Queue<Action> touches = new Queue<Action>();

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
        if (touches.Count > 0)
            touches.Dequeue()();
        Engine.Step(deltaTime);
    }

    /// <summary>A touch (begin, end, click) on the object at a path of names from GRoot: at stage point x,y, or at its centre.</summary>
    public static bool Click(string path, float x = float.NaN, float y = float.NaN)
    {
        GObject target = GRoot.inst.FindByPath(path);
        if (target == null)
            return false;
        Vector2 point = float.IsNaN(x) ? Centre(target) : new Vector2(x, y);
        Stage.inst.TouchBegin(point.x, point.y);
        Stage.inst.TouchEnd(point.x, point.y);
        return true;
    }

    /// <summary>A touch that begins at the centre of the object at a path and moves by dx,dy over the next frames.</summary>
    public static bool Drag(string path, float dx, float dy)
    {
        GObject target = GRoot.inst.FindByPath(path);
        if (target == null)
            return false;
        Vector2 from = Centre(target);
        Swipe(from, from + new Vector2(dx, dy));
        return true;
    }

    /// <summary>A touch that begins at stage point from and moves to to, one touch move a frame, then ends.</summary>
    public static void Swipe(Vector2 from, Vector2 to)
    {
        touches.Enqueue(() => Stage.inst.TouchBegin(from.x, from.y));
        for (int i = 1; i <= GestureFrames; i++)
        {
            Vector2 point = from + (to - from) * ((float)i / GestureFrames);
            touches.Enqueue(() => Stage.inst.TouchMove(point.x, point.y));
        }
        touches.Enqueue(() => Stage.inst.TouchEnd(to.x, to.y));
    }

    static Vector2 Centre(GObject target)
    {
        // The local points of an object anchored at its pivot count from the pivot.
        float anchor = target.pivotAsAnchor ? 1 : 0;
        return target.LocalToGlobal(new Vector2(target.width * (0.5f - anchor * target.pivotX), target.height * (0.5f - anchor * target.pivotY)));
    }
}
