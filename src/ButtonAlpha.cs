/*
 * Makes clicks land only on parts of the image whose alpha is at least 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAlpha : MonoBehaviour
{
    void Start()
    {
        GetComponent<Image>().alphaHitTestMinimumThreshold = 0.7f;
    }

}
