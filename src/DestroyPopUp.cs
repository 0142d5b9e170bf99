/*
 * Keeps its object alive across scene loads, then destroys it eleven seconds after Start.
 */
using UnityEngine;

public class DestroyPopUp : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Invoke("DestroyThis", 11);
    }

    void DestroyThis()
    {
        Destroy(this.gameObject);
    }

}
