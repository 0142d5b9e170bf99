/*
 * Runs the start screen. Start sets sound and music to on when no preference exists yet, matches
 * the toggle sprites to the saved values, and can reopen the menu panel. Overlay panels are opened
 * and closed with SetActive, and each change also shows or hides the banner ad through
 * AdvertisementManager. The banner stays hidden while MyMenu is open. Escape closes the menu when
 * nothing sits on top of it; otherwise it goes to ExitButtonPress, which closes the top overlay or
 * opens the exit dialog. Settings are stored as PlayerPrefs integers, where nonzero means on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiStart : MonoBehaviour {
	public GameObject Exit, Info, Licenses, HowToPlay, MyMenu;
	[Space]
	public GameObject SoundButton, MusicButton;
	[Space]
	public Sprite SoundButtonOn, SoundButtonOff, MusicButtonOn, MusicButtonOff;
	[Space]
	public UnityEngine.UI.Button CrossBtn;

	void Start () {
		// Missing keys default to 1, so a first launch starts with sound and music on; later
		// GetInt calls pass no default and depend on this seeding.
		if (!PlayerPrefs.HasKey(Const.SOUND)) {
			PlayerPrefs.SetInt (Const.SOUND, 1);
		}
		if (!PlayerPrefs.HasKey(Const.MUSIC)) {
			PlayerPrefs.SetInt (Const.MUSIC, 1);
		}
		if (PlayerPrefs.GetInt (Const.SOUND) != 0) {
			SoundButton.GetComponent<Image> ().sprite = SoundButtonOn;
		} else {
			SoundButton.GetComponent<Image> ().sprite = SoundButtonOff;
		}
		if (PlayerPrefs.GetInt (Const.MUSIC) != 0) {
			MusicButton.GetComponent<Image> ().sprite = MusicButtonOn;
			MusicManager.instance.PlayThemeSound (0);
		} else {
			MusicButton.GetComponent<Image> ().sprite = MusicButtonOff;
		}
		// CHOOSE_LEVEL_BACK is a one-shot flag: it is cleared right away, so the menu reopens only
		// on the first Start after it was set.
		if (PlayerPrefs.GetInt (Const.CHOOSE_LEVEL_BACK, 0) != 0) {
			PlayerPrefs.SetInt (Const.CHOOSE_LEVEL_BACK, 0);
			MyMenu.SetActive (true);
		}
        // This check runs after the flag handling, so the banner stays hidden when the menu has
        // just been reopened.
        if (!MyMenu.activeInHierarchy)
        {
            AdvertisementManager.instance.ShowAdMobBanner();
        }
        if (CrossBtn != null) {
            AdvertisementManager.instance.SetCrossPromoButton(CrossBtn);
        }
	}
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Closes the menu only when no overlay is open above it; for example, with Info open
            // over the menu, Escape closes Info and leaves the menu open.
            if (MyMenu.activeInHierarchy && !HowToPlay.activeInHierarchy && !Licenses.activeInHierarchy && !Info.activeInHierarchy && !Exit.activeInHierarchy)
            {
                AdvertisementManager.instance.ShowAdMobBanner();
                MyMenu.SetActive(false);
            }
            else {
                ExitButtonPress();
            }
        }
    }
	public void ExitButtonPress () {		
		PlayBtnSound ();
        // The order of the checks sets the priority: the Exit dialog, then Info, then Licenses,
        // then HowToPlay; if none of them is open, the exit dialog opens.
        if (Exit.activeInHierarchy)
        {
            // The banner comes back after the dialog closes only if the menu is not covering the
            // screen.
            if (!MyMenu.activeInHierarchy) {
                AdvertisementManager.instance.ShowAdMobBanner();
            }
            Exit.SetActive(false);
        }
        else if (Info.activeInHierarchy)
        {
            AdvertisementManager.instance.HideAdMobBanner();
            Info.SetActive(false);
        }
        else if (Licenses.activeInHierarchy)
        {
            AdvertisementManager.instance.HideAdMobBanner();
            Licenses.SetActive(false);
        }
        else if (HowToPlay.activeInHierarchy)
        {
            AdvertisementManager.instance.HideAdMobBanner();
            HowToPlay.SetActive(false);
        }
        else
        {
            AdvertisementManager.instance.HideAdMobBanner();
            AdvertisementManager.instance.ShowExitInterstitial();
            Exit.SetActive(true);
        }
	}
    public void PolicyPress()
    {
        Application.OpenURL("https://business.facebook.com/notes/example-games/privacy-policy/000000000000000/");
    }
	public void GalleryButtonPress () {
		PlayBtnSound ();
		SceneManager.LoadScene (Const.GALLERY_SCENE);
	}
	public void InfoButtonPress () {
        AdvertisementManager.instance.ShowAdMobBanner();
        PlayBtnSound ();
		Info.SetActive (true);
	}
	public void LicensesButtonPress () {
        AdvertisementManager.instance.ShowAdMobBanner();
        PlayBtnSound ();
		Licenses.SetActive (true);
	}
	public void HowToPlayButtonPress () {
        AdvertisementManager.instance.ShowAdMobBanner();
        PlayBtnSound ();
		HowToPlay.SetActive (true);
	}
	public void ChooseLevelButtonPress () {
		PlayBtnSound ();
		// Records that level choice was entered from the start screen.
		PlayerPrefs.SetInt (Const.CHOOSE_LEVEL_FROM_START, 1);
		SceneManager.LoadScene (Const.CHOOSE_LEVEL);
	}
    public void PlayButtonPress()
    {
        AdvertisementManager.instance.HideAdMobBanner();
        PlayBtnSound();
        SceneManager.LoadScene(Const.CHOOSE_PATIENT);
    }
	public void OnYesPress () {
		PlayBtnSound ();
		Application.Quit ();
	}
	public void OnNoPress () {
        if (!MyMenu.activeInHierarchy)
        {
            AdvertisementManager.instance.ShowAdMobBanner();
        }
        PlayBtnSound ();
		Exit.SetActive (false);
	}
	/// <summary>
	/// Closes all three info overlays whichever one is open, and leaves Exit and MyMenu unchanged.
	/// </summary>
	public void OnBackButtonPress () {
		PlayBtnSound ();
        AdvertisementManager.instance.HideAdMobBanner();
        Info.SetActive (false);
		HowToPlay.SetActive (false);
		Licenses.SetActive (false);
	}
	public void OnSoundPress () {
		// The click sound plays only before muting; no click plays when sound is switched back on.
		if (PlayerPrefs.GetInt (Const.SOUND) != 0) {
			PlayBtnSound ();
			PlayerPrefs.SetInt (Const.SOUND, 0);
			SoundButton.GetComponent<Image> ().sprite = SoundButtonOff;
		} else {
			PlayerPrefs.SetInt (Const.SOUND, 1);
			SoundButton.GetComponent<Image> ().sprite = SoundButtonOn;
		}
	}
	public void OnMusicPress () {
		PlayBtnSound ();
		if (PlayerPrefs.GetInt (Const.MUSIC) != 0) {
			PlayerPrefs.SetInt (Const.MUSIC, 0);
			MusicButton.GetComponent<Image> ().sprite = MusicButtonOff;
			// Muting stops the music at once; unmuting restarts theme 0, the same call Start
			// makes.
			MusicManager.instance.StopMusic ();
		} else {
			PlayerPrefs.SetInt (Const.MUSIC, 1);
			MusicManager.instance.PlayThemeSound (0);
			MusicButton.GetComponent<Image> ().sprite = MusicButtonOn;
		}
	}
    public void MenuPress()
    {
        PlayBtnSound();
        // Opening the menu hides the banner and closing it shows the banner, which keeps the same
        // rule as Start.
        if (MyMenu.activeInHierarchy)
        {
            AdvertisementManager.instance.ShowAdMobBanner();
            MyMenu.SetActive(false);
        }
        else {
            AdvertisementManager.instance.HideAdMobBanner();
            MyMenu.SetActive(true);
        }

    }
	private void PlayBtnSound () {
		SoundManager.instance.PlayButtonSound ();
	}
}
