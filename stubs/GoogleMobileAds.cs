// Stand-in for the mobile ads SDK's API types (GoogleMobileAds.Api). No ad service is reached:
// loading succeeds at once, and each thing an ad is asked to do is logged through Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly Enum position;

        /// <summary>
        /// The position is the game's AdPosition, which the game's own assembly holds.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Debug.Log("Ad: banner " + adUnitId + " loaded at the " + position);

        public void Hide() => Debug.Log("Ad: banner hidden");
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ad: interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("Ad: interstitial shown");
        }
    }
}
