/*
 * Entry component that loads the Loading scene as soon as it starts.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartController : MonoBehaviour
{
    void Awake()
    {
    }
    void Start()
    {
        SceneManager.LoadScene("Loading");
    }
    void OnDestroy()
    {
    }
}
