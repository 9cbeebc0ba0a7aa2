using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. There is no audio device here: what would be heard
/// is written to the log. Music pauses while an ad plays; muted music or effects are not played.
/// </summary>
public static class GameSoundManager
{
    public static bool musicMuted;
    public static bool sfxMuted;

    private static string _music;
    private static bool _adPlaying;

    /// <summary>
    /// Reads both switches from the user's settings.
    /// </summary>
    public static void startConfigAll()
    {
        SoundManager.configMusic();
        SoundManager.configSFX();
    }

    public static AudioClip loadButtonSFX()
    {
        return new AudioClip { name = "ButtonSFX" };
    }

    /// <summary>
    /// Loops the music from its start; fadeIn is the seconds it takes to reach the volume.
    /// </summary>
    public static void playMusic(string name, float volume, float fadeIn)
    {
        _music = name;
        if (!musicMuted && !_adPlaying)
        {
            Debug.Log("sound: music " + name + " volume " + volume + " fade " + fadeIn);
        }
    }

    public static void stopMusic()
    {
        if (_music != null)
        {
            Debug.Log("sound: music " + _music + " stopped");
            _music = null;
        }
    }

    public static void playSFX(string name, float volume = 1f)
    {
        if (!sfxMuted)
        {
            Debug.Log("sound: effect " + name + " volume " + volume);
        }
    }

    /// <summary>
    /// An ad plays its own sound, so the music pauses until stopAds.
    /// </summary>
    public static void playAds()
    {
        _adPlaying = true;
        if (_music != null && !musicMuted)
        {
            Debug.Log("sound: music " + _music + " paused for an ad");
        }
    }

    public static void stopAds()
    {
        _adPlaying = false;
        if (_music != null && !musicMuted)
        {
            Debug.Log("sound: music " + _music + " resumed");
        }
    }
}
