/// <summary>
/// The player's music and sound-effect switches, kept in user defaults (both on until switched
/// off), and applying them to the sound device.
/// </summary>
public static class SoundManager
{
    private const string MusicSwitchKey = "MusicSwitch";
    private const string SFXSwitchKey = "SFXSwitch";

    public static bool getMusicSwitchSetting()
    {
        return !Common.ContainsUserDefaults(MusicSwitchKey) || Common.BoolFromUserDefaults(MusicSwitchKey);
    }

    public static void setMusicSwitchSetting(bool on)
    {
        Common.SetBoolToUserDefaults(on, MusicSwitchKey);
    }

    public static bool getSFXSwitchSetting()
    {
        return !Common.ContainsUserDefaults(SFXSwitchKey) || Common.BoolFromUserDefaults(SFXSwitchKey);
    }

    public static void setSFXSwitchSetting(bool on)
    {
        Common.SetBoolToUserDefaults(on, SFXSwitchKey);
    }

    /// <summary>
    /// With music switched off, the music playing stops.
    /// </summary>
    public static void configMusic()
    {
        GameSoundManager.musicMuted = !getMusicSwitchSetting();
        if (GameSoundManager.musicMuted)
        {
            GameSoundManager.stopMusic();
        }
    }

    public static void configSFX()
    {
        GameSoundManager.sfxMuted = !getSFXSwitchSetting();
    }

    /// <summary>
    /// Starts the music again after the switch was turned on; nothing when it is off.
    /// </summary>
    public static void replayMusicAfterSetting(string name)
    {
        if (getMusicSwitchSetting())
        {
            GameSoundManager.playMusic(name, 1f, 0f);
        }
    }
}
