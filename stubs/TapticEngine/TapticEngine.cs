// Stand-in for the Taptic Engine haptics plug-in (no device: each trigger is logged).
using UnityEngine;

public static class TapticEngine
{
    public static void TriggerWarning()
    {
        Debug.Log("TapticEngine.TriggerWarning");
    }

    public static void TriggerError()
    {
        Debug.Log("TapticEngine.TriggerError");
    }
}
