/*
 * Checks the splash timeline and the hand-off to the start scene with ad fill forced on.
 * Cumulative times of 2.4, 2.6, 3.1, 5.9 and 6.1 s bracket three events: the overlay fading in,
 * the loading indicator showing, and the start button replacing it. Clicking start must request an
 * interstitial and, one step later, load build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashTests : EngineTest
{
    [Fact]
    public void SplashShowsTheStartButtonAndEntersTheStartScene()
    {
        GoogleMobileAds.Api.MobileAds.Fill = true;
        SimpleHideSplash splash = Scenes.Splash();
        Engine.Run(2.4f);
        Assert.Equal(0f, splash.overlay.canvasRenderer.GetAlpha());
        Engine.Run(0.2f);
        Assert.Equal(1f, splash.overlay.canvasRenderer.GetAlpha());
        Assert.False(splash.loading.activeSelf);
        Engine.Run(0.5f);
        Assert.True(splash.loading.activeSelf);
        Engine.Run(2.8f);
        Assert.False(splash.startButton.activeSelf);
        Engine.Run(0.2f);
        Assert.False(splash.loading.activeSelf);
        Assert.True(splash.startButton.activeSelf);

        Assert.True(Engine.Click(splash.startButton.GetComponent<Button>()));
        Assert.Contains("admob: show interstitial admob-interstitial-1", Log);
        Engine.Step();
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
