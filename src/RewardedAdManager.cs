/*
 * Shows a loaded rewarded ad on request and, after the player earns the reward, waits one second
 * and adds 50 cash when the chosen reward type is money.
 */
using System.Collections;
using UnityEngine;

public class RewardedAdManager : MonoBehaviour
{
    public enum RewardType
    {
        none,
        isMoney,
        isItem,
        IsLevelUnlocked
    }
    public RewardType rewardType;
    public static bool isAdAvailable;
    private GameManager gm;

    void Start()
    {
        gm = GameManager.GM;
    }
    public void ShowRewardedAd(int type)
    {
        // The int is cast directly to the enum, so 1 selects isMoney, and no range check is made.
        rewardType = (RewardType) type;
        if (AdsManager.rewardedAd != null && AdsManager.rewardedAd.IsLoaded())
        {
            AdsManager.rewardedAd.OnUserEarnedReward += (sender, reward) =>
            {
                isAdAvailable = true;
                StartCoroutine(GiveReward());
            };
            AdsManager.rewardedAd.Show();
            // A new ad is requested right after showing this one.
            AdsManager.instance.RequestRewardedVideoAd();
        }
    }

    public IEnumerator GiveReward()
    {
        yield return new WaitForSeconds(1);
        // Only isMoney pays out; other types leave isAdAvailable set and rewardType unchanged.
        if (isAdAvailable && rewardType == RewardType.isMoney)
        {
            gm.AddCash(50);
            rewardType = RewardType.none;
            isAdAvailable = false;
        }
    }
}
