/*
 * Drives the main-menu and level-select screens of a Unity scene. Start restores the
 * unlocked-level count from PlayerPrefs, enables that many level buttons and plays the menu item
 * animations. Button handlers play a click sound, log a Firebase Analytics event and start
 * coroutines. These coroutines pair fade animations, a loading panel and ads with fixed waits
 * before switching panels or loading a scene by build index. The "LevelsUnlocked" PlayerPrefs key
 * is the shared state: Start, RewardComplete and UnlockedAllLevels read or write it and set the
 * matching buttons interactable. The interstitial calls run only while the "ShowAds" key reads 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Firebase.Analytics;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start, so it stays null until a Start has run and other scripts
    /// must not read it earlier.
    /// </summary>
    public static MainMenuController MMC;
    /// <summary>
    /// Number of level buttons, counted from index 0, that are made interactable. It is loaded with
    /// a default of 1, so the first level is open on a fresh install.
    /// </summary>
    public int LevelsUnlocked;
    public AudioClip Button_Sound;
    public GameObject[] MMItems;
    public GameObject MMPanel;
    public GameObject[] LSItems;
    public GameObject LSPanel;
    public GameObject FadePanel;
    /// <summary>
    /// Level buttons in order; button i is enabled when i is below the unlocked count.
    /// </summary>
    public GameObject[] allLevels;
    public GameObject loading;
    public GameObject NG_Splash;
    public GameObject SettingsPanel;
    public Button lowQ, highQ;
    public int graphicsQuality;

    public static bool DirectLS = false;
    /// <summary>
    /// Static so the chosen level number is still readable after LoadingLevel switches scenes.
    /// </summary>
    public static int currentLevel;

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
        MMC = GetComponent<MainMenuController>();
        // 1024x576 is a 16:9 size, and true requests fullscreen.
        Screen.SetResolution(1024, 576, true);
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        for (int i = 0; i < MMItems.Length; i++)
        {
            // Invoke schedules PlayAnim on each item after that item's own delay, so the items can
            // animate in staggered.
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }
    }

    #region MainMenu_Buttons

    public void CallMainMenuAd()
    {
        StartCoroutine(MainMenuAd());
    }

    public IEnumerator MainMenuAd()
    {
        Debug.Log("Main MEnu");
        // PlayerPrefs.GetInt returns 0 for a missing key, so the interstitial shows unless ShowAds
        // was stored as nonzero.
        if (PlayerPrefs.GetInt("ShowAds") == 0)
        {
            // The zero-second wait moves the ad call out of the frame in which the coroutine was
            // started.
            yield return new WaitForSeconds(0f);
            ConsoliAds.Instance.ShowInterstitial(0);
        }
    }

    public void PlayButton()
    {
        AMenu.mInstance.showRateAd(1);
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        // Started by name, so the string must match the coroutine method on this component
        // exactly.
        StartCoroutine("MMToLS");
        FirebaseAnalytics.LogEvent("MainMenu_PlayClicked");
    }

    public void More()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        FirebaseAnalytics.LogEvent("MainMenu_Moreclicked");
    }

    public void Rate()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.virtual.mother.family.simulator");
        FirebaseAnalytics.LogEvent("MainMenu_RateClicked");

    }

    public void NinjaWarLord()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
    }

    public void PrivacyPolicy()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://gamestudio.example/privacy.html");
    }
    #region CanvasPanelSwitching

    /// <summary>
    /// Timeline in seconds: a fade at 0. At 1, a second fade, the loading ad, and the loading panel
    /// replacing the main menu. At 4, a third fade. At 5, level select replaces the loading panel
    /// under a last fade.
    /// </summary>
    public IEnumerator MMToLS()
    {
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine("loading1Ad");
        loading.SetActive(true);
        MMPanel.SetActive(false);
        yield return new WaitForSeconds(3f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        //  PANELS SWITCHING
        LSPanel.SetActive(true);
        loading.SetActive(false);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }

    public IEnumerator loading1Ad()
    {
        yield return new WaitForSeconds(0f);
        if (PlayerPrefs.GetInt("ShowAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }

        Debug.Log("Loading 1");
    }
    public void ExitFromMain() 
    {
        AMenu.mInstance.exitGame();

    }

    public void BackToMM()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("LSToMM");
    }

    public IEnumerator LSToMM()
    {
        for (int i = 0; i < LSItems.Length; i++)
        {
        }
        // The panels switch one second after the fade call, and then the main-menu items replay
        // their entry animations.
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        LSPanel.SetActive(false);
        MMPanel.SetActive(true);

        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void LoadLevel(int levelno)
    {
        AMenu.mInstance.showRateAd(1);
        // Stored before the coroutine starts, so it already holds the number when the next scene
        // opens.
        currentLevel = levelno;
        // levelno is passed as the single argument that the string form of StartCoroutine allows.
        StartCoroutine("LoadingLevel", levelno);
        FirebaseAnalytics.LogEvent("MainMenu_LoadLevel_" + levelno);
        AdsManager.instance.HideAdmobBanner();
    }

    /// <summary>
    /// levelno is used as a scene build index; LoadLevel(3), for example, starts loading build
    /// index 3 after 1 + 1 + 2 = 4 seconds of waits.
    /// </summary>
    public IEnumerator LoadingLevel(int levelno)
    {
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        LSPanel.SetActive(false);
        MMPanel.SetActive(false);
        loading.SetActive(true);
        AMenu.mInstance.showEmbbedAd();

        yield return new WaitForSeconds(1f);
        StartCoroutine("loading2Ad");
        yield return new WaitForSeconds(2f);
        // The async operation is not awaited, so the next two calls run in the same frame the load
        // starts, before the new scene appears.
        SceneManager.LoadSceneAsync(levelno);
        AMenu.mInstance.hideEmbbedAd();
        AMenu.mInstance.showRateAd(1);

    }

    public IEnumerator loading2Ad()
    {
        yield return new WaitForSeconds(0f);
        if (PlayerPrefs.GetInt("ShowAds") == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        Debug.Log("Loading 2");
    }
    public void RewardComplete()
    {
        // Rewards stop once every level is open. With 10 levels, rewards raise the count from 1
        // up to 10.
        if (LevelsUnlocked < allLevels.Length)
        {
            Debug.Log("RewardComplete" + PlayerPrefs.GetInt("LevelsUnlocked", 1));
            // The increment uses the stored value rather than the field, then reloads the field
            // from it; stored 3 becomes 4, and buttons 0 to 3 are enabled.
            PlayerPrefs.SetInt("LevelsUnlocked", PlayerPrefs.GetInt("LevelsUnlocked", 1) + 1);
            Debug.Log("afterRewardComplete" + PlayerPrefs.GetInt("LevelsUnlocked", 1));
            LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
            Debug.Log(LevelsUnlocked);
            for (int i = 0; i < LevelsUnlocked; i++)
            {
                allLevels[i].GetComponent<Button>().interactable = true;
            }
        }
    }


    #endregion

    #region LevelSelectButtons

    public void UnlockedAllLevels()
    {
        // Storing the array length makes the next Start enable every level button.
        PlayerPrefs.SetInt("LevelsUnlocked", allLevels.Length);
        for (int i = 0; i < allLevels.Length; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }
    }

    #endregion

    #region Settings
    public void Settings()
    {
        SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

    }
    public void LowQ()
    {
        PlayerPrefs.SetInt("Graphics", 0);
        // The button for the choice just saved is disabled, leaving only the other choice
        // clickable; HighQ mirrors this.
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics", 1);
        lowQ.interactable = true;
        highQ.interactable = false;
    }
    #endregion

    #endregion

}
