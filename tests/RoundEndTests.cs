using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The end of a round, played: real bullets hit a fighter until it is dead, and the fight scene opens the round's
// dialog once the camera has zoomed onto the body.
public class RoundEndTests : GameTest
{
    // A quick fight with the AI held; ten of the player's bullets in the trunk (20 coins each) kill the opponent.
    static CurrentRoundVictoryPopup WinRound()
    {
        PlayerController opponent = FightTests.Fight().playerController.Opponent;
        opponent.enabled = false;
        while (opponent.BloodCount > 0f) FightHitTests.Shoot(opponent.trunk);
        Assert.False(Data.allowFire);
        return Dialog<CurrentRoundVictoryPopup>();
    }

    // A quick fight whose AI's bullets reach the player's trunk until the player is dead.
    internal static CurrentRoundFailPopup LoseRound()
    {
        PlayerController player = FightTests.Fight().playerController;
        while (player.BloodCount > 0f)
        {
            RunUntil(() => GameObject.Find("Opponent_OTHER_Bullet") != null, 2f);
            FightHitTests.Hit(player.trunk, GameObject.Find("Opponent_OTHER_Bullet"));
        }
        return Dialog<CurrentRoundFailPopup>();
    }

    static T Dialog<T>() where T : Component
    {
        Host.Run(CameraMove.Instance.zoomTime - 0.1f);
        Assert.Null(GameObject.Find("UIRoot").GetComponentInChildren<T>());
        Host.Run(0.2f);
        return GameObject.Find("UIRoot").GetComponentInChildren<T>();
    }

    // The next fight scene, started.
    internal static void NextFight(FightSceneUIManager before)
    {
        RunUntil(() => FightSceneUIManager.Instance != null && FightSceneUIManager.Instance != before && Data.allowFire);
    }

    // A dialog's quit, through the loading scene into the home scene, started.
    static void QuitHome(Button quit)
    {
        Host.Click(quit);
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Frames(2);
    }

    static bool MainUiShown { get { return HomeSceneUIManager.Instance.mainRootTransform.gameObject.activeSelf; } }

    [Fact]
    public void AWonRoundShowsItsCoinsAddsThemOnceAndNextStartsAFreshRound()
    {
        CurrentRoundVictoryPopup victory = WinRound();
        Assert.Equal(("200", 700), (victory.coinText.text, Profile.CoinCount));
        Host.Run(1f);
        Assert.Equal(700, Profile.CoinCount);
        Host.Click(victory.nextButton);
        NextFight(FightSceneUIManager.Instance);
        Assert.Equal((0, 700), (Profile.totalValue, Profile.CoinCount));
    }

    [Fact]
    public void QuitAfterAWinShowsTheGameVictoryAtHomeUntilTheBackKey()
    {
        QuitHome(WinRound().quitButton);
        GameVictoryPopup popup = GameObject.Find("UIRoot").GetComponentInChildren<GameVictoryPopup>();
        Assert.Equal(("200", "victory", false), (popup.coinCountText.text, popup.boxAnimator.CurrentState, MainUiShown));
        Assert.NotNull(popup.transform.Find("UI_Victory_Firework"));
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(popup == null);
        Assert.True(MainUiShown);
    }

    [Fact]
    public void TheHomeVictorysFreeChestKeepsTheHomeUiHiddenUntilTheWheelCloses()
    {
        QuitHome(WinRound().quitButton);
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
        Host.Click(GameObject.Find("UIRoot").GetComponentInChildren<GameVictoryPopup>().watchAdsButton.GetComponent<Button>());
        Host.Frames(2);
        FreeChestPopup wheel = GameObject.Find("UIRoot").GetComponentInChildren<FreeChestPopup>();
        Assert.False(MainUiShown);
        RunUntil(() => wheel.claimButton.gameObject.activeSelf);
        Host.Click(wheel.claimButton);
        RunUntil(() => wheel == null);
        Assert.True(MainUiShown);
    }

    [Fact]
    public void ALostRoundOffersARevivePaidInCoinsThatPlaysTheRoundAgain()
    {
        CurrentRoundFailPopup fail = LoseRound();
        Assert.Equal(("Revive", Scenes.ContinueCoinCost + ""), (fail.adsButton.GetComponentInChildren<Text>().text, fail.payCoinButton.GetComponentInChildren<Text>().text));
        Host.Click(fail.payCoinButton.GetComponent<Button>());
        NextFight(FightSceneUIManager.Instance);
        Assert.Equal(500 - Scenes.ContinueCoinCost, Profile.CoinCount);
    }

    [Fact]
    public void QuitAfterALossGoesHome()
    {
        QuitHome(LoseRound().quitButton);
        Assert.Null(GameObject.Find("UIRoot").GetComponentInChildren<GameVictoryPopup>());
        Assert.True(MainUiShown);
    }
}
