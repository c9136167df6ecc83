/*
 * Plays the game's scenes as a player would, on the fresh engine and empty prefs that the GameTest
 * base sets up before each test. Tests begin on the menu with Scenes.Start or inside a level with
 * StartLevel, step through actions and timed waits with Do, and check shown objects, stored prefs
 * and the captured console log. Ads, analytics and opened pages are checked only through the exact
 * lines they write to that log. Most level tests press Next and OK first, because every level
 * opens frozen behind its intro panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job, played as the player plays it on the example's scenes.
public class JobTests : GameTest
{
    [Fact]
    public void ConsentAtLaunch()
    {
        // Deleting prefs removes the Yes answer that the base constructor stored, so Scenes.Start
        // meets a first launch and shows the dialog.
        PlayerPrefs.DeleteAll();
        Scenes.Start();
        // First launch: the dialog waits for the player's choice with play frozen, and no ad SDK starts.
        Assert.True(Shown("Consent"));
        // A time scale of 0 freezes play while the choice is pending.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("initialized", Log);
        Do("Privacy Link");
        Assert.Contains("OpenURL http://gamestudio.example/privacy.html", Log);
        Do("No");
        // No stores 0 as the consent and starts the ad SDK without consent, which then closes the
        // dialog and unfreezes play.
        Assert.Equal(0, PlayerPrefs.GetInt("setConsent"));
        Assert.Contains("ConsoliAds initialized, consent False", Log);
        Assert.False(Shown("Consent"));
        Assert.Equal(1f, Time.timeScale);

        // Reopening the dialog from settings keeps the stored refusal until Yes overwrites it with
        // 1.
        Do("wait 1", "Consent Settings");
        Assert.True(Shown("Consent"));
        Assert.Equal(0, PlayerPrefs.GetInt("setConsent"));
        Do("Yes");
        Assert.Equal(1, PlayerPrefs.GetInt("setConsent"));
        Assert.Contains("MobileAds initialized", Log);
    }

    [Fact]
    public void AdsStartWithTheConsent()
    {
        // The stored Yes from the base constructor lets start-up load both ads without showing a
        // dialog.
        Scenes.Start();
        Assert.Contains("AdMob interstitial loaded: admob-interstitial", Log);
        Assert.Contains("AdMob rewarded ad loaded: admob-rewarded", Log);
        AdsManager.instance.ShowAdmobInterstitial();
        Assert.Contains("AdMob interstitial shown", Log);
        AdsManager.instance.ShowAdmobInterstitial();
        Assert.DoesNotContain("GoogleMobileAds ADS NOT READY", Log);
        // Splitting the log on a phrase gives one more piece than there are matches, so Length - 1
        // counts the showings; two means the second call showed an ad as well.
        Assert.Equal(2, Log.Split("AdMob interstitial shown").Length - 1);
        AdsManager.instance.ShowAdmobBanner();
        Assert.Contains("MAX banner shown", Log);
        // Six seconds lets the menu finish opening level select, where the first interstitial
        // break is logged.
        Do("Play", "wait 6");
        Assert.Contains("ConsoliAds interstitial at break 1", Log);

        // With ads turned off in "ShowAds", the menu's breaks show none.
        PlayerPrefs.SetInt("ShowAds", 1);
        Do("Back", "wait 2", "Play", "wait 6");
        Get<MainMenuController>("MainMenuController").CallMainMenuAd();
        // Only break 1 from the first trip was logged; the second trip and the direct
        // CallMainMenuAd call add none.
        Assert.Equal(1, Log.Split("ConsoliAds interstitial at break").Length - 1);
    }

    [Fact]
    public void AnalyticsEvents()
    {
        Scenes.Start();
        Do("Play");
        Assert.Contains("Firebase event MainMenu_PlayClicked", Log);
        // Loading build index 2 directly and passing 0.1 seconds starts a level without using the
        // level select.
        SceneManager.LoadScene(2);
        Engine.Pass(0.1f);
        Assert.Contains("Firebase event level_start (level=2)", Log);
        Do("Next", "OK", "Pause");
        Assert.Contains("Firebase event Level2_PauseClicked", Log);
        // Entering the Water zone fails the level and logs a fail event with Quit=1.
        Do("Resume", "enter Water");
        Assert.Contains("Firebase event LevelInfo (success=0, level=0, Result=Fail, Quit=1)", Log);
    }

    [Fact]
    public void MainMenu()
    {
        Scenes.Start();
        Assert.True(Shown("Play"));
        Do("Play", "wait 6");
        Assert.True(Shown("LSPanel"));
        Assert.False(Shown("MMPanel"));
        Do("Back", "wait 2");
        Assert.True(Shown("Play"));
        Assert.False(Shown("LSPanel"));

        Do("More Games", "Rate", "Privacy Policy");
        // Each of the three buttons logs an OpenURL line rather than leaving the game.
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=0000000000000000000", Log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.virtual.mother.family.simulator", Log);
        Assert.Contains("OpenURL http://gamestudio.example/privacy.html", Log);

        bool quit = false;
        Action onQuit = () => quit = true;
        // Exit is observed through the static quitting event, and the handler is removed right
        // after so it does not outlive this test.
        Application.quitting += onQuit;
        Do("Exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void LevelSelect()
    {
        Scenes.Start();
        // With fresh prefs only level 1 is open, so the Level 2 button logs a message instead of
        // loading.
        Do("Play", "wait 6", "Level 2");
        Assert.Contains("Level 2 is locked", Log);
        Do("Unlock Next");
        // Unlock Next opens exactly one more level: 2 becomes clickable while 3 stays locked.
        Assert.True(Get<Button>("Level 2").interactable);
        Assert.False(Get<Button>("Level 3").interactable);
        Do("Unlock All");
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
        // Level button n loads build index n, here 10, after about four seconds, and the load logs
        // break 2.
        Do("Level 10", "wait 4.1");
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("ConsoliAds interstitial at break 2", Log);
    }

    [Fact]
    public void Settings()
    {
        Scenes.Start();
        Do("Settings", "Low");
        // The default of -1 tells an unset key apart from Low's stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Graphics", -1));
        // The chosen quality button is disabled, and choosing the other one enables it again.
        Assert.False(Get<Button>("Low").interactable);
        Do("High");
        Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
        Assert.True(Get<Button>("Low").interactable);
        Assert.False(Get<Button>("High").interactable);
        // Pressing Settings again toggles the panel closed.
        Do("Settings");
        Assert.False(Shown("SettingsPanel"));
    }

    [Fact]
    public void LevelStart()
    {
        StartLevel(2);
        Assert.Equal(0f, Time.timeScale);
        // Exactly one control scheme is shown, either the steering wheel or the buttons.
        Assert.NotEqual(Shown("steerUI_Car"), Shown("buttonUI_Car"));
        Assert.Contains("MAX banner hidden", Log);
        Assert.Contains("Firebase event level_start", Log);
        Assert.True(Get<Camera>("PlayerCamera").enabled);
        Assert.True(Shown("IntroPanel"));

        // Resetting between loads gives level 1 a clean start inside the same test.
        Engine.Reset();
        StartLevel(1);
        // Level 1 first plays a cutscene with the player camera off, and only after it ends about
        // three seconds later do the camera and intro panel appear.
        Assert.True(Shown("Cutscene"));
        Assert.False(Shown("IntroPanel"));
        Assert.False(Get<Camera>("PlayerCamera").enabled);
        Do("wait 3");
        Assert.False(Shown("Cutscene"));
        Assert.True(Shown("IntroPanel"));
        Assert.True(Get<Camera>("PlayerCamera").enabled);
    }

    [Fact]
    public void IntroConversation()
    {
        StartLevel(2);
        Do("wait 3");
        Assert.Equal("Welcome home. Your family needs you today.", Get<Text>("Story").text);
        Do("Next", "wait 3");
        Assert.Equal("Go to the table and finish the work there.", Get<Text>("Story").text);
        // On the last page Next is hidden, so only OK remains; OK closes the panel, unfreezes play
        // and unlocks player input.
        Assert.False(Shown("Next"));
        Do("OK");
        Assert.False(Shown("IntroPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Get<vThirdPersonInput>("Player").lockInput);
    }

    [Fact]
    public void PauseAndResume()
    {
        StartLevel(2);
        Do("Next", "OK", "Pause");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        // Pausing both freezes time and locks player input, and Resume undoes both.
        Assert.True(Get<vThirdPersonInput>("Player").lockInput);
        Assert.Contains("ConsoliAds interstitial at break 3", Log);
        Do("Resume");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Get<vThirdPersonInput>("Player").lockInput);
    }

    [Fact]
    public void InventoryAndSteering()
    {
        StartLevel(2);
        Do("Next", "OK", "Inventory");
        Assert.True(Shown("InventoryPanel"));
        Assert.Equal(0f, Time.timeScale);
        // Closing the details leaves the inventory open and frozen until Close Inventory resumes
        // play.
        Do("Close Details");
        Assert.False(Shown("Detail 1"));
        Do("Close Inventory");
        Assert.False(Shown("InventoryPanel"));
        Assert.Equal(1f, Time.timeScale);

        bool steering = Shown("steerUI_Car");
        Do("Steer Mode");
        // Steer Mode swaps the shown control scheme while keeping exactly one visible.
        Assert.NotEqual(steering, Shown("steerUI_Car"));
        Assert.NotEqual(Shown("steerUI_Car"), Shown("buttonUI_Car"));
    }

    [Fact]
    public void InteractionBarCompletesTheTable()
    {
        StartLevel(2);
        Do("Next", "OK", "enter Table");
        Assert.True(Shown("Interact"));
        // Holding Interact inside the table zone shows the loading bar and plays the table's
        // sound; after five seconds the work completes and both are hidden behind the complete
        // panel.
        Do("hold Interact");
        Assert.True(Shown("LB_LoadingBarBG"));
        Assert.True(Get<AudioSource>("Table").isPlaying);
        Do("wait 5.1");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.False(Shown("Interact"));
        Assert.False(Shown("LB_LoadingBarBG"));
    }

    [Fact]
    public void LevelCompleteAndFailed()
    {
        StartLevel(2);
        Do("Next", "OK");
        UIController.UC.LevelComplete();
        // The direct LevelComplete call gets one frame to update the panels, while LevelFailed
        // below shows its panel without one.
        Engine.Frame();
        Assert.True(Shown("LevelCompletePanel"));
        Assert.False(Shown("InGameUI"));
        // Completing level 2 unlocks level 3 and counts one played level.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayedLevelsCount"));
        Assert.Contains("ConsoliAds interstitial at break 4", Log);
        Assert.Contains("Firebase event level_end (success=1, level=0)", Log);

        UIController.UC.LevelFailed();
        Assert.True(Shown("LevelFailedPanel"));
    }

    [Fact]
    public void NextRestartAndMainMenu()
    {
        StartLevel(2);
        Do("Next", "OK");
        UIController.UC.LevelComplete();
        // After Next, the loading screen is still up at 4.9 seconds; shortly after, the menu scene
        // at index 0 is active and level 3 is open in the selection.
        Do("Next", "wait 4.9");
        Assert.True(Shown("Loading"));
        Do("wait 1.2", "Play", "wait 6");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Get<Button>("Level 3").interactable);

        SceneManager.LoadScene(2);
        Engine.Pass(0.1f);
        UIController first = UIController.UC;
        Do("Next", "OK", "Pause", "Restart", "wait 0.1");
        // Restart reloads the scene, so the static UC now refers to a new controller and the intro
        // runs again.
        Assert.NotSame(first, UIController.UC);
        Assert.True(Shown("IntroPanel"));
        Do("Next", "OK", "Pause", "Main Menu", "wait 1");
        Assert.True(Shown("MMPanel"));
    }

    [Fact]
    public void RateUsPrompt()
    {
        // Finishing a level while two are open asks for a rating, and the prompt stays until answered.
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        StartLevel(2);
        // The instance is kept because GameObject.Find cannot find an object once it is inactive,
        // so the hidden root is checked through this reference.
        SC_Manager rateUs = SC_Manager.SC_Instance;
        UIController.UC.LevelComplete();
        Assert.True(Shown("Rate Us"));
        Do("Not Now", "wait 1");
        Assert.False(rateUs.RPU_Root.activeSelf);

        // Completing level 2 raised the unlocked count, so it is set back to 2 for the prompt to
        // show again.
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        rateUs.RateUsPanelEvent();
        Do("Rate Us", "wait 1.1");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.virtual.mother.family.simulator", Log);
        // After Rate Us has been chosen, later events no longer show the prompt.
        rateUs.RateUsPanelEvent();
        Assert.False(Shown("Rate Us"));
    }

    [Fact]
    public void RewardedCash()
    {
        StartLevel(2);
        Do("Next", "OK", "Watch Ad", "wait 1.1");
        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("50", Get<Text>("Cash").text);
        Do("Watch Ad", "wait 1.1");
        // Each finished rewarded ad adds another 50 to the stored cash.
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TriggerZone()
    {
        StartLevel(2);
        Do("Next", "OK");
        TriggerActionScript_Old water = Get<TriggerActionScript_Old>("Water");
        int exits = 0;
        water.TriggerExit_Events.AddListener(() => exits++);
        GameObject stranger = new GameObject("Stranger");
        // A collider on an object other than the player enters and leaves without failing the
        // level or firing exit events.
        water.OnTriggerEnter(stranger.AddComponent<Collider>());
        water.OnTriggerExit(stranger.GetComponent<Collider>());
        Assert.False(Shown("LevelFailedPanel"));
        Assert.Equal(0, exits);

        Do("enter Water");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.True(Get<AudioSource>("Water").isPlaying);
        // Only the player's exit fires the exit events, once.
        Do("leave Water");
        Assert.Equal(1, exits);
    }
}
