/*
 * Exercises the game's dialogs by instantiating each prefab from Resources under the UIRoot
 * object, setting its delegates, then stepping one frame so Start can wire the buttons before any
 * click. Shared counters for next, quit, success and fail record which delegate ran, and TapCloses
 * checks that a double tap still runs exactly one. Ad outcomes are queued with
 * Advertisement.ProvideForTest before the button that shows the ad is clicked. Closing is checked
 * through Unity's overloaded equality, where a destroyed component compares equal to null.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The round-end and offer dialogs nothing in the game opens, opened as a caller would: the prefab
// instantiated under the UI root, its delegates set, then a frame (Start wires the buttons).
public class DialogTests : GameTest
{
    /// <summary>
    /// Fields shared by every dialog in a test, so one sum shows whether any delegate ran and how
    /// many times.
    /// </summary>
    int next, quit, success, fail;

    static T Open<T>(string name) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>("Prefab/UI/Dialog/" + name);
        // The prefab is parented under the live UIRoot, so these tests need a scene that already
        // contains it.
        return UnityEngine.Object.Instantiate(prefab, GameObject.Find("UIRoot").transform).GetComponent<T>();
    }

    // A tap (and a second tap) on the button: one delegate runs once and the dialog is gone after the frame.
    void TapCloses(Component dialog, Button button)
    {
        // Summing all four counters lets one assertion cover whichever delegate the button is
        // bound to.
        int before = next + quit + success + fail;
        Host.Click(button);
        // The repeated click must be ignored, so the total rises by one and not two.
        Host.Click(button);
        Assert.Equal(before + 1, next + quit + success + fail);
        // Destroy takes effect at the end of the frame, so the dialog only reads as null after
        // this step.
        Host.Step();
        Assert.True(dialog == null);
    }

    [Fact]
    public void ContinuePanelQuitsOrContinuesByAdOrCoins()
    {
        StartGame();
        // Choice 0 quits, choice 1 watches an ad, and choice 2 pays coins, so the loop ends with
        // one fail and two successes.
        for (int choice = 0; choice < 3; choice++)
        {
            ContinuePanel panel = Open<ContinuePanel>("ContinuePanel");
            panel.successDelegate = () => success++;
            panel.failDelegate = () => fail++;
            Host.Step();
            Assert.Equal("Bonus", panel.adsButton.GetComponentInChildren<Text>().text);
            Button[] choices = { panel.quitButton, panel.adsButton.GetComponent<Button>(), panel.payCoinButton.GetComponent<Button>() };
            // Only the ad choice needs a queued result, which must be in place before the click
            // reaches Advertisement.Show.
            if (choice == 1) Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
            Host.Click(choices[choice]);
            Host.Step();
            Assert.True(panel == null);
        }
        Assert.Equal(1, fail);
        Assert.Equal(2, success);
        // The profile starts with 500 coins, as HomeTests asserts, and only the coin choice
        // charges ContinueCoinCost.
        Assert.Equal(500 - Scenes.ContinueCoinCost, Profile.CoinCount);
    }

    [Fact]
    public void WatchAdsDialogQuitsOrContinuesAfterTheAd()
    {
        StartGame();
        WatchAdsDialog dialog = OpenWatchAds();
        Assert.Equal("Watch ad", dialog.watchAdsButton.GetComponentInChildren<Text>().text);
        // Quitting runs failDelegate once, so fail is 1 when the ad path below adds a single
        // success.
        TapCloses(dialog, dialog.quitButton);

        dialog = OpenWatchAds();
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
        Host.Click(dialog.watchAdsButton.GetComponent<Button>());
        Host.Step();
        Assert.True(dialog == null);
        Assert.Equal(1, success);
        Assert.Equal(1, fail);
    }

    WatchAdsDialog OpenWatchAds()
    {
        WatchAdsDialog dialog = Open<WatchAdsDialog>("WatchAdsDialog");
        dialog.successDelegate = () => success++;
        dialog.failDelegate = () => fail++;
        Host.Step();
        return dialog;
    }

    [Fact]
    public void CoinCounterRoundEndAndCareerVictoryShowTheCoinsAndNextOrQuitCallOnceAndClose()
    {
        StartGame();
        foreach (bool pressNext in new[] { true, false })
        {
            CoinCounterPanel counter = Open<CoinCounterPanel>("CoinCounterPanel");
            counter.nextDelegate = () => next++;
            counter.quitDelegate = () => quit++;
            counter.CoinCount = 30;
            RoundEndPanel end = Open<RoundEndPanel>("RoundEndPanel");
            end.nextRoundDelegate = () => next++;
            end.quitDelegate = () => quit++;
            end.Init(40);
            CareerVictoryPopup career = Open<CareerVictoryPopup>("CareerVictoryPopup");
            career.nextRoundDelegate = () => next++;
            career.quitDelegate = () => quit++;
            career.Init(50);
            Host.Step();
            Assert.Equal("30", counter.coinText.text);
            Assert.Equal("40", end.coinCoutText.text);
            Assert.Equal("50", career.coinCoutText.text);
            TapCloses(counter, pressNext ? counter.nextButton : counter.quitButton);
            TapCloses(end, pressNext ? end.nextRoundButton : end.quitButton);
            TapCloses(career, pressNext ? career.nextRoundButton : career.quitButton);
        }
        Assert.Equal(3, next);
        Assert.Equal(3, quit);
    }

    [Fact]
    public void GameVictoryPlaysTheBoxAndFireworkAndCloseRemovesBoth()
    {
        GoHome();
        GameVictoryPopup2.winCoinCount = 60;
        // Only the PopupBase part is fetched because the rest of the check goes through child
        // names in the prefab.
        PopupBase popup = Open<PopupBase>("GameVictoryPopup2");
        Host.Step();
        // The firework is held so the test can show it is destroyed together with the popup and
        // not left behind.
        Transform firework = popup.transform.Find("VictoryFirework");
        Assert.NotNull(firework);
        Assert.Equal("victory", popup.transform.Find("box").GetComponent<Animator>().CurrentState);
        Assert.Equal("60", popup.transform.Find("coin").GetComponent<Text>().text);
        Assert.Equal("Free chest", popup.transform.Find("watch_ads/Text").GetComponent<Text>().text);
        Host.Click(popup.transform.Find("close").GetComponent<Button>());
        Host.Step();
        Assert.True(popup == null);
        Assert.True(firework == null);
    }

    [Fact]
    public void GameVictoryWatchAdsOpensTheFreeChestWheelWhoseCloseShowsTheHomeUi()
    {
        GoHome();
        // Hiding the main UI first means its reappearance can only come from the wheel's close.
        HomeSceneUIManager.Instance.OnPopupShow();
        PopupBase popup = Open<PopupBase>("GameVictoryPopup2");
        Host.Step();
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
        Host.Click(popup.transform.Find("watch_ads").GetComponent<Button>());
        Host.Step();
        Assert.True(popup == null);
        FreeChestPopup wheel = GameObject.Find("UIRoot").GetComponentInChildren<FreeChestPopup>();
        Assert.False(HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf);
        // The claim button is only shown after the wheel finishes its own sequence, so the test
        // waits for it and does not click at once.
        RunUntil(() => wheel.claimButton.gameObject.activeSelf);
        Host.Click(wheel.claimButton);
        RunUntil(() => wheel == null);
        Assert.True(HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf);
    }

    // Rules: an ad skipped or failed grants nothing, a player short of coins is refused the revive; a finished ad
    // revives: the round again.
    [Fact]
    public void AnAdSkippedOrFailedOrCoinsShortReviveNothingAFinishedAdDoes()
    {
        CurrentRoundFailPopup popup = RoundEndTests.LoseRound();
        FightSceneUIManager fight = FightSceneUIManager.Instance;
        // Each rejected ad outcome is clicked in turn on the same popup, which must survive both.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.ProvideForTest("rewardedVideo", result);
            Host.Click(popup.adsButton.GetComponent<Button>());
            Host.Step();
        }
        // Both clicks reached the ad service, so granting nothing comes from the result and not
        // from a refused show.
        Assert.Equal(2, Host.Calls.FindAll(c => c == "Advertisement.Show rewardedVideo").Count);
        Profile.CoinCount = Scenes.ContinueCoinCost - 1;
        Host.Click(popup.payCoinButton.GetComponent<Button>());
        Host.Run(1f);
        // One coin short leaves the coins unchanged, the popup still open, and the same fight
        // manager alive, so no scene reload began.
        Assert.Equal((Scenes.ContinueCoinCost - 1, true, true), (Profile.CoinCount, popup != null, FightSceneUIManager.Instance == fight));
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
        Host.Click(popup.adsButton.GetComponent<Button>());
        RoundEndTests.NextFight(fight);
    }
}
