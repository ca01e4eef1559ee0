/*
 * Sets up Adivery ads once per launch when the device is online. The banner is loaded first, and
 * only after it loads is it shown and the interstitial and rewarded ads prepared. The static
 * instance lets other scripts call the show methods. The pp_ad preference blocks repeated setup,
 * and pp_ad_rewarded limits each rewarded preparation to one granted tap.
 */
using UnityEngine;
using AdiveryUnity;

public class AdManager : MonoBehaviour
{
    string s_app_id = "YOUR_ADIVERY_APP_ID";
    string s_ad_banner = "YOUR_BANNER_PLACEMENT_ID";
    string s_ad_interstitial = "YOUR_INTERSTITIAL_PLACEMENT_ID";
    string s_ad_rewarded = "YOUR_REWARDED_PLACEMENT_ID";

    public static AdManager instance;

    private BannerAd ad_banner;
    private AdiveryListener ad_interstitial;
    private AdiveryListener ad_rewarded;

    private void Awake() {
        instance = this;

        // Cleared on every launch so the session's first v_start can run; v_ad_banner_loaded sets
        // it to 1, after which v_start does nothing.
        PlayerPrefs.SetInt("pp_ad", 0);
    }

    public void v_start() {
        if (Application.internetReachability != NetworkReachability.NotReachable &&
            PlayerPrefs.GetInt("pp_ad") == 0) {
            Adivery.Configure(s_app_id);

            v_ad_banner();
        }
    }
    
    public void v_ad_banner() {
        ad_banner = new BannerAd(s_ad_banner, 0, 1);
        
        // AdLoad
        ad_banner.OnAdLoaded += v_ad_banner_loaded;
        ad_banner.LoadAd();
    }

    public void v_ad_banner_loaded(object caller, System.EventArgs args) {
        ad_banner.Show();  // Cause to show
        
        // If the banner never loads, the interstitial is never prepared, and the rewarded ad only
        // gets prepared through v_ad_rewarded_show.
        v_ad_interstitial();
        v_ad_rewarded();

        PlayerPrefs.SetInt("pp_ad", 1);
    }



    public void v_ad_interstitial() {
        Adivery.PrepareInterstitialAd(s_ad_interstitial);

        ad_interstitial = new AdiveryListener();
        ad_interstitial.OnError += v_ad_interstitial_error;   // Handling ad loading error
        ad_interstitial.OnInterstitialAdLoaded += v_ad_interstitial_loaded;  // Handling ad loaded event
        
        Adivery.AddListener(ad_interstitial);
    }
    
    public void v_ad_interstitial_loaded(object caller, string s_ad_id) {
    }
    
    public void v_ad_interstitial_error(object caller, AdiveryError error) {
        Debug.Log("placement : " + error.PlacementId + " error : " + error.Reason);
    }

    public void v_ad_interstitial_show() {
        if (Adivery.IsLoaded(s_ad_interstitial)) {
            Adivery.Show(s_ad_interstitial);
        }
    }
    
    

    public void v_ad_rewarded() {
        // Arms the reward flag that v_ad_rewarded_closed consumes, so one preparation grants at
        // most one tap.
        PlayerPrefs.SetInt("pp_ad_rewarded", 1);
        Adivery.PrepareRewardedAd(s_ad_rewarded);
        
        if (ad_rewarded == null) {
            ad_rewarded = new AdiveryListener();
            ad_rewarded.OnError += v_ad_rewarded_error;   // Handling ad loading error
            ad_rewarded.OnRewardedAdLoaded += v_ad_rewarded_loaded;  // Handling ad loaded event
            ad_rewarded.OnRewardedAdClosed += v_ad_rewarded_closed;  // Handling ad closed event
            
            Adivery.AddListener(ad_rewarded);
        }
    }
    
    void v_ad_rewarded_loaded(object caller, string s_ad_id) {
    }

    void v_ad_rewarded_closed(object caller, AdiveryReward reward) {
        // Needs both a completed view and the armed flag; clearing the flag before granting means
        // a repeated close event grants nothing.
        if (reward.IsRewarded && PlayerPrefs.GetInt("pp_ad_rewarded") >= 1) {
            PlayerPrefs.SetInt("pp_ad_rewarded", 0);

            its_controller.instance.v_taps(1);
        }
    }
    
    void v_ad_rewarded_error(object caller, AdiveryError error) {
        Debug.Log("placement : " + error.PlacementId + " error : " + error.Reason);
    }

    public void v_ad_rewarded_show() {
        if (Adivery.IsLoaded(s_ad_rewarded)) {
            Adivery.Show(s_ad_rewarded);
        } else {
            // With no rewarded ad ready, nothing is shown; a new preparation is made, and the
            // player must try again.
            v_ad_rewarded();
        }
    }
}
