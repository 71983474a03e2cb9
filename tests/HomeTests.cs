/*
 * Covers the home scene: mode buttons that load the fight scene, popups that hide and restore the
 * main UI, the coin display, and the idle character with its gun. GoHome and StartGame from the
 * shared base bring up the scene, and Host.Calls records outside calls such as sound playback. The
 * home character only shoots when a test sends HomeSceneShootStart to its body object, and it
 * stops on HomeSceneShootEnd. Bullets are renamed after they are seen so that a later Find detects
 * only a newly spawned one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    static HomeSceneUIManager Home { get { return HomeSceneUIManager.Instance; } }

    // Into the home scene with the given gun chosen in the profile.
    static void GoHomeWithGun(int gunId)
    {
        Host.Click(StartGame().playButton);
        // The weapon is set while the home scene is still loading, so the character it builds
        // holds this gun.
        Profile.WeaponId = gunId;
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Frames(2);
    }

    [Fact]
    public void EachModeButtonSetsItsModeAndLoadsTheFightScene()
    {
        // Each row pairs a home button with the mode it must select and the tone it must play.
        var modes = new (System.Func<HomeSceneUIManager, Button> button, GameMode mode, ToneId tone)[]
        {
            (h => h.quickButton, GameMode.FastMode, ToneId.H105_4), (h => h.customizeButton, GameMode.ShotThrowBottleMode, ToneId.A95_2),
            (h => h.challengeButton, GameMode.ChallengeMode, ToneId.M101_2), (h => h.swingBottleButton, GameMode.SwingBottleMode, ToneId.G100_3),
            (h => h.shootBirdButton, GameMode.ShotBirdMode, ToneId.M105_3), (h => h.shootAppleButton, GameMode.ShotAppleMode, ToneId.H110_2),
            (h => h.shootKnifeButton, GameMode.ShotKnifeMode, ToneId.G100_1),
        };
        foreach (var m in modes)
        {
            GoHome();
            Assert.Equal(GameMode.HomeSceneMode, DataCenter.CurentGameMode);
            Host.Click(m.button(Home));
            // The mode is set within the click itself, before any scene load begins.
            Assert.Equal(m.mode, DataCenter.CurentGameMode);
            // The most recent recorded call must be playback of the tone's integer id.
            Assert.Equal("SoundPlayer.play " + (int)m.tone, Host.Calls[Host.Calls.Count - 1]);
            RunUntil(() => Host.ActiveScene == "fight_scene");
            Assert.Equal(SceneName.fight_scene, SceneLoader.Instance.CurrentSceneType);
        }
    }

    [Fact]
    public void CareerSetupAndAchievementOpenTheirPopupHidingTheMainUiUntilClosed()
    {
        GoHome();
        GameObject coin = GameObject.Find("coin_display(Clone)");
        foreach (string type in new[] { "Careermode", "Setup", "Achievement" })
        {
            Button open = type == "Careermode" ? Home.careerModeButton : type == "Setup" ? Home.setupButton : Home.achievementButton;
            Host.Click(open);
            Host.Step();
            PopupBase popup = Find<PopupBase>(type + "(Clone)");
            Assert.Equal("UIRoot", popup.transform.parent.name);
            Assert.False(Home.mainRootTransform.gameObject.activeSelf);
            // While a popup is open, the coin display, the setup and achievement buttons and the
            // left corner are all hidden.
            Assert.False(coin.activeSelf || Home.setupButton.gameObject.activeSelf || Home.achievementButton.gameObject.activeSelf || Home.leftCornerButton.activeSelf);

            Host.Click(popup.goBackButton);
            Host.Step();
            Assert.Null(GameObject.Find(type + "(Clone)"));
            Assert.True(Home.mainRootTransform.gameObject.activeSelf && coin.activeSelf && Home.setupButton.gameObject.activeSelf);
            Assert.True(Home.achievementButton.gameObject.activeSelf && Home.leftCornerButton.activeSelf);
        }
    }

    [Fact]
    public void ClosingAPopupCallsItsCallbackOnceAndTheHiddenCoinDisplayCatchesUp()
    {
        GoHome();
        Host.Click(Home.setupButton);
        PopupBase popup = Find<PopupBase>("Setup(Clone)");
        int calls = 0;
        System.Action close = popup.closeCallbackDelegate;
        // The popup's own close callback is wrapped, so counting it does not change what closing
        // does.
        popup.closeCallbackDelegate = () => { calls++; close(); };
        Host.Step();
        // Coins change while the display is hidden, so the display must catch up once it is shown
        // again.
        Profile.CoinCount += 50;
        Host.Click(popup.goBackButton);
        // The second click must not run the callback a second time.
        Host.Click(popup.goBackButton);
        Host.Frames(2);
        Assert.Equal(1, calls);
        // The profile's 500 coins plus 50 give "550" after the two frames.
        Assert.Equal("550", Find<CoinDisplay>("coin_display(Clone)").coinText.text);
    }

    [Fact]
    public void CoinDisplayShowsTheProfileCoinsAndPlaysTheGainEffectOnlyOnAGain()
    {
        GoHome();
        CoinDisplay display = Find<CoinDisplay>("coin_display(Clone)");
        Assert.Equal("UIRoot", display.transform.parent.name);
        Assert.Equal("500", display.coinText.text);

        Profile.CoinCount -= 100;
        Assert.Equal("400", display.coinText.text);
        // A loss updates the text but adds no child under the coin image.
        Assert.Equal(0, display.coinImageTransform.childCount);

        Profile.CoinCount += 250;
        Assert.Equal("650", display.coinText.text);
        // A gain adds the "AddCoin" effect as the coin image's first child.
        Assert.Equal("AddCoin", display.coinImageTransform.GetChild(0).name);
    }

    [Fact]
    public void HomeCharacterHoldsTheChosenGunPlaysItsSpecialAnimationAndFiresOnTheShootEvent()
    {
        GoHomeWithGun(2);
        PlayerController player = PlayerRoleController.Instance.playerTransform.GetComponent<PlayerController>();
        Assert.Equal(Profile.PlayerId, player.charactorId);
        Animator animator = player.transform.Find("player").GetComponent<Animator>();
        Assert.Equal("home", animator.runtimeAnimatorController.name);
        GunManager gun = player.frontArmController.gunRootTransform.GetComponentInChildren<GunManager>();
        // Gun id 2 gives an SMG, which also names its bullet "Player_SMG_Bullet" and its muzzle
        // effect "SMGAutoFire".
        Assert.Equal(GunType.SMG, gun.gunType);
        // The character starts in its special clip and is back to "normal" within two seconds.
        Assert.NotEqual("normal", animator.CurrentState);
        Host.Run(2f);
        Assert.Equal("normal", animator.CurrentState);

        Assert.Null(GameObject.Find("Player_SMG_Bullet"));
        player.transform.Find("player").gameObject.SendMessage("HomeSceneShootStart");
        Host.Step();
        GameObject bullet = GameObject.Find("Player_SMG_Bullet");
        Assert.NotNull(bullet);
        Assert.Equal("shoot", gun.GetComponent<Animator>().CurrentState);
        Assert.NotNull(GameObject.Find("Cartridge"));
        // The muzzle effect is the gun's newest child, so it is read from the last index.
        Assert.Equal("SMGAutoFire", gun.transform.GetChild(gun.transform.childCount - 1).name);
        Vector3 start = bullet.transform.position;
        Bullet b = bullet.GetComponent<Bullet>();
        Host.Step();
        // It moves itself at speed; its body has no velocity of its own, which the engine would add a second time.
        Assert.Equal((true, 1f, Vector2.zero), (bullet.transform.position.x > start.x, (float)System.Math.Round((bullet.transform.position - start).magnitude / (b.speed * Time.deltaTime), 4), b.RigidBody.velocity));
        Host.Run(2f);
        // The bullet is gone within two seconds of flight.
        Assert.True(bullet == null);
    }

    [Fact]
    public void HomeShotsWaitForTheGunFireRateAndStopAtTheClipsShootEnd()
    {
        GoHomeWithGun(3);
        Host.Run(2f);
        GameObject body = PlayerRoleController.Instance.playerTransform.Find("player").gameObject;
        body.SendMessage("HomeSceneShootStart");
        Host.Step();
        // The first bullet is renamed, so a later Find only sees a new shot.
        GameObject.Find("Player_SNIPER_Bullet").name = "first";
        Host.Run(1.4f);
        // No second shot at 1.4 s but one by 1.6 s, which brackets the sniper's fire rate.
        Assert.Null(GameObject.Find("Player_SNIPER_Bullet"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Player_SNIPER_Bullet"));
        GameObject.Find("Player_SNIPER_Bullet").name = "second";
        body.SendMessage("HomeSceneShootEnd");
        Host.Run(1.6f);
        // After HomeSceneShootEnd, no new bullet appears within the next 1.6 s.
        Assert.Null(GameObject.Find("Player_SNIPER_Bullet"));
    }

    [Fact]
    public void CornerLabelsShowTheirTableText()
    {
        GoHome();
        Assert.Equal("Gift box", Find<HomeSceneLeftCornerManager>("left_corner").dailyGiftButton.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void CameraFollowsTheHomeCharacter()
    {
        GoHome();
        Transform cam = Camera.main.transform;
        float target = PlayerRoleController.Instance.playerTransform.position.x + 2f;
        // The target is two units to the right of the character, and the camera must close some of
        // that gap within one second.
        float before = Mathf.Abs(cam.position.x - target);
        Host.Run(1f);
        Assert.True(Mathf.Abs(cam.position.x - target) < before);
    }
}
