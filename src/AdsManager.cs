/*
 * Wraps Google Mobile Ads and Firebase Analytics behind one scene object that other code reaches
 * through the static instance. AllAdsInit stores the consent flag and starts SDK setup. When the
 * Mobile Ads SDK finishes initializing, its callback requests an interstitial and a rewarded ad.
 * ShowAdmobInterstitial plays the cached interstitial, requests the next one at once, then starts
 * a three-second check of the adfail flag. The ad objects are static, so every AdsManager shares
 * them.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Read by waitToCallFail three seconds after a show, and reset there afterward.
    /// </summary>
    bool adfail;

    /// <summary>
    /// Assigned in Awake, so callers reach the last AdsManager to wake.
    /// </summary>
    public static AdsManager instance;
    public static bool userConsent;

    /// <summary>
    /// Selects the branch taken when no interstitial is ready or the post-show check sees a
    /// failure.
    /// </summary>
    public enum ShowOnFail
    {
        CallVungle
    }
    public ShowOnFail OnAdmobFail;

    [Header("Admob Ids")]
    public string AdmobAppId;
    public string AdmobInterstitialId;
    public string AdmobBannerId;
    public string AdMobBannerLargeID;
    public string RewardedVideoID;
    [Header("Vungle Ids")]

    public string androidAppID;
    public string PlacementIds;

    static InterstitialAd interstitial;
    public static RewardedAd rewardedAd;
    static BannerView admobBanner;
    static BannerView admobBannerLarge;

    private void Awake()
    {
        instance = this;
    }
    #region Firebase Call

    public void Progession_Level_Start()
    {
        // Logs the level about to be played as the stored Level plus one, so a stored 4 reports
        // "5" and a missing key reports "2".
        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelStart,
            new Firebase.Analytics.Parameter(
            Firebase.Analytics.FirebaseAnalytics.ParameterLevel, (PlayerPrefs.GetInt("Level", 1) + 1).ToString()));
    }
    public void Progession_Level_Complete()
    {
        // Reports the stored Level unchanged, defaulting to 0, so it is one less than
        // Progession_Level_Start sends for the same stored value.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelEnd,
            new Firebase.Analytics.Parameter("success", "1"),
        new Firebase.Analytics.Parameter("level", (PlayerPrefs.GetInt("Level", 0)).ToString()));
    }
    public void Progession_Level_Failed()
    {
        // Uses a custom event name rather than a predefined Firebase event, and passes success as
        // the integer 0.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("LevelInfo",
            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterSuccess, 0),
            new Firebase.Analytics.Parameter("level", (PlayerPrefs.GetInt("Level", 0)).ToString()),
            new Firebase.Analytics.Parameter("Result", "Fail"),
            new Firebase.Analytics.Parameter("Quit", "1"));
    }

    public void GameAnaCall()
    {
    }
    #endregion
    public void AllAdsInit(bool userconsent_new)
    {
        // Stored before InitializeAdmob runs because that method branches on it.
        userConsent = userconsent_new;
        Vungleinit();
        InitializeAdmob();
    }
    public void RemoveLogs()
    {
    }

    #region Vungle
    public void Vungleinit()
    {
    }
    public void VungleShow()
    {
    }


    #endregion


    #region Admob_Interstitial

    public void InitializeAdmob()
    {
        Debug.Log("GoogleMobileAds InitializeAdmob");

        // Marks the editor simulator as a test device, so requests made from it receive test ads.
        List<string> deviceIds = new List<string>() { AdRequest.TestDeviceSimulator };

        RequestConfiguration requestConfiguration = new RequestConfiguration.Builder().SetTestDeviceIds(deviceIds).build();
        GoogleMobileAds.Api.MobileAds.SetRequestConfiguration(requestConfiguration);

        if (userConsent == false)
        {
            try
            {
                // Ads are requested from the completion callback so that no request runs before
                // the SDK is ready. Exceptions thrown by Initialize are discarded.
                GoogleMobileAds.Api.MobileAds.Initialize(initStatus =>
                {
                    RequestInterstitial();
                    RequestBanner();
                    RequestRewardedVideoAd();
                    InitAdmobLarge();
                    ABanner();
                    ABannerLarge();
                });
            }
            catch { }
        }
        else
        {
            try
            {
                GoogleMobileAds.Api.MobileAds.Initialize(initStatus =>
                {
                    RequestInterstitial();
                    RequestBanner();
                    RequestRewardedVideoAd();
                    InitAdmobLarge();
                    ABanner();
                    ABannerLarge();
                });
            }
            catch { }
        }
    }
    public void RequestInterstitial()
    {
        Debug.Log("GoogleMobileAds RequestInterstitial");

        // Builds the interstitial on first use; later calls only load a new ad into the same
        // object.
        if (interstitial == null)
            interstitial = new GoogleMobileAds.Api.InterstitialAd(AdmobInterstitialId);

        interstitial.LoadAd(createAdRequest());
    }
    public void RequestRewardedVideoAd()
    {
        Debug.Log("GoogleMobileAds RequestRewardedVideoAd");

        // A rewarded ad shows once, so each request loads a new one.
        rewardedAd = new RewardedAd(RewardedVideoID);
        rewardedAd.LoadAd(createAdRequest());
    }
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void ShowAdmobInterstitial()
    {
        // The null check covers a call made before the initialization callback has created the ad.
        bool isLoaded = interstitial != null && interstitial.IsLoaded();
        Debug.Log("GoogleMobileAds Start : " + isLoaded);

        if (isLoaded)
        {
            try
            {
                interstitial.Show();
                Debug.Log("GoogleMobileAds ShowAdmobInterstitial");
                // Preloads the next interstitial right after the show.
                RequestInterstitial();
            }
            catch { }
            // Starts even when Show threw, because the catch swallows the exception.
            StartCoroutine(waitToCallFail());
        }
        else
        {
            Debug.Log("GoogleMobileAds ADS NOT READY");
            switch (OnAdmobFail)
            {
                case ShowOnFail.CallVungle:

                    break;
                default:
                    break;
            }
        }
    }
    IEnumerator waitToCallFail()
    {
        // Waits three seconds of scaled time, so the wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(3f);
        if (adfail)
        {
            switch (OnAdmobFail)
            {
                case ShowOnFail.CallVungle:
                    Debug.Log("GoogleMobileAds AdFailed");
                    
                    break;
                default:
                    break;
            }

        }
        // Reset whether or not a failure was seen, so each show starts with a cleared flag.
        adfail = false;
    }



    #endregion

    #region Banner
    public void RequestBanner()
    {
    }
    public void InitAdmobBanner()
    {
        ABanner();
    }
    public void ShowAdmobBanner()
    {
        // Exceptions from the banner call are discarded, so a banner failure does not reach the
        // caller.
        try { MAX.ShowBanner();} catch { }
    }
    public void ShowAdmobBannerLarge()
    {
        InitAdmobLarge();
    }
    public void InitAdmobLarge()
    {
        ABannerLarge();

    }

    void ABannerLarge()
    {
    }
    void ABanner()
    {
    }
    public void HideAdmobBanner()
    {
        try { MAX.HideBanner(); } catch { }
    }

    public void Firebasecall() { }

    public void hidebannerLarge()
    {
    }
    public void HidebannerSmall()
    {
    }
    #endregion

    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }
    public void HandleAdLoaded_Large(object sender, EventArgs args)
    {
    }
    public void HandleAdFailedToLoad_Large(object sender, AdFailedToLoadEventArgs args)
    {

    }

}
