// Stand-in for the Audience Network SDK (not its code): no ad loads unless a test's own call sets
// InterstitialAd.Fill. With fill, interstitialAdDidLoad comes in a later frame through the
// GameObject given to Register; Show prints and closes the ad at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();

    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        AdHandler handler;

        /// <summary>Off: no Audience Network ad ever loads. Only a test turns it on.</summary>
        public static bool Fill { get; set; }

        public FBInterstitialAdBridgeCallback interstitialAdDidLoad;
        public FBInterstitialAdBridgeCallback interstitialAdDidClose;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject)
        {
            handler = gameObject.GetComponent<AdHandler>() ?? gameObject.AddComponent<AdHandler>();
        }

        public void LoadAd()
        {
            Console.WriteLine("audience network: load interstitial " + placementId);
            if (Fill && handler != null) handler.calls.Enqueue(() => interstitialAdDidLoad?.Invoke());
        }

        public bool Show()
        {
            Console.WriteLine("audience network: show interstitial " + placementId);
            interstitialAdDidClose?.Invoke();
            return true;
        }

        public void Dispose() { }
    }

    /// <summary>Runs the SDK's callbacks on the frames of the registered GameObject.</summary>
    public class AdHandler : MonoBehaviour
    {
        internal readonly Queue<Action> calls = new Queue<Action>();

        void Update()
        {
            while (calls.Count > 0) calls.Dequeue()();
        }
    }
}
