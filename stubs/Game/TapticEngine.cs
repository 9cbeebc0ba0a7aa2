// Stand-in for the game's haptics call (TapticEngine): it honours the vibration switch (CommonConfig.TapticEngine); with no device, each haptic is logged.
using UnityEngine;

public static class TapticEngine
{
    public static void TriggerWarning()
    {
        Trigger("TriggerWarning");
    }

    public static void TriggerError()
    {
        Trigger("TriggerError");
    }

    static void Trigger(string haptic)
    {
        if (CommonConfig.TapticEngine)
            Debug.Log("TapticEngine." + haptic);
    }
}
