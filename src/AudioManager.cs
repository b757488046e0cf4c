using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// On unless switched off; switching mutes or unmutes the game's sound.
    /// </summary>
    public static bool MusicSwitch
    {
        get
        {
            return PlayerPrefs.GetInt("MusicSwitch", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("MusicSwitch", value ? 1 : 0);
            AudioListener.volume = value ? 1 : 0;
        }
    }
}
