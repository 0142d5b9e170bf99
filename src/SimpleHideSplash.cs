/*
 * Runs a timed splash sequence and starts the game. The overlay begins invisible and, after 2.5 s,
 * fades to opaque over 0.5 s. The loading object then shows for 3 s before the start button
 * replaces it. Clicking the button tries the entrance interstitial chain and loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SimpleHideSplash : MonoBehaviour
{
    public Image overlay;
    public GameObject loading;
    public GameObject startButton;

    void Start()
    {
        overlay.canvasRenderer.SetAlpha(0.0f);
        StartCoroutine(HideMe());
    }

    public IEnumerator HideMe()
    {
        yield return new WaitForSeconds(2.5f);
        // The false argument means this fade follows the game's time scale.
        overlay.CrossFadeAlpha(1, 0.5f, false);
        yield return new WaitForSeconds(0.5f);
        loading.SetActive(true);
        yield return new WaitForSeconds(3f);
        loading.SetActive(false);
        startButton.SetActive(true);
    }

    public void OnStartButtonClicked()
    {
        AdvertisementManager.instance.ShowEntranceInterstitial();
        SceneManager.LoadScene(1);
    }

}
