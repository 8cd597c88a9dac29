using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    //The mission music. One instance plays on over level restarts; it is destroyed before the menu or the outro loads.

    public static MusicPlayer Instance;

    private AudioSource Music;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        GetMusic().Play();
    }

    AudioSource GetMusic()
    {
        if (!Music)
            Music = GetComponent<AudioSource>();
        return Music;
    }

    // Called by GameMaster at every (re)start of a mission
    public void SetUpOnRestart()
    {
        if (PlayerPrefs.HasKey("MusicOn") && !PlayerPrefsX.GetBool("MusicOn"))
            GetMusic().volume = 0;
        else
            GetMusic().volume = 1;

        GameMaster.GM.SetMainMusic(GetMusic());
    }

    public void SetMusicVolume(float volume)
    {
        GetMusic().volume = volume;
    }

    public void DestroyMusicPlayer()
    {
        Instance = null;
        Destroy(gameObject);
    }
}
