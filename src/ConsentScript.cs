/*
 * Gates game time and ad initialization on a consent choice stored in PlayerPrefs. While
 * "showConsent" is 0 or absent, Start pauses time and shows the dialog. Otherwise Start
 * initializes ConsoliAds and AdsManager with the stored "setConsent" flag. Yes and No record the
 * choice, resume time and initialize both with true or false. A "Coming_From_OtherScene" value of
 * 1 skips the dialog and initialization for that load, and is reset to 0 in Start and on quit.
 */
using UnityEngine;
using Firebase.Analytics;

public class ConsentScript : MonoBehaviour
{
    public string PrivacyLink; 
    public GameObject dialog;
    void Start()
    {
        if (showConsent())
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        Debug.Log(PlayerPrefs.GetInt("Coming_From_OtherScene"));
        // When the flag is 1, neither the dialog nor the ad SDKs are touched; the reset below lets
        // the next load run this block.
        if (PlayerPrefs.GetInt("Coming_From_OtherScene", 0) == 0)
        {
            Debug.Log(PlayerPrefs.GetInt("Coming_From_OtherScene", 0));
            dialog.SetActive(showConsent());
            if (!showConsent())
            {
                if(PlayerPrefs.GetInt("setConsent", 0) == 1)
                {
                    ConsoliAds.Instance.initialize(true);
                    AdsManager.instance.AllAdsInit(true);
                    Debug.Log("Consent Given as True");
                }
                else
                {
                    ConsoliAds.Instance.initialize(false);
                    AdsManager.instance.AllAdsInit(false);
                    Debug.Log("Consent Given as False");
                }
            }
            Debug.Log("Initailizing start called...");
        }
        if (PlayerPrefs.GetInt("Coming_From_OtherScene", 0) == 1)
        {
            PlayerPrefs.SetInt("Coming_From_OtherScene", 0);
        }
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public void openPrivacyPolicy()
    {
        // Marks the dialog as answered, so later Start calls skip it and use "setConsent", which
        // stays 0 unless Yes was pressed.
        PlayerPrefs.SetInt("showConsent", 1);
        Application.OpenURL(PrivacyLink);
    }
    
    public void ShowConsentDialog()
    {
        dialog.SetActive(true);
    }
    
    public void Yes()
    {
        dialog.SetActive(false);
        PlayerPrefs.SetInt("showConsent", 1);
        PlayerPrefs.SetInt("setConsent", 1);
        Time.timeScale = 1;
        Debug.Log("Consent: Yes pressed Consent Given "+PlayerPrefs.GetInt("setConsent", 0));
        ConsoliAds.Instance.initialize(true);
        AdsManager.instance.AllAdsInit(true);
        FirebaseAnalytics.LogEvent("UserConsent", "YesClicked", "ConsentScript");
    }
    
    public void No()
    {
        dialog.SetActive(false);
        PlayerPrefs.SetInt("showConsent", 1);
        PlayerPrefs.SetInt("setConsent", 0);
        Debug.Log("Consent: No pressed Consent Given "+ PlayerPrefs.GetInt("setConsent", 0));
        Time.timeScale = 1;
        ConsoliAds.Instance.initialize(false);
        AdsManager.instance.AllAdsInit(false);
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.LogEvent("UserConsent", "NoClicked", "ConsentScript");
    }

    /// <summary>
    /// Leaves "showConsent" unset, so the dialog appears again on the next Start; only ConsoliAds
    /// is initialized, not AdsManager.
    /// </summary>
    public void Decline()
    {
        dialog.SetActive(false);
        PlayerPrefs.SetInt("setConsent", 0);
        Debug.Log("Consent: Decline pressed Consent Given "+ PlayerPrefs.GetInt("setConsent", 0));
        Time.timeScale = 1;
        ConsoliAds.Instance.initialize(false);
    }

    /// <summary>
    /// True when the key is missing, since the default is 0.
    /// </summary>
    public static bool showConsent()
    {
        if(PlayerPrefs.GetInt("showConsent", 0) == 0)
        {
            return true;
        }
        return false;
    }

    public static bool getuserconsent()
    {
        // Any nonzero stored value counts as consent given.
        if (PlayerPrefs.GetInt("setConsent", 0) == 0)
        {
            return false;
        }
        return true;
    }
    void OnApplicationQuit()
    {
        if (PlayerPrefs.GetInt("Coming_From_OtherScene", 0) == 1)
        {
            PlayerPrefs.SetInt("Coming_From_OtherScene", 0);
        }
    }
}
