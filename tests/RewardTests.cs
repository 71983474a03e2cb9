/*
 * Drives the home scene's reward corner and the popups behind it, checking which offer the corner
 * shows, what each calendar day, big box and chest spin grants, and how claim timers count periods
 * and streaks. Time never really passes for a timer: Claimed rewrites the saved last-claim ticks
 * and streak before a screen is opened or Refresh is called. Home seeds Unity's random generator
 * so the corner's pick is repeatable. Popups are found by their clone names, so a null lookup
 * means a popup has closed, and coin checks start from the 500 a new profile holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Offsets built from this put a last claim exactly one period back or a little over, which is
    /// what makes the daily timer ready; for example Day + 1 hour with streak 4 makes the next
    /// claim the sixth day.
    /// </summary>
    static readonly TimeSpan Day = TimeSpan.FromDays(1);

    // The clock moves only through what the game reads: the saved time of a timer's last claim and its streak.
    static void Claimed(ClaimType type, TimeSpan ago, int streak = 0)
    {
        // The key takes the enum's name, so ClaimType.DailyGift writes
        // claim_timer_DailyGift_last_claim, and the moment ago before now is stored as UTC ticks
        // in text.
        PlayerPrefs.SetString("claim_timer_" + type + "_last_claim", (DateTime.UtcNow - ago).Ticks.ToString());
        // Streak 0 means one claim so far; the calendar index claimed next is (streak + 1) mod 7,
        // so 2 gives index 3, 9 also gives 3, and 6 wraps to index 0.
        PlayerPrefs.SetInt("claim_timer_" + type + "_continue_periods", streak);
    }

    /// <summary>
    /// Fetched anew on each call rather than kept in a field, so every read goes through the
    /// helper's current instance.
    /// </summary>
    static ClaimTimer Timer(ClaimType type) { return ClaimTimerHelper.Instance.GetClaimTimer(type); }

    static ClaimTimer Daily { get { return Timer(ClaimType.DailyGift); } }

    static T Popup<T>(string type) where T : Component
    {
        // Instantiated prefabs carry Unity's (Clone) suffix; the null returned when none exists is
        // how the tests prove a popup has closed.
        GameObject go = GameObject.Find(type + "(Clone)");
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>
    /// A missing child makes Find return null and the GetComponent call throw, so a renamed child
    /// fails the test at once.
    /// </summary>
    static string Text(Transform t, string child) { return t.Find(child).GetComponent<Text>().text; }

    // Into the home scene with the random draws seeded (the corner picks its third offer at random).
    static HomeSceneLeftCornerManager Home(int seed = 0)
    {
        // Tests that write saved claims do so before this, so the corner reads them when the home
        // scene is built.
        Host.Click(StartGame().playButton);
        RunUntil(() => Host.ActiveScene == "home_scene");
        // The seed is set after the scene switch and before the frames run, so the draws the
        // corner makes in those frames follow from it.
        UnityEngine.Random.InitState(seed);
        Host.Frames(2);
        return Find<HomeSceneLeftCornerManager>("left_corner");
    }

    /// <summary>
    /// Reads activeSelf, each object's own flag, so an item counts as shown even while a parent is
    /// hidden.
    /// </summary>
    static bool[] Shown(params Transform[] items) { return Array.ConvertAll(items, t => t.gameObject.activeSelf); }

    /// <summary>
    /// The order is daily gift, free chest, special reward; every expected bool array follows it.
    /// </summary>
    static bool[] Shown(HomeSceneLeftCornerManager c) { return Shown(c.dailyGiftTransform, c.freeChestTransform, c.specialRewardTransform); }

    static T Open<T>(PopupType type) where T : PopupBase
    {
        // Created straight through the popup manager rather than from the corner; the one Step
        // lets the popup's first frame run before it is inspected.
        T popup = (T)PopupManager.PopupCreatePopup(type);
        Host.Step();
        return popup;
    }

    [Fact]
    public void TheCornerOffersTheDailyGiftWhoseCalendarGrantsTheFirstDay()
    {
        HomeSceneLeftCornerManager corner = Home();
        // A new profile has never claimed, so only the daily gift is offered.
        Assert.Equal(new[] { true, false, false }, Shown(corner));
        Host.Click(corner.dailyGiftButton);
        Host.Step();
        DailyRewardPopup popup = Popup<DailyRewardPopup>("DailyGift");
        Assert.False(HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf);
        // The frame starts on index 0, the day a new profile claims next.
        Assert.Equal(popup.daysTransformArray[0].localPosition, popup.xuanZhongKuangTransform.localPosition);
        Assert.Equal("Claim coins", Text(popup.daysTransformArray[0], "claimtxt"));
        // Index 5, the sixth day, is the day whose claim opens the big box.
        Assert.Equal("300 coins +Gift box", Text(popup.daysTransformArray[5], "count"));

        Host.Click(popup.claimButton);
        // 500 starting coins plus the first day's 50.
        Assert.Equal(550, Profile.CoinCount);
        // The first claim takes the streak from the -1 of a new timer to 0, not 1.
        Assert.Equal(0, Daily.ContinuePeriods);
        // By 1.1 seconds the frame sits on day two; the popup closes only after another half
        // second, and the main root is shown again.
        Host.Run(1.1f);
        Assert.Equal(popup.daysTransformArray[1].localPosition, popup.xuanZhongKuangTransform.localPosition);
        Host.Run(0.5f);
        Assert.Null(Popup<DailyRewardPopup>("DailyGift"));
        Assert.True(HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf);
        // Next the free chest, ready from the start.
        Assert.Equal(new[] { false, true, false }, Shown(corner));
        // A new profile's free chest has never been claimed, so its countdown already reads zero.
        Assert.Equal("00:00:00", corner.freeChestTimeText.text);
    }

    [Fact]
    public void TheOtherCalendarQueuesItsViewStepsAfterGrantingTheDay()
    {
        Home();
        // This second calendar is opened directly, not through the corner.
        DailyRewardPopup2 popup = Open<DailyRewardPopup2>(PopupType.DailyReward);
        Transform[] days = popup.daysTransformArray;
        Assert.Equal(days[0].localPosition, popup.xuanZhongKuangTransform.localPosition);
        Host.Click(popup.claimButton);
        // Coins are granted inside the click, while the streak update and the day-marker swap
        // follow on later frames, one Step each.
        Assert.Equal(550, Profile.CoinCount);
        Host.Step();
        Assert.Equal(0, Daily.ContinuePeriods);
        Host.Step();
        // On the next day daxuan is shown and the xiaoxuan clone hidden.
        Assert.Equal(new[] { true, false }, Shown(days[1].Find("daxuan"), days[1].Find("xiaoxuan(Clone)")));
        Host.Run(1f);
        Assert.Equal(days[1].localPosition, popup.xuanZhongKuangTransform.localPosition);
        // With the day already granted, a second click closes the popup instead of claiming again.
        Host.Click(popup.claimButton);
        Host.Step();
        Assert.Null(Popup<DailyRewardPopup2>("DailyReward"));
    }

    [Fact]
    public void TheSixthDayOpensTheBigBoxWithCoinsAndTheFirstLockedRewardCharacterAndGun()
    {
        StartGame();
        // Claimed just over a day ago with streak 4: ready, and the next claim is index (4 + 1)
        // mod 7 = 5, the sixth day.
        Claimed(ClaimType.DailyGift, Day + TimeSpan.FromHours(1), 4);
        HomeSceneLeftCornerManager corner = Home();
        Host.Click(corner.dailyGiftButton);
        Host.Step();
        Host.Click(Popup<DailyRewardPopup>("DailyGift").claimButton);
        Host.Step();
        DailyRewardBigboxPopup box = Popup<DailyRewardBigboxPopup>("DailyGiftBigbox");
        // 300 coins, the same figure the calendar shows for that day.
        Assert.Equal("300", Text(box.coinTransform, "name"));
        // Player index 4 and gun index 5 are the first ones locked for reward on a new profile,
        // and the unlock checks below use those indexes.
        Assert.Equal(new[] { "Penguin", "Rifle" }, new[] { Text(box.unlockPlayerTransform, "name"), Text(box.unlockGunTransform, "name") });
        // Three items spread at -370, 0 and 370; the spacing depends on how many items are shown.
        Assert.Equal(new[] { -370f, 0f, 370f }, new[] { box.coinTransform.localPosition.x, box.unlockPlayerTransform.localPosition.x, box.unlockGunTransform.localPosition.x });

        Host.Click(box.cliamButton);
        // The second click grants nothing more: coins stay at 500 + 300 = 800.
        Host.Click(box.cliamButton);
        Assert.Equal(800, Profile.CoinCount);
        Assert.True(Data.CurrentGameData.playerInfoArray[4].unlock && Data.CurrentGameData.gunInfoArray[5].unlock);
        Assert.NotNull(GameObject.Find("Claim"));
        // The calendar moves on once the box has closed.
        Assert.Equal(4, Daily.ContinuePeriods);
        Host.Run(1.1f);
        Assert.Null(Popup<DailyRewardBigboxPopup>("DailyGiftBigbox"));
        // The streak stays 4 while the box is open and becomes 5 only after the box has gone at
        // 1.1 seconds.
        Assert.Equal(5, Daily.ContinuePeriods);
        Host.Run(2f);
        // The calendar itself has closed two seconds later.
        Assert.Null(Popup<DailyRewardPopup>("DailyGift"));

        // With every reward character unlocked the box holds coins and a gun; with nothing left, coins alone.
        Data.UnlockObject(UnlockType.Player, 5);
        // Created and initialised by hand so the box layouts can be checked without a calendar
        // claim.
        box = (DailyRewardBigboxPopup)PopupManager.PopupCreatePopup(PopupType.DailyGiftBigbox);
        box.Init(6);
        Host.Step();
        // With no reward character left to unlock, the player and plus2 stay hidden and plus1
        // joins coins and gun at -200, 0 and 200.
        Assert.Equal(new[] { true, false, true, true, false }, Shown(box.coinTransform, box.unlockPlayerTransform, box.unlockGunTransform, box.plus1Transform, box.plus2Transform));
        Assert.Equal(new[] { -200f, 0f, 200f }, new[] { box.coinTransform.localPosition.x, box.plus1Transform.localPosition.x, box.unlockGunTransform.localPosition.x });
        Host.Click(box.cliamButton);
        // 800 + 500: Init(6) grants 500 coins, and gun index 6 is unlocked.
        Assert.Equal(1300, Profile.CoinCount);
        Assert.True(Data.CurrentGameData.gunInfoArray[6].unlock);
        box = (DailyRewardBigboxPopup)PopupManager.PopupCreatePopup(PopupType.DailyGiftBigbox);
        box.Init(5);
        Host.Step();
        // With nothing left to unlock, only the coins remain, centred at 0.
        Assert.Equal(new[] { true, false, false, false, false }, Shown(box.coinTransform, box.unlockPlayerTransform, box.unlockGunTransform, box.plus1Transform, box.plus2Transform));
        Assert.Equal(0f, box.coinTransform.localPosition.x);

        // The first character alone locked for reward: coins and that character.
        Data.CurrentGameData.playerInfoArray[0].unlock = false;
        Data.CurrentGameData.playerInfoArray[0].forReward = true;
        box = (DailyRewardBigboxPopup)PopupManager.PopupCreatePopup(PopupType.DailyGiftBigbox);
        box.Init(5);
        // Checked without a Step, so these flags are set inside Init itself.
        Assert.Equal(new[] { true, true, false }, Shown(box.coinTransform, box.unlockPlayerTransform, box.unlockGunTransform));
    }

    // Opens the wheel from the corner, lets it spin out and claims it; the tag of the item under the frame.
    static string SpinTheFreeChest(HomeSceneLeftCornerManager corner, int items)
    {
        Host.Click(corner.freeChestButton);
        Host.Step();
        FreeChestPopup chest = Popup<FreeChestPopup>("FreeChest");
        // The wheel's child count is the number of items it was filled with: 10 while items remain
        // to unlock, 6 with coins alone.
        Assert.Equal(items, chest.containerRT.childCount);
        Assert.False(chest.claimButton.gameObject.activeSelf);
        // The spin ends within 8.1 seconds; the claim button is shown only once it has stopped.
        Host.Run(8.1f);
        Assert.True(chest.claimButton.gameObject.activeSelf);
        Transform under = null;
        foreach (Transform item in chest.containerRT)
        {
            // The item whose world x lies within one unit of the frame is the one under it; if
            // none lies that close, under stays null and Text throws.
            if (Mathf.Abs(item.position.x - chest.xuanzhongkuangTransform.position.x) < 1f) under = item;
        }
        // The tag is either a coin amount in digits or the name of a character or gun.
        string tag = Text(under, "tag");
        Host.Click(chest.claimButton);
        return tag;
    }

    [Fact]
    public void TheFreeChestWheelSpinsAndGrantsTheItemUnderItsFrame()
    {
        StartGame();
        // The daily gift claimed an hour ago is not ready, so the corner moves on to the free
        // chest.
        Claimed(ClaimType.DailyGift, TimeSpan.FromHours(1));
        // A seed whose wheel stops on a reward character.
        HomeSceneLeftCornerManager corner = Home(3);
        Assert.Equal(new[] { false, true, false }, Shown(corner));
        string tag = SpinTheFreeChest(corner, 10);
        int coins;
        // A numeric tag is coins added to the 500; otherwise it must name a character or gun that
        // is now unlocked.
        if (int.TryParse(tag, out coins)) Assert.Equal(500 + coins, Profile.CoinCount);
        else Assert.True(Array.Exists(Data.CurrentGameData.playerInfoArray, p => p.unlock && p.name == tag) || Array.Exists(Data.CurrentGameData.gunInfoArray, g => g.unlock && g.gunName == tag));
        // About four hours, 14400 seconds, with five seconds of slack for time spent in the test.
        Assert.InRange(Timer(ClaimType.FreeChest).GetTimeToClaim(), 4 * 3600 - 5, 4 * 3600);
        // Moving the last claim five hours back makes the chest ready for the second spin.
        Claimed(ClaimType.FreeChest, TimeSpan.FromHours(5));
        // Claiming closes the wheel within 0.6 seconds.
        Host.Run(0.6f);
        Assert.Null(Popup<FreeChestPopup>("FreeChest"));

        // Ready again with every reward item unlocked: coins alone fill the wheel, and the one under the frame is granted.
        foreach (PlayerInfo p in Data.CurrentGameData.playerInfoArray) if (p.forReward && !p.unlock) Data.UnlockObject(UnlockType.Player, p.id);
        foreach (GunInfo g in Data.CurrentGameData.gunInfoArray) if (g.forReward && !g.unlock) Data.UnlockObject(UnlockType.Gun, g.id);
        coins = Profile.CoinCount;
        Assert.Equal(coins + int.Parse(SpinTheFreeChest(corner, 6)), Profile.CoinCount);
    }

    [Fact]
    public void TheCalendarsMarkClaimedDaysDimWhenNothingIsReadyAndStartOverAfterSevenDays()
    {
        Home();
        // Streak 2 claimed an hour ago: days 0 to 2 are claimed, nothing is ready, and the next
        // day is index 3.
        Claimed(ClaimType.DailyGift, TimeSpan.FromHours(1), 2);
        DailyRewardPopup popup = Open<DailyRewardPopup>(PopupType.DailyGift);
        Transform[] days = popup.daysTransformArray;
        // Indexes 1 to 4: two claimed days, an empty label on the next day, and Day 5 on index 4.
        Assert.Equal(new[] { "Claimed", "Claimed", "", "Day 5" }, Array.ConvertAll(days[1..5], d => Text(d, "claimtxt")));
        Assert.Equal(new[] { true, false }, Shown(days[2].Find("tickday"), days[3].Find("tickday")));
        Assert.Equal(days[3].localPosition, popup.xuanZhongKuangTransform.localPosition);
        // The grey button marks nothing ready; clicking it grants nothing, so coins stay at 500.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), popup.claimButton.GetComponent<Image>().color);
        Host.Click(popup.claimButton);
        Assert.Equal(500, Profile.CoinCount);
        popup.ClosePopup();

        // A streak of ten claims is on the third day of its second week.
        Claimed(ClaimType.DailyGift, Day, 9);
        // Streak 9 gives (9 + 1) mod 7 = 3, the same index as streak 2.
        popup = Open<DailyRewardPopup>(PopupType.DailyGift);
        Assert.Equal(popup.daysTransformArray[3].localPosition, popup.xuanZhongKuangTransform.localPosition);
        Host.Click(popup.claimButton);
        // 700 = 500 plus the 200 the fourth day grants.
        Assert.Equal(700, Profile.CoinCount);
        Host.Run(2f);

        // A whole week claimed: the next claim is the first day again, in both forms.
        Claimed(ClaimType.DailyGift, Day, 6);
        Host.Click(Open<DailyRewardPopup>(PopupType.DailyGift).claimButton);
        // 750 = 700 plus the first day's 50 again.
        Assert.Equal(750, Profile.CoinCount);
        Host.Run(2f);
        Claimed(ClaimType.DailyGift, Day, 6);
        // Streak 6 puts the other calendar's frame on index 0 as well.
        DailyRewardPopup2 other = Open<DailyRewardPopup2>(PopupType.DailyReward);
        Assert.Equal(other.daysTransformArray[0].localPosition, other.xuanZhongKuangTransform.localPosition);
        // Streak 5 makes the next claim index 6, the seventh day.
        Claimed(ClaimType.DailyGift, Day, 5);
        other.ClosePopup();
        other = Open<DailyRewardPopup2>(PopupType.DailyReward);
        Host.Click(other.claimButton);
        // 1250 = 750 plus the seventh day's 500.
        Assert.Equal(1250, Profile.CoinCount);
        Host.Frames(2);
        // Two frames on, the daxuan marker has wrapped back to the first day.
        Assert.True(other.daysTransformArray[0].Find("daxuan").gameObject.activeSelf);
    }

    [Fact]
    public void WithNothingReadyTheCornerCountsDownToTheFreeChest()
    {
        StartGame();
        Claimed(ClaimType.DailyGift, TimeSpan.FromHours(1));
        // 2.5 seconds short of the chest's four-hour period.
        Claimed(ClaimType.FreeChest, TimeSpan.FromHours(4) - TimeSpan.FromSeconds(2.5));
        // A seed whose first draws all fall in the upper half, where the corner shows the countdown.
        HomeSceneLeftCornerManager corner = Home(24733);
        Assert.Equal(new[] { false, true, false }, Shown(corner));
        // The 2.5 seconds left are shown truncated to whole seconds.
        Assert.Equal("00:00:02", corner.freeChestTimeText.text);
        Host.Click(corner.freeChestButton);
        // Clicking before the chest is ready opens no popup.
        Host.Run(1f);
        Assert.Null(Popup<FreeChestPopup>("FreeChest"));
        Assert.Equal("00:00:01", corner.freeChestTimeText.text);
        Host.Run(1f);
        Assert.Equal("00:00:00", corner.freeChestTimeText.text);
        Host.Click(corner.freeChestButton);
        Host.Step();
        Assert.NotNull(Popup<FreeChestPopup>("FreeChest"));
    }

    [Fact]
    public void TheSpecialRewardShowsPackZeroWithItsOfferCountdownAndBuyButton()
    {
        StartGame();
        Claimed(ClaimType.DailyGift, TimeSpan.FromHours(1));
        Claimed(ClaimType.FreeChest, TimeSpan.FromHours(1));
        // A seed whose first draws all fall in the lower half, where the corner offers the special reward.
        HomeSceneLeftCornerManager corner = Home(6815);
        // The daily gift and the chest are both waiting on timers, and this seed makes the special
        // reward the corner's offer.
        Assert.Equal(new[] { false, false, true }, Shown(corner));
        Host.Click(corner.specialRewardButton);
        Host.Frames(2);
        RewardPackPanel pack = Find<RewardPackPanel>("pack");
        // Pack 0 holds 2000 coins together with ad removal and double coins.
        Assert.Equal("2000", Text(pack.coinTransform, "name/Text"));
        Assert.Equal(new[] { true, true }, Shown(pack.removeAdsTransform, pack.doubleCoinTransform));
        // The offer counts down one day from 23:59:59, one second per second run.
        Assert.Equal("23:59:59", pack.timeLimitText.text);
        Host.Run(1f);
        Assert.Equal("23:59:58", pack.timeLimitText.text);

        Host.Click(pack.iabButton.GetComponent<Button>());
        // Exactly one purchase call is recorded; Substring(26) strips its 26-character prefix,
        // leaving the product id.
        string asked = Assert.Single(Host.Calls, c => c.StartsWith("GoogleIAB.purchaseProduct ")).Substring(26);
        Assert.EndsWith(".special_pack_0", asked);
        // Only the test's own call makes the store report the pack paid.
        GoogleIABManager.SucceedPurchaseForTest(asked);
        // 500 + 2000 once the store reports the pack paid.
        Assert.Equal(2500, Profile.CoinCount);

        Host.Click(Popup<PopupBase>("SpecialReward").goBackButton);
        Host.Step();
        Assert.True(HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf);
        // After the popup closes, the corner again shows exactly one offer.
        Assert.Single(Array.FindAll(Shown(corner), shown => shown));
    }

    [Fact]
    public void ATimerIsReadyAfterItsPeriodAndKeepsItsStreakOnlyWhenClaimedWithinTheNextPeriod()
    {
        StartGame();
        ClaimTimer daily = Daily;
        // A timer with no saved claim is new and holds streak -1.
        Assert.True(daily.IsNew);
        Assert.Equal(-1, daily.ContinuePeriods);
        daily.Claim();
        Assert.False(daily.IsNew);

        Claimed(ClaimType.DailyGift, Day - TimeSpan.FromSeconds(60), 3);
        // One minute left, with five seconds of slack for time spent in the test.
        Assert.InRange(daily.GetTimeToClaim(), 55, 60);
        // One day and 23 hours back still falls in the period after the one that fell due, so the
        // streak survives the claim.
        Claimed(ClaimType.DailyGift, Day + TimeSpan.FromHours(23), 3);
        // Refresh is needed because the saved values were rewritten under a timer that had already
        // read them.
        daily.Refresh();
        daily.Claim();
        Assert.Equal(4, daily.ContinuePeriods);

        // Two days and a minute back misses that period, so Refresh drops the streak to -1 and the
        // claim that follows starts it again.
        Claimed(ClaimType.DailyGift, Day + Day + TimeSpan.FromMinutes(1), 4);
        daily.Refresh();
        Assert.Equal(-1, daily.ContinuePeriods);
        daily.Claim();

        Restart();
        StartGame();
        // The claim just made is read back after the restart: not ready, and its streak restarted
        // at 0.
        Assert.False(Daily.IsReady);
        Assert.Equal(0, Daily.ContinuePeriods);
    }
}
