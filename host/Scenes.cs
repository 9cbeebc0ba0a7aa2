/*
 * Registers a builder for each scene under its SceneName index, and one for the TrashManObject
 * prefab. Each scene builder creates the named GameObjects and components that scene's controller
 * runs on. The prefab builder returns the object it makes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The build's scenes and prefabs, as the controllers imply them (no scene files exist).
/// </summary>
public static partial class GameHost
{
    static void RegisterScenes()
    {
        SceneManager.RegisterScene((int)SceneName.Start, "Start", () =>
        {
            new GameObject("StartController").AddComponent<StartController>();
        });
        SceneManager.RegisterScene((int)SceneName.Loading, "Loading", () =>
        {
            new GameObject("LoadingController").AddComponent<LoadingController>();
        });
        SceneManager.RegisterScene((int)SceneName.Education, "Education", () =>
        {
            // These two objects are created before the controller object, so they already exist
            // when its components are added.
            new GameObject("TouchObject").AddComponent<TrailRenderer>();
            new GameObject("TouchParticle").AddComponent<ParticleSystem>();
            var root = new GameObject("EducationController");
            root.AddComponent<PretreatEducationController>();
            root.AddComponent<FairyGUI.UIPanel>();
            root.AddComponent<EducationController>();
        });
        SceneManager.RegisterScene((int)SceneName.Transition, "Transition", () =>
        {
            new GameObject("TransitionController").AddComponent<TransitionController>();
        });

        Resources.RegisterPrefab("TrashManObject.prefab", () =>
        {
            // Each call of this builder makes a fresh GameObject with its own TrashMan.
            var go = new GameObject("TrashManObject");
            go.AddComponent<TrashMan>();
            return go;
        });
    }
}
