// Stand-ins for the ad and analytics services (Google Mobile Ads, Firebase Analytics, ConsoliAds, MAX, AMenu):
// not the real SDKs. They serve no ads and send nothing; they print what they are asked and call back as the
// SDKs do, so that the game's code runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus { }

    public static class MobileAds
    {
        public static void SetRequestConfiguration(RequestConfiguration requestConfiguration) =>
            Console.WriteLine("MobileAds test devices: " + string.Join(", ", requestConfiguration.testDeviceIds));

        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            Console.WriteLine("MobileAds initialized");
            // The completion callback runs at once inside Initialize here; the real SDK calls it
            // later, once initialization finishes.
            initCompleteAction(new InitializationStatus());
        }
    }

    public class RequestConfiguration
    {
        internal List<string> testDeviceIds;

        public class Builder
        {
            List<string> testDeviceIds = new List<string>();
            public Builder SetTestDeviceIds(List<string> testDeviceIds) { this.testDeviceIds = testDeviceIds; return this; }
            public RequestConfiguration build() => new RequestConfiguration { testDeviceIds = testDeviceIds };
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>
        /// Loading succeeds at once here, as it does for RewardedAd below, so IsLoaded is true
        /// right after LoadAd. The real SDK loads asynchronously and the load can fail.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine("AdMob interstitial loaded: " + adUnitId); }
        public bool IsLoaded() => loaded;
        public void Show() { loaded = false; Console.WriteLine("AdMob interstitial shown: " + adUnitId); }
    }

    public class Reward : EventArgs { }

    public class RewardedAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<Reward> OnUserEarnedReward;
        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine("AdMob rewarded ad loaded: " + adUnitId); }
        public bool IsLoaded() => loaded;

        /// <summary>A shown ad counts as watched to the end, so the reward is earned.</summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine("AdMob rewarded ad shown and watched: " + adUnitId);
            OnUserEarnedReward?.Invoke(this, new Reward());
        }
    }

    public class BannerView { }
    public class AdFailedToLoadEventArgs : EventArgs { }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public const string ParameterLevel = "level";
        public const string ParameterSuccess = "success";

        public static void SetAnalyticsCollectionEnabled(bool enabled) => Console.WriteLine("Firebase collection enabled: " + enabled);
        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
        public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Console.WriteLine("Firebase event " + name + (parameters.Length > 0 ? " (" + string.Join(", ", parameters.Select(p => p.text)) + ")" : ""));
    }
}

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public void initialize(bool userConsent) => Console.WriteLine("ConsoliAds initialized, consent " + userConsent);
    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("ConsoliAds interstitial at break " + sceneIndex);
}

public static class MAX
{
    public static void ShowBanner() => Console.WriteLine("MAX banner shown");
    public static void HideBanner() => Console.WriteLine("MAX banner hidden");
}

public class AMenu
{
    public static AMenu mInstance = new AMenu();
    public void showRateAd(int index) => Console.WriteLine("AMenu rate ad " + index);
    public void showEmbbedAd() => Console.WriteLine("AMenu embedded ad shown");
    public void hideEmbbedAd() => Console.WriteLine("AMenu embedded ad hidden");
    public void exitGame() => UnityEngine.Application.Quit();
}
