/*
 * Loads, shows and reloads full-screen and banner ads from several ad networks, and runs an
 * Android cross-promotion button, from one object that persists across scenes. Start creates every
 * ad object and sends its first request. Each close callback then destroys the ad that was shown
 * and requests a new one, so each slot keeps one ad loading or ready. The public Show…Interstitial
 * methods try one AdMob slot, then the matching Facebook slot, then Heyzap, then cross-promotion.
 * The first one that is ready shows its ad. A shared overlay (imageFade and textLoading) is faded
 * in before an ad shows and faded out after it closes or after any scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using AudienceNetwork;
using InterstitialAd = GoogleMobileAds.Api.InterstitialAd;


public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. Scene scripts call the manager through this field, so it is null until
    /// this object's Start has run.
    /// </summary>
    public static AdvertisementManager instance;

    //AdMob Interstitial
    private InterstitialAd adMob_Interstitial_1;
    private InterstitialAd adMob_Interstitial_2;
    private InterstitialAd adMob_Interstitial_3;

    //AdMob Rewarded Video
    private RewardBasedVideoAd adMob_RewardedVideo_1;

    //AdMob Banner
    private BannerView adMob_Banner;

    //Facebook Interstitial
    private AudienceNetwork.InterstitialAd facebook_Interstitial_1;
    private AudienceNetwork.InterstitialAd facebook_Interstitial_2;
    private AudienceNetwork.InterstitialAd facebook_Interstitial_3;

    [Header("App ID")]
    public string AdMobAppID;
    [Header("Banner ID")]
    public string AdMobBannerID;

    [Header("Interstitials ID")]

    [Header("AdMob")]
    public string AdMobInterstitialID_1;
    public string AdMobInterstitialID_2;
    public string AdMobInterstitialID_3;
    // AdMob Rewarded
    public string AdMobRewardedVideoID_1;

    [Header("Facebook")]
    public string FacebookInterstitialID_1;
    public string FacebookInterstitialID_2;
    public string FacebookInterstitialID_3;

    private bool shouldRewardUser;

    [Header("Heyzap")]
    public string heyzapPublisherID;

    //CrossPromotion
    [Header("CrossPromotion")]
    public string dropboxURL;
    public string backupDropboxURL;

    [HideInInspector]
    public bool isAdsTime = false;

    /// <summary>
    /// Pairs one cross-promotion ad id from the Java dictionary with the sprite decoded from that
    /// ad's button image.
    /// </summary>
    public class AdClass
    {
        public long adID;
        public Sprite sprite;

        public AdClass(long _adID, Sprite _sprite)
        {
            adID = _adID;
            sprite = _sprite;
        }
    }

    /// <summary>
    /// Each flag is set by its ad's load callback and cleared as soon as that ad is shown. Calling
    /// Show again before the replacement has loaded returns false.
    /// </summary>
    private bool isFacebookInterstitial_1_Loaded = false;
    private bool isFacebookInterstitial_2_Loaded = false;
    private bool isFacebookInterstitial_3_Loaded = false;

    /// <summary>
    /// Assigned by SetCrossPromoButton. StartAnimation skips its work while this is null, so the
    /// button only starts cycling once a scene has supplied it.
    /// </summary>
    Button buttonCrossPromotion;

    private bool AdMobRewardBasedEventHandlersSet = false;

    [Space]
    public Image imageFade;
    public Text textLoading;

    /// <summary>
    /// Set once DelayLoad finds a non-empty dictionary, and zero until then. ShowCrossPromotion and
    /// the cycling in StartAnimation both depend on it.
    /// </summary>
    private int numberOfAds;

    private AndroidJavaClass crossInterstitialAd;

    /// <summary>
    /// The Unity player's current Android activity. It is passed to every call on the
    /// cross-promotion Java class.
    /// </summary>
    private AndroidJavaObject currentActivity;
    private AndroidJavaClass buttonImageDictionaryClass;
    private Texture2D texture;
    private Sprite sprite;

    /// <summary>
    /// Holds AdClass entries in dictionary order. StartAnimation reads them by index.
    /// </summary>
    private ArrayList adList;

    /// <summary>
    /// The ad whose sprite the button is showing now. OnButton_ShowCrossPromotionAd sends its id to
    /// the Java side.
    /// </summary>
    private AdClass currentAd;

    // Use this for initialization
    void Start()
    {
        instance = this;

        // Keeps the manager, its ad objects and the overlay alive across scene loads. The
        // sceneLoaded handler can then fade the overlay out in each new scene.
        DontDestroyOnLoad(gameObject);

        // A duration of 0 hides the overlay at once, so the game starts with no dimming.
        imageFade.CrossFadeAlpha(0, 0, true);
        textLoading.CrossFadeAlpha(0, 0, true);

        // The SDK is initialized with the app id before any ad object below is created.
        MobileAds.Initialize(AdMobAppID);

        RequestAdmobInterstitial_1();
        RequestAdmobInterstitial_2();
        RequestAdmobInterstitial_3();
        RequestAdMobBanner();

        RequestFacebookInterstitial_1();
        RequestFacebookInterstitial_2();
        RequestFacebookInterstitial_3();
        InitializeHeyzap();

        InitializeCrossPromotion();
    }

    public void Reward()
    {
    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so the handler is attached only while
        // the component is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;

    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Clears the overlay after every scene load. This covers ads shown right before a
        // SceneManager.LoadScene call.
        FadeOut();
    }

    /// <summary>
    /// Admob - Interstitial Video 1
    /// </summary>
    #region Admob - Interstitial Video 1
    private void RequestAdmobInterstitial_1()
    {
        // Every request builds a new ad object and subscribes the close handler on that new
        // object. The object that was replaced is destroyed in the close handler before this runs
        // again.
        adMob_Interstitial_1 = new InterstitialAd(AdMobInterstitialID_1);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_1.LoadAd(request);

        adMob_Interstitial_1.OnAdClosed += AdMob_Interstitial_1_OnAdClosed;
    }

    private bool ShowAdmobInterstitial_1()
    {
        // Returns false without showing anything when the ad has not finished loading. The caller
        // then falls through to the next network.
        if (adMob_Interstitial_1.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_1.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DestroyAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1 != null)
        {
            adMob_Interstitial_1.Destroy();
        }
    }

    /// <summary>
    /// Order: start the delayed fade-out, free the ad that was shown, then request a fresh one for
    /// the next Show call. The same pattern repeats for slots 2 and 3.
    /// </summary>
    private void AdMob_Interstitial_1_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut(true);
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }
    #endregion

    /// <summary>
    /// Admob - Interstitial Video 2
    /// </summary>
    #region Admob - Interstitial Video 2
    private void RequestAdmobInterstitial_2()
    {
        adMob_Interstitial_2 = new InterstitialAd(AdMobInterstitialID_2);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_2.LoadAd(request);

        adMob_Interstitial_2.OnAdClosed += AdMob_Interstitial_2_OnAdClosed;
    }

    private bool ShowAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_2.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DestroyAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2 != null)
        {
            adMob_Interstitial_2.Destroy();
        }
    }

    private void AdMob_Interstitial_2_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut(true);
        DestroyAdmobInterstitial_2();
        RequestAdmobInterstitial_2();
    }
    #endregion

    /// <summary>
    /// Admob - Interstitial Video 3
    /// </summary>
    #region Admob - Interstitial Video 3
    private void RequestAdmobInterstitial_3()
    {
        adMob_Interstitial_3 = new InterstitialAd(AdMobInterstitialID_3);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_3.LoadAd(request);

        adMob_Interstitial_3.OnAdClosed += AdMob_Interstitial_3_OnAdClosed;
    }

    private bool ShowAdmobInterstitial_3()
    {
        if (adMob_Interstitial_3.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_3.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DestroyAdmobInterstitial_3()
    {
        if (adMob_Interstitial_3 != null)
        {
            adMob_Interstitial_3.Destroy();
        }
    }

    private void AdMob_Interstitial_3_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut(true);
        DestroyAdmobInterstitial_3();
        RequestAdmobInterstitial_3();
    }
    #endregion

    /// <summary>
    /// Admob - Banner Ad
    /// </summary>
    #region Admob - Banner Ad
    private void RequestAdMobBanner()
    {
        // A smart-size banner anchored to the bottom of the screen. It is loaded once here and
        // reused for the whole session.
        adMob_Banner = new BannerView(AdMobBannerID, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Banner.LoadAd(request);

        // The banner stays hidden after loading until a scene calls ShowAdMobBanner.
        adMob_Banner.Hide();

        adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
        adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
    }

    private void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
    }

    private void AdMob_Banner_OnAdLoaded(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The null check covers calls made before Start has created the banner.
    /// </summary>
    public void ShowAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Show();
        }
    }

    public void HideAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Hide();
        }
    }
    #endregion

    /// <summary>
    /// Admob - Reward Ad
    /// </summary>
    #region Admob - Reward Ad
    private void RequestAdMobReward_1()
    {
        adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
        RequestAdmobReward_1();
    }

    private void RequestAdmobReward_1()
    {
        AdRequest request = new AdRequest.Builder().Build();
        adMob_RewardedVideo_1.LoadAd(request, AdMobRewardedVideoID_1);

        if (!AdMobRewardBasedEventHandlersSet)
        {
            adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
            adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;

            AdMobRewardBasedEventHandlersSet = true;
        }
    }

    private void AdMob_RewardedVideo_1_OnAdClosed(object sender, EventArgs e)
    {
        RequestAdmobReward_1();
    }

    private void AdMob_RewardedVideo_1_OnAdRewarded(object sender, Reward e)
    {
        shouldRewardUser = true;
    }

    private bool ShowAdmobRewardedVideo_1()
    {
        if (adMob_RewardedVideo_1.IsLoaded())
        {
            adMob_RewardedVideo_1.Show();
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Facebook - Interstitial
    /// </summary>
    #region Facebook - Interstitial
    private void RequestFacebookInterstitial_1()
    {
        facebook_Interstitial_1 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_1);
        // Registers the ad with this persistent game object.
        facebook_Interstitial_1.Register(gameObject);

        facebook_Interstitial_1.interstitialAdDidLoad = delegate ()
        {
            isFacebookInterstitial_1_Loaded = true;
        };

        // On close, the disposed ad is replaced by a new object with fresh callbacks. The new ad's
        // load callback sets the loaded flag again.
        facebook_Interstitial_1.interstitialAdDidClose = delegate ()
        {
            FadeOut(true);
            DestroyFacebookInterstitial_1();
            RequestFacebookInterstitial_1();
        };

        facebook_Interstitial_1.LoadAd();
    }

    private bool ShowFacebookInterstitial_1()
    {
        if (isFacebookInterstitial_1_Loaded)
        {
            Debug.Log("DEV Facebook 1 je prikazao reklamu");
            FadeIn();
            facebook_Interstitial_1.Show();
            // Cleared right after Show, so this ad cannot be shown twice.
            isFacebookInterstitial_1_Loaded = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    private void DestroyFacebookInterstitial_1()
    {
        if (facebook_Interstitial_1 != null)
        {
            facebook_Interstitial_1.Dispose();
        }
    }
    #endregion
    #region Facebook - Interstitial 2
    private void RequestFacebookInterstitial_2()
    {
        facebook_Interstitial_2 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_2);
        facebook_Interstitial_2.Register(gameObject);

        facebook_Interstitial_2.interstitialAdDidLoad = delegate ()
        {
            isFacebookInterstitial_2_Loaded = true;
        };

        facebook_Interstitial_2.interstitialAdDidClose = delegate ()
        {
            FadeOut(true);
            DestroyFacebookInterstitial_2();
            RequestFacebookInterstitial_2();
        };

        facebook_Interstitial_2.LoadAd();
    }

    private bool ShowFacebookInterstitial_2()
    {
        if (isFacebookInterstitial_2_Loaded)
        {
            Debug.Log("DEV Facebook 2 je prikazao reklamu");
            FadeIn();
            facebook_Interstitial_2.Show();
            isFacebookInterstitial_2_Loaded = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DestroyFacebookInterstitial_2()
    {
        if (facebook_Interstitial_2 != null)
        {
            facebook_Interstitial_2.Dispose();
        }
    }
    #endregion
    #region Facebook - Interstitial 3
    private void RequestFacebookInterstitial_3()
    {
        facebook_Interstitial_3 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_3);
        facebook_Interstitial_3.Register(gameObject);

        facebook_Interstitial_3.interstitialAdDidLoad = delegate ()
        {
            isFacebookInterstitial_3_Loaded = true;
        };

        facebook_Interstitial_3.interstitialAdDidClose = delegate ()
        {
            FadeOut(true);
            DestroyFacebookInterstitial_3();
            RequestFacebookInterstitial_3();
        };

        facebook_Interstitial_3.LoadAd();
    }

    private bool ShowFacebookInterstitial_3()
    {
        if (isFacebookInterstitial_3_Loaded)
        {
            Debug.Log("DEV Facebook 3 je prikazao reklamu");
            FadeIn();
            facebook_Interstitial_3.Show();
            isFacebookInterstitial_3_Loaded = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DestroyFacebookInterstitial_3()
    {
        if (facebook_Interstitial_3 != null)
        {
            facebook_Interstitial_3.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Heyzap
    /// </summary>
    #region Heyzap
    private void InitializeHeyzap()
    {
        // Starts Heyzap with the publisher id. Heyzap then loads the interstitials that
        // ShowHeyzapInterstitial checks with IsAvailable.
        Heyzap.HeyzapAds.Start(heyzapPublisherID, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

        Heyzap.HZIncentivizedAd.AdDisplayListener listen = delegate (string adState, string adTag)
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                // The user has watched the entire video and should be given a reward.
                Debug.Log("Heyzap - Petar gave you a reward, be grateful");
                Reward();
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // The user did not watch the entire video and should not be given a reward.
                Debug.Log("Heyzap - Petar DID NOT gave you a reward, shut up");
            }
        };

        // set the listener to the Incentivized Ad class.
        Heyzap.HZIncentivizedAd.SetDisplayListener(listen);

        // Requests the first incentivized ad. The listener above receives that ad's result states.
        Heyzap.HZIncentivizedAd.Fetch();

        Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // The "hide" state means the Heyzap interstitial has been dismissed, so the overlay
            // set by FadeIn is cleared.
            if (adState.Equals("hide"))
            {
                FadeOut(true);
            }
        };

        Heyzap.HZInterstitialAd.SetDisplayListener(listener);

    }

    private bool ShowHeyzapInterstitial()
    {
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            FadeIn();
            Heyzap.HZInterstitialAd.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool ShowHeyzapRewardedVideo()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// CrossPromotion
    /// </summary>
    #region CrossPromotion

    public void SetCrossPromoButton(Button _buttonCrossPromo)
    {
        buttonCrossPromotion = _buttonCrossPromo;

        // Clears earlier listeners so that handing over the same button again does not stack click
        // handlers.
        buttonCrossPromotion.onClick.RemoveAllListeners();
        buttonCrossPromotion.onClick.AddListener(delegate { OnButton_ShowCrossPromotionAd(); });

        // Hidden until StartAnimation has a loaded ad to show on it.
        buttonCrossPromotion.gameObject.SetActive(false);
    }

    private void InitializeCrossPromotion()
    {
        adList = new ArrayList();
        // Gets the running Android activity through UnityPlayer's static currentActivity field.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        crossInterstitialAd = new AndroidJavaClass("com.CrossPromotionUnity.ads.initialisation.CrossInterstitialAd");

        // Passes the activity and the two URLs to the Java init method. DelayLoad then polls for
        // the ads that this makes available.
        crossInterstitialAd.CallStatic("init", currentActivity, dropboxURL, backupDropboxURL); //link to dropbox txt file(that txt contains urls), and a backup link
        StartCoroutine(DelayLoad());
    }

    private IEnumerator DelayLoad()
    {
        // Gives the Java side 5 seconds before the first check of the dictionary.
        yield return new WaitForSeconds(5f);//sleep for 5 seconds

        for (; ; )
        {
            // Re-created and re-initialised on every pass so a dictionary filled since the last
            // try is picked up; the last pass's handle is released first.
            if (buttonImageDictionaryClass != null)
            {
                buttonImageDictionaryClass.Dispose();
            }
            // The class handle is re-created and init called again on every pass. The previous
            // handle is released first.
            buttonImageDictionaryClass = new AndroidJavaClass("com.CrossPromotionUnity.ads.button_dictionary.ButtonImageDictionary");
            buttonImageDictionaryClass.CallStatic("init");
            numberOfAds = buttonImageDictionaryClass.CallStatic<int>("getSize");

            // While the dictionary is empty, the loop retries once per second with no limit. Once
            // it has entries, they are loaded a single time and the loop ends.
            if (numberOfAds > 0)
            {
                for (int i = 0; i < numberOfAds; i++)
                {
                    byte[] imageByteArray = buttonImageDictionaryClass.CallStatic<byte[]>("getAdsButtonImage", i);
                    long adId = buttonImageDictionaryClass.CallStatic<long>("getAdsID", i);

                    // Yields once per image, which spreads texture decoding over several frames.
                    yield return new WaitForEndOfFrame();
                    // The 128×128 size is only a starting value. LoadImage resizes the texture to
                    // the decoded image, and the sprite rect uses the texture's actual width and
                    // height.
                    texture = new Texture2D(128, 128, TextureFormat.BGRA32, false);
                    texture.LoadImage(imageByteArray);
                    // Pivot (0,0) puts the sprite's origin at its bottom-left corner.
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

                    adList.Add(new AdClass(adId, sprite));
                }

                StartCoroutine(StartAnimation());
                break;
            }
            else
            {
                yield return new WaitForSeconds(1f);//sleep
            }
        }
    }

    private IEnumerator StartAnimation()
    {
        int i = 0;
        for (; ; )
        {
            if (buttonCrossPromotion != null)
            {
                iTween.ShakeScale(buttonCrossPromotion.gameObject, new Vector3(0.1f, 0.1f, 0f), 0.5f);
                // Wraps the index. With numberOfAds = 3 the button shows ads 0, 1, 2, then i
                // reaches 3 and resets to 0.
                if (i > numberOfAds - 1)
                {
                    i = 0;
                }

                buttonCrossPromotion.gameObject.SetActive(true);
                // Activating the button and setting currentAd happen in the same pass, so the
                // first click already has an ad id to send.
                currentAd = (AdClass)adList[i++];
                buttonCrossPromotion.image.sprite = currentAd.sprite;
            }

            // Moves to the next ad every 3 seconds. When no button is set, it only waits.
            yield return new WaitForSeconds(3f);//sleep
        }
    }

    public void OnButton_ShowCrossPromotionAd()
    {
        FadeIn();
        // Opens the specific ad whose sprite is on the button. The fade-out starts right after the
        // call returns.
        crossInterstitialAd.CallStatic("showCrossAd", currentActivity, currentAd.adID);
        FadeOut(true);
    }

    public void ShowCrossPromotion()
    {
        // Nothing is shown until DelayLoad has found at least one ad.
        if (numberOfAds > 0)
        {
            FadeIn();
            // Passes -1 as the ad id, unlike the button handler, which passes currentAd's id.
            crossInterstitialAd.CallStatic("showCrossAd", currentActivity, -1L);
            FadeOut(true);
        }
    }
    #endregion

    #region FadeIn - FadeOut
    private void FadeIn()
    {
        // Both fades apply at once: the image goes to 0.9 alpha and the text to full alpha. The
        // ignoreTimeScale argument keeps them running even when time is paused.
        imageFade.CrossFadeAlpha(0.9f, 0f, true);
        textLoading.CrossFadeAlpha(1, 0f, true);
    }

    private void FadeOut()
    {
        // The image fades over 1.55 s and the text over 1 s.
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0, 1f, true);
    }

    private void FadeOut(bool delay)
    {
        // Every call waits 0.3 s through FadeOutCoroutine before fading.
        StartCoroutine(FadeOutCoroutine());
    }


    IEnumerator FadeOutCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0, 1f, true);
    }
    #endregion

    #region SORT_DELEGATES
    /// <summary>
    /// Fallback chain for the game's entrance: AdMob slot 1, then Facebook slot 1, then Heyzap.
    /// Cross-promotion is tried only when none of these has a ready ad.
    /// </summary>
    public void ShowEntranceInterstitial()
    {
        if (ShowAdmobInterstitial_1())
        {
            return;
        }
        else if (ShowFacebookInterstitial_1())
        {
            return;
        }
        else if (ShowHeyzapInterstitial())
        {
            return;
        }
        else
        {
            ShowCrossPromotion();
        }
    }

    /// <summary>
    /// Same chain as the entrance, using AdMob and Facebook slot 2.
    /// </summary>
    public void ShowChoosePatientInterstitial()
    {
        if (ShowAdmobInterstitial_2())
        {
            return;
        }
        else if (ShowFacebookInterstitial_2())
        {
            return;
        }
        else if (ShowHeyzapInterstitial())
        {
            return;
        }
        else
        {
            ShowCrossPromotion();
        }
    }

    /// <summary>
    /// Same chain as the entrance, using AdMob and Facebook slot 3.
    /// </summary>
    public void ShowLeavingGalleryInterstitial()
    {
        if (ShowAdmobInterstitial_3())
        {
            return;
        }
        else if (ShowFacebookInterstitial_3())
        {
            return;
        }
        else if (ShowHeyzapInterstitial())
        {
            return;
        }
        else
        {
            ShowCrossPromotion();
        }
    }

    /// <summary>
    /// Skips AdMob and Facebook entirely and tries only Heyzap, then cross-promotion.
    /// </summary>
    public void ShowExitInterstitial()
    {
        if (ShowHeyzapInterstitial())
        {
            return;
        }
        else
        {
            ShowCrossPromotion();
        }
    }

    #endregion
}
