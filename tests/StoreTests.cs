/*
 * Tests purchases, the coin shop, reward ads, the leaderboard and the ad configuration through
 * PluginManager. A purchase request is recorded in Host.Calls and answered unpaid; it completes
 * only when the test reports it paid, which fires purchaseEndDelegate and grants by purchase type.
 * Each grant is checked again after Restart.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Put in front of a product's iabProduct to form the id the store is asked for and later told
    /// was paid.
    /// </summary>
    const string SkuPrefix = "com.example.game.";

    static PluginManager Plugin { get { return PluginManager.Instance; } }

    // The billing stand-in answers unpaid; only the test's own call makes the store report the product paid.
    static void Buy(PurchaseObject po, bool paid = true)
    {
        Plugin.BuyProduct(po);
        // With paid false the request is left unanswered, as a purchase that was never paid.
        if (paid) GoogleIABManager.SucceedPurchaseForTest(SkuPrefix + po.iabProduct);
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothingAndAPaidOneUnlocksTheGunForGood()
    {
        StartGame();
        GunInfo gun = Data.CurrentGameData.gunInfoArray[4];
        bool? ended = null;
        // Keeps the result passed to the delegate; null would mean it never fired.
        Plugin.purchaseEndDelegate += (ok, po) => ended = ok;

        Buy(gun, false);
        Assert.Contains("GoogleIAB.purchaseProduct " + SkuPrefix + "unlock_gun", Host.Calls);
        // False rather than null: the unpaid request does call back, reporting failure.
        Assert.False(ended);
        Assert.False(gun.unlock);
        Assert.Equal(500, Profile.CoinCount);

        GoogleIABManager.SucceedPurchaseForTest(SkuPrefix + "unlock_gun");
        Assert.True(ended);
        Assert.True(gun.unlock);
        // The product is consumed after the grant.
        Assert.Contains("GoogleIAB.consumeProduct " + SkuPrefix + "unlock_gun", Host.Calls);

        Restart();
        StartGame();
        Assert.True(Data.CurrentGameData.gunInfoArray[4].unlock);
    }

    [Fact]
    public void EachPurchaseTypeGrantsItsOwnAndKeepsItAfterARestart()
    {
        StartGame();
        GameData gd = Data.CurrentGameData;
        Buy(gd.playerInfoArray[3]);
        Assert.True(gd.playerInfoArray[3].unlock);
        // Buying a character changes no coins.
        Assert.Equal(500, Profile.CoinCount);

        Buy(gd.specialRewardPackArray[0]);
        // Pack 0: 500 + 2000 coins, ad removal and double coins, but not player 4.
        Assert.Equal(2500, Profile.CoinCount);
        Assert.True(Plugin.AdsDisabled);
        Assert.True(Data.DoubleCoin);
        Assert.False(gd.playerInfoArray[4].unlock);

        Buy(gd.specialRewardPackArray[1]);
        // Pack 1 adds 1000 coins and unlocks player 4 and gun 5.
        Assert.Equal(3500, Profile.CoinCount);
        Assert.True(gd.playerInfoArray[4].unlock);
        Assert.True(gd.gunInfoArray[5].unlock);

        // Calling the delegate directly with a coin purchase adds its coinCost: 3500 + 300.
        Plugin.purchaseEndDelegate(true, new PurchaseObject { purchaseType = PurchaseType.Coin, coinCost = 300 });
        Assert.Equal(3800, Profile.CoinCount);

        Restart();
        StartGame();
        gd = Data.CurrentGameData;
        Assert.Equal(3800, Profile.CoinCount);
        Assert.True(gd.playerInfoArray[3].unlock && gd.playerInfoArray[4].unlock && gd.gunInfoArray[5].unlock);
        Assert.True(Plugin.AdsDisabled);
        Assert.True(Data.DoubleCoin);
    }

    [Fact]
    public void TheCoinShopListsFivePacksAndAddsCoinsOnlyWhenThePayActivityAnswersPaid()
    {
        GoHome();
        Host.Click(Find<Button>("coin_shop"));
        Host.Step();
        CoinShop shop = Find<CoinShop>("CoinShop(Clone)");
        Assert.Equal(5, shop.parent.childCount);
        // Child 1 is the second pack, requested below as coin_pack_2.
        Transform pack = shop.parent.GetChild(1);
        Assert.Equal("1200", pack.Find("explain").GetComponent<Text>().text);
        Assert.Equal("Big bonus", pack.Find("explain1").GetComponent<Text>().text);
        Assert.Equal("Best value", shop.parent.GetChild(4).Find("explain1").GetComponent<Text>().text);

        Host.Click(pack.GetComponentInChildren<Button>());
        Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.MelveMexCGPay coin_pack_2", Host.Calls);
        // Without a successful payment nothing is added, and a failure tip shows until
        // TipsShowTime has passed.
        Assert.Equal(500, Profile.CoinCount);
        Assert.Equal("Purchase failed", GameObject.Find("tips(Clone)").GetComponentInChildren<Text>().text);
        Host.Run(ShowAdpter.TipsShowTime + 0.1f);
        Assert.Null(GameObject.Find("tips(Clone)"));

        AndroidJavaObject.SucceedPayForTest();
        Host.Click(pack.GetComponentInChildren<Button>());
        // 500 + 1200, and the home coin label follows at once.
        Assert.Equal(1700, Profile.CoinCount);
        Assert.Equal("1700", GameObject.Find("coin").GetComponent<Text>().text);
        Assert.Equal("Purchase successful", GameObject.Find("tips(Clone)").GetComponentInChildren<Text>().text);
        Host.Click(shop.transform.Find("back").GetComponent<Button>());
        // Back hides the shop rather than destroying it.
        Assert.False(shop.gameObject.activeSelf);
    }

    [Fact]
    public void ARewardAdShowsOnlyWhenReadyAndCallsBackOnlyWhenFinished()
    {
        StartGame();
        Text label = Scenes.Ui<Text>("ads_text", null);
        label.text = "...";
        label.gameObject.AddComponent<AdsTextUpdater>().adsText = label;
        int rewards = 0;
        Plugin.ShowRewardAds(() => rewards++);
        Host.Frames(2);
        // With no ad ready nothing is shown, no reward is given and the label keeps its text.
        Assert.DoesNotContain("Advertisement.Show rewardedVideo", Host.Calls);
        Assert.Equal("...", label.text);

        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Skipped);
        Plugin.ShowRewardAds(() => rewards++);
        Assert.Contains("Advertisement.Show rewardedVideo", Host.Calls);
        // A skipped ad is shown but does not reward.
        Assert.Equal(0, rewards);
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
        Plugin.ShowRewardAds(() => rewards++);
        Assert.Equal(1, rewards);

        Advertisement.ProvideForTest("video", ShowResult.Finished);
        Host.Step();
        // Readying the video placement updates the label on the next frame.
        Assert.Equal("Watch Video", label.text);
    }

    [Fact]
    public void TheLeaderboardShowsThroughTheSignInService()
    {
        StartGame();
        Plugin.ShowLeaderBoard();
        Assert.Contains("PlayGames.ShowLeaderboardUI leaderboard", Host.Calls);
    }

    // The config server's answer (null: unreachable) and the fields it leaves: B, C, D, MixAdsProp, MiddleAdsProp, ShowBanner.
    [Theory]
    [InlineData("{\"InsertTypeList\":{\"B\":5,\"C\":6,\"D\":7},\"MixAdsProp\":2,\"MiddleAdsProp\":4,\"ShowBanner\":0}", new[] { 5, 6, 7, 2, 4, 0 })]
    [InlineData(null, new[] { 20, 50, 0, 1, 3, 1 })]
    [InlineData("{\"InsertTypeList\":{\"B\":5,\"C\":6,\"D\":7},\"MixAdsProp\":2,\"MiddleAdsProp\":4}", new[] { 20, 50, 0, 1, 3, 1 })]
    public void TheAdConfigTakesTheServersValuesOrFallsBackToItsDefaults(string answer, int[] expected)
    {
        // Written before StartGame so the answer is read at start-up from
        // AdsConfigFolder/api/config/<app key>; with no file the server counts as unreachable.
        if (answer != null)
        {
            Directory.CreateDirectory(Path.Combine(Scenes.AdsConfigFolder, "api", "config"));
            File.WriteAllText(Path.Combine(Scenes.AdsConfigFolder, "api", "config", Scenes.AdsConfigAppKey), answer);
        }
        StartGame();
        AdsManager ads = AdsManager.Instance;
        // B, C and D map to StartAds, MiddleAds and EndAds; the third answer lacks only
        // ShowBanner, yet every field falls back to the defaults, not just that one.
        Assert.Equal(expected, new[] { ads.StartAds, ads.MiddleAds, ads.EndAds, ads.MixAdsProp, ads.MiddleAdsProp, ads.ShowBanner });
        Plugin.ShowBanner();
        Plugin.HideBanner();
        // These three calls carry no assertion; they only have to complete under each
        // configuration.
        Plugin.RequestInterstitial(GamePhase.Home);
    }
}
