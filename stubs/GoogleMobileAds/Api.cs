// Stand-in for the Google Mobile Ads SDK (not its code): no ad network is here, so nothing loads
// unless a test's own call sets MobileAds.Fill. Show prints what is shown and closes the ad at once.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Off: no AdMob ad ever loads. Only a test turns it on.</summary>
        public static bool Fill { get; set; }

        public static void Initialize(string appId) => Console.WriteLine("admob: initialize " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("admob: load interstitial " + adUnitId);
            loaded = MobileAds.Fill;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("admob: show interstitial " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// adSize and position are ignored in this stub, unlike the SDK, which uses them to size
        /// and place the banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("admob: load banner " + adUnitId);
            if (MobileAds.Fill) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Show() => Console.WriteLine("admob: show banner " + adUnitId);
        public void Hide() => Console.WriteLine("admob: hide banner " + adUnitId);
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => Console.WriteLine("admob: load rewarded video " + adUnitId);
        /// <summary>
        /// Even with MobileAds.Fill set, a rewarded video never loads in this stub and Show does
        /// nothing, so OnAdRewarded and OnAdClosed never fire.
        /// </summary>
        public bool IsLoaded() => false;
        public void Show() { }
    }
}
