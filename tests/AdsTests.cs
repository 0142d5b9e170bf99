/*
 * Checks how AdvertisementManager drives the ad networks, reading the results from the Log text
 * and from the alpha of the manager's fade overlay. Each test sets the static network flags before
 * Managers() runs, and for cross promotion it also sets the ad count. It then calls the manager's
 * show and hide methods and steps frames through Engine. The theory rows switch the flags off from
 * the front, so the expected line moves down the chain AdMob, Audience Network, Heyzap. With
 * nothing available, the cross-promotion call is the last fallback.
 */
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest
{
    /// <summary>
    /// Alpha of the fade image's canvas renderer: 0 while hidden and 0.9 while an interstitial or
    /// cross ad is being shown, going by the asserts below.
    /// </summary>
    static float Overlay => AdvertisementManager.instance.imageFade.canvasRenderer.GetAlpha();

    [Fact]
    public void StartAsksEachNetworkAndLoadsTheBannerHidden()
    {
        Managers();
        Assert.Equal(0f, Overlay);
        Assert.Equal(0f, AdvertisementManager.instance.textLoading.canvasRenderer.GetAlpha());
        // Each network loads three interstitial slots at start, with ids ending 1 to 3.
        foreach (string ad in new[] { "admob: load interstitial admob-interstitial-", "audience network: load interstitial fb-interstitial-" })
            for (int i = 1; i <= 3; i++) Assert.Contains(ad + i, Log);
        Assert.Contains("heyzap: start heyzap-publisher", Log);
        // Joining the two lines with a newline requires the hide line to follow the load line
        // directly, so the banner stays hidden until ShowAdMobBanner.
        Assert.Contains("admob: load banner admob-banner\nadmob: hide banner admob-banner", Log);
        AdvertisementManager.instance.ShowAdMobBanner();
        Assert.Equal("admob: show banner admob-banner", Last("admob:"));
        AdvertisementManager.instance.HideAdMobBanner();
        Assert.Equal("admob: hide banner admob-banner", Last("admob:"));

        // When no cross-promotion ads are configured, SetCrossPromoButton deactivates the button
        // it is given straight away.
        UnityEngine.UI.Button cross = Btn("Cross", () => { });
        AdvertisementManager.instance.SetCrossPromoButton(cross);
        Assert.False(cross.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutFillNoInterstitialShows()
    {
        Managers();
        AdvertisementManager ads = AdvertisementManager.instance;
        ads.ShowEntranceInterstitial();
        ads.ShowChoosePatientInterstitial();
        ads.ShowLeavingGalleryInterstitial();
        ads.ShowExitInterstitial();
        Engine.Run(0.5f);
        Assert.DoesNotContain("show interstitial", Log);
        Assert.Equal(0f, Overlay);
    }

    [Theory]
    [InlineData(true, true, true, "admob: show interstitial admob-interstitial-{0}")]
    [InlineData(false, true, true, "audience network: show interstitial fb-interstitial-{0}")]
    [InlineData(false, false, true, "heyzap: show interstitial")]
    public void InterstitialsTryAdMobThenAudienceNetworkThenHeyzap(bool admob, bool audience, bool heyzap, string shown)
    {
        // The flags are set before Managers() runs. In the second row AdMob is off and Audience
        // Network is on, so each show should log the fb id instead.
        GoogleMobileAds.Api.MobileAds.Fill = admob;
        AudienceNetwork.InterstitialAd.Fill = audience;
        Heyzap.HeyzapAds.Fill = heyzap;
        Managers();
        Engine.Step();
        AdvertisementManager ads = AdvertisementManager.instance;
        System.Action[] calls = { ads.ShowEntranceInterstitial, ads.ShowChoosePatientInterstitial, ads.ShowLeavingGalleryInterstitial };
        for (int i = 0; i < 3; i++)
        {
            calls[i]();
            // The text before " interstitial" selects the network, e.g. "heyzap: show". Call i
            // expects id i + 1, so ShowChoosePatientInterstitial expects slot 2.
            Assert.Equal(string.Format(shown, i + 1), Last(shown.Substring(0, shown.IndexOf(" interstitial"))));
            Assert.Equal(0.9f, Overlay);
            // The overlay must be back at 0 within 0.35 s of each show.
            Engine.Run(0.35f);
            Assert.Equal(0f, Overlay);
        }
        // After three AdMob shows, the newest AdMob load entry names slot 3.
        if (admob) Assert.EndsWith("admob: load interstitial admob-interstitial-3", Last("admob: load"));
    }

    [Fact]
    public void ExitTriesHeyzapAlone()
    {
        // AdMob has fill here, yet ShowExitInterstitial logs no show until the Heyzap flag is
        // turned on, so the exit path only consults Heyzap.
        GoogleMobileAds.Api.MobileAds.Fill = true;
        Managers();
        AdvertisementManager.instance.ShowExitInterstitial();
        Assert.DoesNotContain("show interstitial", Log);
        Heyzap.HeyzapAds.Fill = true;
        AdvertisementManager.instance.ShowExitInterstitial();
        Assert.Equal("heyzap: show interstitial", Last("heyzap:"));
    }

    [Fact]
    public void SceneLoadClearsTheOverlay()
    {
        GoogleMobileAds.Api.MobileAds.Fill = true;
        Managers();
        AdvertisementManager.instance.ShowEntranceInterstitial();
        // Loading a scene while the overlay is at 0.9 must drop it to 0 within one frame.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Engine.Step();
        Assert.Equal(0f, Overlay);
    }

    [Fact]
    public void CrossPromotionRotatesTheButtonAndIsTheLastFallback()
    {
        // With two cross-promotion ads, the button appears between 4.9 and 5.1 s and swaps its
        // sprite every 3 s. A click after the first swap reports index 2, and a click after the
        // second swap reports index 1.
        AndroidJavaObject.CrossPromotionAds = 2;
        Managers();
        Enter("StartScene");
        UnityEngine.UI.Button cross = Scenes.Start().CrossBtn;
        Engine.Step();
        Engine.Run(4.9f);
        Assert.False(cross.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(cross.gameObject.activeSelf);
        Sprite first = cross.image.sprite;
        Assert.NotNull(first);
        Engine.Run(3f);
        Assert.NotSame(first, cross.image.sprite);
        Assert.True(Engine.Click(cross));
        Assert.EndsWith("CrossInterstitialAd.showCrossAd(currentActivity, 2)", Last("java:"));
        Engine.Run(3f);
        Assert.Same(first, cross.image.sprite);
        Assert.True(Engine.Click(cross));
        Assert.EndsWith("showCrossAd(currentActivity, 1)", Last("java:"));

        // This test sets no network flag, so the entrance interstitial falls back to showCrossAd
        // with -1 and still raises the overlay.
        AdvertisementManager.instance.ShowEntranceInterstitial();
        Assert.EndsWith("showCrossAd(currentActivity, -1)", Last("java:"));
        Assert.Equal(0.9f, Overlay);
    }
}
