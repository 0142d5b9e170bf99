/*
 * Plays this object's audio while it is enabled, if sound is on, and stops it when the object is
 * disabled.
 */
using UnityEngine;

public class SuctionToolAudio : MonoBehaviour
{
    void OnEnable()
    {
        if (SoundManager.instance.CheckSound())
        {
            GetComponent<AudioSource>().Play();
        }
    }

    void OnDisable()
    {
        GetComponent<AudioSource>().Stop();
    }
}
