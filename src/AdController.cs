using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Singleton that shows the banner at the bottom and the interstitial between games.
/// </summary>
public class AdController : MonoBehaviour {

    public static AdController instance;

    public string bannerAdUnitId = "banner-ad-unit";
    public string interstitialAdUnitId = "interstitial-ad-unit";

    private BannerView bannerView;
    public InterstitialAd interstitialAd;

    void Awake() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this);
        }
    }

    void Start() {
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    // GameController asks for the interstitial before the game ends, so it is ready to show
    public void RequestInterstitialAd() {
        interstitialAd = new InterstitialAd(interstitialAdUnitId);
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void HideBannerAd() {
        bannerView.Hide();
    }

    public void ShowInterstitialAd() {
        interstitialAd.Show();
    }
}
