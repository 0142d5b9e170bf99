/*
 * Plays a clip by index on its AudioSource, once and without looping, when the Sound setting is
 * on; if a clip is already playing the request is dropped.
 */
using UnityEngine;

public class PlayAnimationSound : MonoBehaviour
{
    public AudioClip[] Sounds;

    public void PlaySound(int trackNumber)
    {
        if (PlayerPrefs.GetInt(Const.SOUND, 0) != 0)
        {
            if (GetComponent<AudioSource>().isPlaying == false)
            {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().clip = Sounds[trackNumber];
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
