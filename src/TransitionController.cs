/*
 * Component whose lifecycle methods are all empty, adding no behavior.
 */
using DG.Tweening;
using UnityEngine;

public class TransitionController : MonoBehaviour
{
    private void OnDestroy()
    {
    }

    void Awake()
    {
       
    }

    void Start()
    {
    }
}
