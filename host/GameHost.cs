using System;
using System.IO;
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
}
