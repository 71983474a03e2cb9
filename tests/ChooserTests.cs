/*
 * Plays the home scene's gun and character choosers through taps and carousel drags, checking the
 * shown name, stats, price buttons, arrows and locks, the coin, ad and in-app purchase routes, and
 * the saved choice. Show reaches a screen the home scene holds through its home button, while Open
 * instantiates a panel prefab under UIRoot. Several tests end with Restart and then StartGame or
 * GoHome, so what was bought or chosen is read back from saved data alone.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ChooserTests : GameTest
{
    // A chooser panel opened in the home scene (where the home character is), run to its first frames.
    static T Open<T>(string name) where T : Component
    {
        // Passing false to SetParent keeps the prefab's local position, rotation and scale under
        // UIRoot rather than holding its world placement.
        GameObject screen = Object.Instantiate(Resources.Load<GameObject>("Prefab/UI/Chooser/" + name));
        screen.transform.SetParent(GameObject.Find("UIRoot").transform, false);
        Host.Frames(2);
        return screen.GetComponent<T>();
    }

    // A chooser screen the home scene holds, shown by its home button.
    static T Show<T>(string button) where T : Component
    {
        // Host.Click only reaches an active, enabled button, so this needs the home scene's main
        // UI to be showing.
        Host.Click(Find<Button>(button));
        Host.Frames(2);
        // GetComponentInChildren returns the first match under UIRoot, and the character test
        // shows that a second Show returns the same screen instance.
        return GameObject.Find("UIRoot").GetComponentInChildren<T>();
    }

    static Button Back(Component screen) { return screen.transform.Find("back").GetComponent<Button>(); }

    /// <summary>
    /// Transform.Find walks one child name per slash-separated part, so both arrows must sit
    /// directly under a child named "scroll".
    /// </summary>
    static Button Arrow(Component screen, string side) { return screen.transform.Find("scroll/" + side).GetComponent<Button>(); }

    static string Label(Component button) { return button.transform.Find("Text").GetComponent<Text>().text; }

    /// <summary>
    /// Instantiated objects carry the "(Clone)" suffix, so this gives names such as "gun1(Clone)".
    /// </summary>
    static string HomeGun() { return PlayerRoleController.Instance.playerTransform.GetComponentInChildren<GunManager>().name; }

    [Fact]
    public void GunChooserBrowsesShowsStatsAndRoutesBuysAndChoosesTheGunTheHomeCharacterTakes()
    {
        GoHome();
        ChoseGunUIManager ui = Show<ChoseGunUIManager>("chose_gun");
        RectTransform content = ui.scrollRectHelper.GetComponent<ScrollRect>().content;
        Assert.Equal(Scenes.GunCount, content.childCount);
        Assert.Equal("Pistol", ui.gunNameText.text);
        Assert.Equal(0.3f, ui.damageProgressBar.fillAmount, 3);
        Assert.Equal(0.75f, ui.fireRateProgressBar.fillAmount, 3);
        Assert.True(ui.buttonChose.gameObject.activeSelf);
        Assert.False(ui.buttonCoin.gameObject.activeSelf);
        Assert.False(Arrow(ui, "left").gameObject.activeSelf);
        Assert.True(Arrow(ui, "right").gameObject.activeSelf);
        // The centred gun is drawn at scale 2 and its neighbours at 1.
        Assert.Equal(2f, content.GetChild(0).localScale.x, 2);

        Host.Click(Arrow(ui, "right"));
        Host.Run(1f);
        Assert.Equal(1, ui.scrollRectHelper.CurrentIndex);
        // The gun carousel moves 200 per item, so index 1 sits at -200; the precision of 0 allows
        // for the animated snap.
        Assert.Equal(-200f, content.anchoredPosition.x, 0);
        Assert.Equal(2f, content.GetChild(1).localScale.x, 2);
        Assert.Equal(1f, content.GetChild(0).localScale.x, 2);
        Assert.Equal("Revolver", ui.gunNameText.text);
        Assert.True(Arrow(ui, "left").gameObject.activeSelf);
        // Browsing alone arms the home character with the shown gun, even while that gun is locked
        // and cannot be chosen.
        Assert.Equal("gun1(Clone)", HomeGun());
        Assert.False(ui.buttonChose.gameObject.activeSelf);
        // With two buy buttons shown they sit at ±144; with three, further on, they sit at -200, 0
        // and 200.
        Assert.Equal(new Vector3(-144f, -250f, 0f), ui.buttonCoin.transform.localPosition);
        Assert.Equal(new Vector3(144f, -250f, 0f), ui.buttonAds.transform.localPosition);
        Assert.Equal("300", Label(ui.buttonCoin));
        Assert.Equal("0/3", Label(ui.buttonAds));

        Host.Click(ui.buttonCoin.GetComponent<Button>());
        // The profile starts with 500 coins here, so the 300-coin Revolver leaves 200.
        Assert.Equal(200, Profile.CoinCount);
        Assert.True(ui.buttonChose.gameObject.activeSelf);
        Assert.False(ui.buttonCoin.gameObject.activeSelf);

        // A drag as the scroll rect delivers it: the content moves, the drag ends, the carousel snaps.
        content.anchoredPosition = new Vector2(-780f, 0f);
        ui.scrollRectHelper.OnEndDrag(new PointerEventData());
        Host.Run(1f);
        Assert.Equal(-800f, content.anchoredPosition.x, 0);
        Assert.Equal("Shotgun", ui.gunNameText.text);
        Assert.Equal(-200f, ui.buttonCoin.transform.localPosition.x);
        Assert.Equal(0f, ui.buttonIab.transform.localPosition.x);
        Assert.Equal(200f, ui.buttonAds.transform.localPosition.x);
        Assert.Equal("$ - -", Label(ui.buttonIab));
        Assert.Equal(1f, ui.damageProgressBar.fillAmount);

        // -1250 is 6.25 steps, so the snap lands on index 6, Gatling, which is five left steps
        // from Revolver at index 1.
        content.anchoredPosition = new Vector2(-1250f, 0f);
        ui.scrollRectHelper.OnEndDrag(new PointerEventData());
        Host.Run(1f);
        Assert.Equal("Gatling", ui.gunNameText.text);
        // This gun offers no purchase route, only the reward notice.
        Assert.True(ui.noticeReward.activeSelf);
        Assert.False(ui.buttonCoin.gameObject.activeSelf || ui.buttonAds.gameObject.activeSelf || ui.buttonIab.gameObject.activeSelf);
        Assert.False(Arrow(ui, "right").gameObject.activeSelf);

        for (int i = 0; i < 5; i++) { Host.Click(Arrow(ui, "left")); Host.Run(0.5f); }
        Assert.Equal("Revolver", ui.gunNameText.text);
        Host.Click(ui.buttonChose);
        Host.Run(0.5f);
        // Choosing disables the ScrollRect, locking the carousel, and relabels the button with the
        // localized text under key "5".
        Assert.False(ui.scrollRectHelper.GetComponent<ScrollRect>().enabled);
        Assert.Equal(Localization.GetText("5"), Label(ui.buttonChose));
        Assert.Equal(1, Profile.WeaponId);
        Assert.Equal("gun1(Clone)", HomeGun());
        // Back only deactivates the screen; it is not destroyed.
        Host.Click(Back(ui));
        Assert.False(ui.gameObject.activeSelf);

        // After a restart, the chosen weapon, the unlock and the coin balance must all come back
        // from saved data.
        Restart();
        StartGame();
        Assert.Equal(1, Profile.WeaponId);
        Assert.True(Data.CurrentGameData.gunInfoArray[1].unlock);
        Assert.Equal(200, Profile.CoinCount);
    }

    [Fact]
    public void GunPanelStartsAtTheSavedGunBuysWithCoinsAndSavesTheChoice()
    {
        GoHome();
        // The saved id is set before Open, so the panel starts at that gun.
        Profile.WeaponId = 1;
        GunSelectionPanel ui = Open<GunSelectionPanel>("GunSelectionPanel");
        Assert.Equal(1, ui.scrollRectHelper.CurrentIndex);
        Assert.Equal("Revolver", ui.gunNameText.text);
        Assert.Equal("300", Label(ui.buttonCoin));

        Host.Click(ui.buttonCoin.GetComponent<Button>());
        Assert.Equal(200, Profile.CoinCount);
        Assert.True(Data.CurrentGameData.gunInfoArray[1].unlock);
        Assert.True(ui.buttonChose.gameObject.activeSelf);

        Host.Click(Arrow(ui, "left"));
        Host.Run(0.5f);
        Assert.Equal("Pistol", ui.gunNameText.text);
        Host.Click(ui.buttonChose);
        Assert.False(ui.scrollRectHelper.GetComponent<ScrollRect>().enabled);
        Assert.Equal(Localization.GetText("5"), Label(ui.buttonChose));
        Assert.Equal(0, Profile.WeaponId);
        Host.Click(ui.buttonChose);
        // A second tap on the button undoes the lock: the ScrollRect is enabled again and the
        // label reads "Select", but the saved id stays.
        Assert.Equal((true, "Select", 0), (ui.scrollRectHelper.GetComponent<ScrollRect>().enabled, Label(ui.buttonChose), Profile.WeaponId));
    }

    [Fact]
    public void CharacterChooserShowsLocksBuysWithCoinsAndTheHomeCharacterChanges()
    {
        GoHome();
        ChosePlayerUIManager ui = Show<ChosePlayerUIManager>("chose_player");
        RectTransform content = ui.scrollRectHelper.GetComponent<ScrollRect>().content;
        Assert.Equal(Scenes.PlayerCount, content.childCount);
        // The content is widened to hold every character item.
        Assert.Equal(1600f, content.sizeDelta.x);
        Assert.Equal("Cowboy", ui.playerNameText.text);
        Assert.Equal("Quick on the draw.", ui.playerDescriptionText.text);
        // Only the first character starts unlocked.
        Assert.False(content.GetChild(0).Find("lock").gameObject.activeSelf);
        Assert.True(content.GetChild(1).Find("lock").gameObject.activeSelf);
        Transform cowboy = PlayerRoleController.Instance.playerTransform;

        Host.Click(Arrow(ui, "right"));
        Host.Frames(2);
        // Compared with no tolerance after two frames, so this carousel must already rest exactly
        // at -200.
        Assert.Equal(-200f, content.anchoredPosition.x);
        Assert.Equal("Hayley", ui.playerNameText.text);
        Assert.Equal("500", Label(ui.buttonCoin));
        Assert.Equal("0/5", Label(ui.buttonAds));
        Assert.Equal("player1(Clone)", PlayerRoleController.Instance.playerTransform.name);
        // Showing a character swaps the home character for a new clone and deactivates the cowboy
        // rather than destroying it; the later Assert.Same shows the cowboy is reused.
        Assert.False(cowboy.gameObject.activeSelf);

        Host.Click(ui.buttonCoin.GetComponent<Button>());
        // 500 coins minus Hayley's price of 500 leaves 0.
        Assert.Equal(0, Profile.CoinCount);
        Assert.False(content.GetChild(1).Find("lock").gameObject.activeSelf);
        Host.Click(ui.buttonChose);
        Assert.False(ui.scrollRectHelper.GetComponent<ScrollRect>().enabled);
        Assert.Equal(1, Profile.PlayerId);

        Host.Click(ui.buttonChose);
        Assert.True(ui.scrollRectHelper.GetComponent<ScrollRect>().enabled);
        Host.Click(Back(ui));
        Assert.Same(ui, Show<ChosePlayerUIManager>("chose_player"));
        Host.Click(Arrow(ui, "left"));
        Host.Frames(2);
        Assert.Equal("Cowboy", ui.playerNameText.text);
        Assert.Same(cowboy, PlayerRoleController.Instance.playerTransform);
        Assert.True(cowboy.gameObject.activeSelf);

        Restart();
        GoHome();
        // PlayerId 1 was saved, so the home scene rebuilds Hayley after the restart.
        Assert.Equal("player1(Clone)", PlayerRoleController.Instance.playerTransform.name);
        content = Show<ChosePlayerUIManager>("chose_player").scrollRectHelper.GetComponent<ScrollRect>().content;
        Assert.False(content.GetChild(1).Find("lock").gameObject.activeSelf);
        Assert.True(content.GetChild(2).Find("lock").gameObject.activeSelf);
    }

    [Fact]
    public void CharacterPanelStartsAtTheSavedCharacterBuysWithCoinsAndSavesTheChoice()
    {
        GoHome();
        Profile.PlayerId = 2;
        PlayerSelectionPanel ui = Open<PlayerSelectionPanel>("PlayerSelectionPanel");
        RectTransform content = ui.scrollRectHelper.GetComponent<ScrollRect>().content;
        // PlayerId 2 gives 2 × -200 = -400.
        Assert.Equal(-400f, content.anchoredPosition.x);
        Assert.Equal("Cookie", ui.playerNameText.text);
        Assert.Equal("Sweet but tough.", ui.playerDescriptionText.text);
        Assert.Equal("800", Label(ui.buttonCoin));

        Host.Click(Arrow(ui, "left"));
        Host.Frames(2);
        Assert.Equal("Hayley", ui.playerNameText.text);
        // Character items scale to 1.2 when centred, not 2 as guns do.
        Assert.Equal((1f, 1.2f), (content.GetChild(2).localScale.x, content.GetChild(1).localScale.x));
        Assert.Equal("500", Label(ui.buttonCoin));
        Host.Click(ui.buttonCoin.GetComponent<Button>());
        Assert.Equal(0, Profile.CoinCount);
        Assert.True(Data.CurrentGameData.playerInfoArray[1].unlock);
        Assert.False(content.GetChild(1).Find("lock").gameObject.activeSelf);
        Host.Click(ui.buttonChose);
        Assert.False(ui.scrollRectHelper.GetComponent<ScrollRect>().enabled);
        Assert.Equal(1, Profile.PlayerId);
        Host.Click(ui.buttonChose);
        Assert.Equal((true, "Select", 1), (ui.scrollRectHelper.GetComponent<ScrollRect>().enabled, Label(ui.buttonChose), Profile.PlayerId));
    }

    [Fact]
    public void UnlockRulesCoinsShortRefuseAdsUnlockAtTheTargetAndAnUnpaidPurchaseUnlocksNothing()
    {
        GoHome();
        ChoseGunUIManager ui = Show<ChoseGunUIManager>("chose_gun");
        Host.Click(Arrow(ui, "right"));
        Host.Run(0.5f);
        Button ads = ui.buttonAds.GetComponent<Button>();
        // The first tap has no ad provided and the second gets a skipped one; neither adds to the
        // watched count.
        Host.Click(ads);
        Advertisement.ProvideForTest("rewardedVideo", ShowResult.Skipped);
        Host.Click(ads);
        Assert.Equal(0, Profile.AdsWatchedCount);
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(Data.CurrentGameData.gunInfoArray[1].unlock);
            Advertisement.ProvideForTest("rewardedVideo", ShowResult.Finished);
            Host.Click(ads);
            Assert.Equal(i, Profile.AdsWatchedCount);
        }
        Assert.True(Data.CurrentGameData.gunInfoArray[1].unlock);
        Assert.True(ui.buttonChose.gameObject.activeSelf);
        Assert.False(ui.buttonAds.gameObject.activeSelf);

        for (int i = 0; i < 3; i++) { Host.Click(Arrow(ui, "right")); Host.Run(0.5f); }
        Assert.Equal("Shotgun", ui.gunNameText.text);
        // At 500 coins the Shotgun purchase is refused, and the balance stays unchanged.
        Host.Click(ui.buttonCoin.GetComponent<Button>());
        Host.Click(ui.buttonIab.GetComponent<Button>());
        // Host.Calls records the purchase request, but with no completed purchase the gun stays
        // locked, even after a restart.
        Assert.Contains(Host.Calls, c => c.StartsWith("GoogleIAB.purchaseProduct"));
        Assert.Equal(500, Profile.CoinCount);
        Assert.True(ui.buttonIab.gameObject.activeSelf && ui.buttonCoin.gameObject.activeSelf);

        Restart();
        StartGame();
        Assert.True(Data.CurrentGameData.gunInfoArray[1].unlock);
        Assert.False(Data.CurrentGameData.gunInfoArray[4].unlock);
        Assert.Equal(3, Profile.AdsWatchedCount);
    }
}
