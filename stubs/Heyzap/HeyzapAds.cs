// Stand-in for the Heyzap SDK (not its code): no ad is available unless a test's own call sets
// HeyzapAds.Fill. Show prints and closes the ad at once, telling the listener "hide".
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        /// <summary>Off: no Heyzap ad is ever available. Only a test turns it on.</summary>
        public static bool Fill { get; set; }

        public static void Start(string publisherId, int options) => Console.WriteLine("heyzap: start " + publisherId);
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static bool IsAvailable() => HeyzapAds.Fill;

        public static void Show()
        {
            Console.WriteLine("heyzap: show interstitial");
            listener?.Invoke("show", "");
            listener?.Invoke("hide", "");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static void Fetch() => Console.WriteLine("heyzap: fetch incentivized");
        public static bool IsAvailable() => HeyzapAds.Fill;

        public static void Show()
        {
            Console.WriteLine("heyzap: show incentivized");
            listener?.Invoke("incentivized_result_complete", "");
            listener?.Invoke("hide", "");
        }
    }
}
