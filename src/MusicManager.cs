/*
 * Plays background music from a clip list on one AudioSource that survives scene loads, but only
 * while the Music setting is nonzero. A missing setting reads as 0, so music stays off until it is
 * set. Stop, pause and unpause act whatever the setting.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public AudioClip[] Clips;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        // Assigned in Start, so calls made before this object's first frame find null.
        instance = this;
    }

    public void PlayThemeSound(int trackNumber)
    {
        if (CheckMusic())
        {
            GetComponent<AudioSource>().clip = Clips[trackNumber];
            GetComponent<AudioSource>().Play();
        }
    }

    public void StopMusic()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void PauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void UnPauseMusic()
    {
        GetComponent<AudioSource>().UnPause();
    }

    bool CheckMusic()
    {
        if (PlayerPrefs.GetInt(Const.MUSIC) != 0)
            return true;
        else return false;
    }
}
