namespace GoogleMobileAds.Common
{
    // This class is the base interface for initializing the Mobile Ads SDK. It provides very
    // minimal APIs so that it can work with the Unity, C++ and Java SDKs.
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Takes the app id, separate from the ad unit ids used when creating ads.
        /// </summary>
        void Initialize(string appId);
    }
}
