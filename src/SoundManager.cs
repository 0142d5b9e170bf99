/*
 * Audio helper kept across scene loads and reached through the static instance, which Start
 * assigns. Every play method checks the SOUND preference first. A missing key reads as 0, so sound
 * stays off until that key holds a nonzero value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    [SerializeField] public AudioClip[] Clips;
    public bool canPlaySound = true;

    public static SoundManager instance;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    public void PlayWithoutLoop(int trackNumber)
    {
        if (CheckSound())
        {
            // A non-looping request is ignored while the source is already playing anything,
            // including a looping track.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().clip = Clips[trackNumber];
                GetComponent<AudioSource>().Play();
            }
        }
    }

    public void PlayLoopingSound(int trackNumber)
    {
        // canPlaySound lets a looping track start only once. Further calls are ignored until
        // StopSound sets the flag back to true.
        if (CheckSound() && canPlaySound)
        {
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().clip = Clips[trackNumber];
            GetComponent<AudioSource>().Play();
            canPlaySound = false;
        }
    }

    /// <summary>
    /// PlayOneShot layers the clip over whatever the source is playing without replacing its clip.
    /// </summary>
    public void PlayOneShoot(int trackNumber)
    {
        if (CheckSound())
            GetComponent<AudioSource>().PlayOneShot(Clips[trackNumber]);
    }

    public void StopSound()
    {
        GetComponent<AudioSource>().Stop();
        canPlaySound = true;
    }

    public bool CheckSound()
    {
        if (PlayerPrefs.GetInt(Const.SOUND) != 0)
        {
            return true;
        }
        else
            return false;
    }

    public void PlayButtonSound()
    {
        if (CheckSound())
            GetComponent<AudioSource>().PlayOneShot(Clips[(int) Const.AUDIOS.BTNS]);
    }
}
