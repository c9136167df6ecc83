/*
 * Sets up edge cases of the rules the player-facing flows depend on: level unlocking and its cap,
 * the rate prompt counter, reward payment, the interaction bar's timing, conversation paging and
 * stored consent. Each test reaches its case by writing prefs or calling component methods
 * directly, then checks prefs, component state or the log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on, related cases together.
public class RuleTests : GameTest
{
    [Fact]
    public void LevelComplete_UnlocksForwardOnlyAndNotPastTen()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 5);
        StartLevel(3);
        UIController.UC.LevelComplete();
        // Replaying level 3 while 5 levels are open changes nothing; finishing level 5 opens 6,
        // and finishing level 10 keeps the count at 10.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
        SceneManager.LoadScene(5);
        Engine.Pass(0.1f);
        UIController.UC.LevelComplete();
        Assert.Equal(6, PlayerPrefs.GetInt("LevelsUnlocked"));
        PlayerPrefs.SetInt("LevelsUnlocked", 10);
        SceneManager.LoadScene(10);
        Engine.Pass(0.1f);
        UIController.UC.LevelComplete();
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void RewardComplete_OpensUpToTheLastLevel()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 9);
        Scenes.Start();
        Do("Play", "wait 6", "Unlock Next");
        // From 9, Unlock Next reaches 10, and pressing it again stays at 10.
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Get<Button>("Level 10").interactable);
        Do("Unlock Next");
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void RateUs_CountsToTheFourthCallAndSkipsCountingAtTheSecondLevel()
    {
        Scenes.Start();
        for (int played = 1; played <= 3; played++)
        {
            SC_Manager.SC_Instance.RateUsPanelEvent();
            // Each of the first three calls adds one to the count; the fourth resets it to 0 and
            // shows the prompt.
            Assert.Equal(played, PlayerPrefs.GetInt("PlayedLevelsCount"));
        }
        SC_Manager.SC_Instance.RateUsPanelEvent();
        Assert.Equal(0, PlayerPrefs.GetInt("PlayedLevelsCount"));
        Assert.True(Shown("Rate Us"));
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        SC_Manager.SC_Instance.RateUsPanelEvent();
        // With two levels open the call shows the prompt without counting, so the count stays at
        // 0.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayedLevelsCount"));
    }

    [Fact]
    public void GiveReward_PaysOnceAndOnlyForMoney()
    {
        StartLevel(2);
        Do("Next", "OK");
        RewardedAdManager rewards = Get<RewardedAdManager>("RewardedAdManager");
        rewards.ShowRewardedAd(2);
        Do("wait 1.1");
        // Reward type 2 pays no cash, and type 1 plus a second GiveReward coroutine still pays
        // only 50.
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        rewards.ShowRewardedAd(1);
        rewards.StartCoroutine(rewards.GiveReward());
        Do("wait 1.1");
        Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void InteractionBar_FillsInFiveSecondsDrainsAndCompletesOnce()
    {
        StartLevel(2);
        Do("Next", "OK", "enter Table");
        int completions = 0;
        Get<InteractableObject>("Table").WorkDone_Events.AddListener(() => completions++);
        Image bar = UIController.UC.LB_LoadingBarImage;
        Do("hold Interact", "wait 2");
        // The bar fills at a fifth per second, so two seconds gives about 0.4, with room for frame
        // steps.
        Assert.InRange(bar.fillAmount, 0.38f, 0.42f);
        Do("release Interact", "wait 0.1");
        // Released, it drains faster than it fills: between 0.1 and 0.3 after 0.1 seconds, then
        // empty, hidden and silent by 0.4 seconds.
        Assert.InRange(bar.fillAmount, 0.1f, 0.3f);
        Do("wait 0.3");
        Assert.Equal(0f, bar.fillAmount);
        Assert.False(Shown("LB_LoadingBarBG"));
        Assert.False(Get<AudioSource>("Table").isPlaying);
        Do("hold Interact", "wait 4.8");
        // 4.8 seconds of holding is not enough; at 5.2 seconds the work completes, and a further
        // second adds no second completion.
        Assert.Equal(0, completions);
        Do("wait 0.4", "wait 1");
        Assert.Equal(1, completions);
    }

    [Fact]
    public void Conversation_OnePageHidesNextAndPagingStopsAtTheEnd()
    {
        Scenes.Start();
        SceneManager.LoadScene(2);
        Engine.Frame();
        TriggerActionScript_Old intro = UIController.UC.Tutorial_Intro_Panel.GetComponent<TriggerActionScript_Old>();
        // Swapping in a single page one frame after loading makes the intro run with only that
        // page.
        intro.PointText = new[] { "Only page" };
        Do("wait 1");
        Assert.False(Shown("Next"));
        Assert.True(Get<Button>("OK").interactable);
        // Paging past the last page keeps its text in place.
        intro.UpdatePointText();
        Do("wait 1");
        Assert.Equal("Only page", Get<Text>("Story").text);
    }

    [Fact]
    public void Consent_StoredChoiceBranches()
    {
        // A later launch after Yes starts the SDKs with consent; after No, without, and the refusal stays stored.
        Scenes.Start();
        Assert.Contains("Consent Given as True", Log);
        Assert.False(Shown("Consent"));

        // Storing a refusal and restarting acts as a later launch, which must start the SDK
        // without consent and keep the stored 0.
        PlayerPrefs.SetInt("setConsent", 0);
        Engine.Reset();
        Scenes.Start();
        Assert.Contains("ConsoliAds initialized, consent False", Log);
        Assert.DoesNotContain("Consent: Yes pressed", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("setConsent"));

        // Decline refuses but leaves the prompt pending.
        PlayerPrefs.DeleteAll();
        // Decline stores a refusal while the prompt still counts as pending.
        Click(Get<ConsentScript>("ConsentScript").dialog, "Decline");
        Assert.True(ConsentScript.showConsent());
        Assert.False(ConsentScript.getuserconsent());
    }
}
