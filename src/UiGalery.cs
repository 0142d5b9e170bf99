/*
 * Runs the gallery scene's navigation: shows a banner ad on entry, sets the cross-promotion button
 * if one is assigned, and maps the Escape key, which is Android's back button in Unity, to one of
 * two back actions. Leaving the gallery hides the banner, shows an interstitial and loads the
 * start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiGalery : MonoBehaviour
{
    public GameObject BackButton;
    public GameObject PreviewPanel;

    [Space]
    public Button CrossBtn;

    void Start()
    {
        AdvertisementManager.instance.ShowAdMobBanner();
        if (CrossBtn != null)
        {
            AdvertisementManager.instance.SetCrossPromoButton(CrossBtn);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With BackButton active, back closes the preview panel; otherwise it leaves the
            // gallery.
            if (BackButton.activeInHierarchy)
                BackButtonPanelPress();
            else
                BackButtonGalleryPress();
        }
    }

    public void BackButtonGalleryPress()
    {
        AdvertisementManager.instance.HideAdMobBanner();
        AdvertisementManager.instance.ShowLeavingGalleryInterstitial();
        SoundManager.instance.PlayButtonSound();
        SceneManager.LoadScene(Const.START_SCENE);
    }

    public void BackButtonPanelPress()
    {
        SoundManager.instance.PlayButtonSound();
        // Only the preview panel is hidden; the gallery scene stays loaded.
        PreviewPanel.SetActive(false);
    }
}
