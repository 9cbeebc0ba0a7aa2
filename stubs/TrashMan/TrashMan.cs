// Stand-in for the TrashMan object-pool plug-in's manager component (the game only keeps and destroys its instance).
using UnityEngine;

public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;

    private void Awake()
    {
        instance = this;
    }
}
