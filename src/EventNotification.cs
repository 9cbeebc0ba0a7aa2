/*
 * Holds two string constants, UnlockOver and RefreshOver, each equal to its own name.
 */
using FairyGUI;
using UnityEngine;


public class EventNotification
{
    public const string UnlockOver = "UnlockOver";
    public const string RefreshOver = "RefreshOver";
    public EventNotification()
    {
    }
}
