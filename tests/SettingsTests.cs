/*
 * Exercises the settings popup, the rate, quit and reset panels, the achievement and career popups
 * and a few scene objects, mostly by clicking buttons and reading Host.Calls, the record of calls
 * the game made out to sound, URL, quit, store and analytics services. Popups are opened from
 * home-screen buttons and found by clone name, while standalone panels are instantiated from
 * Resources under UIRoot. Persistence is checked by changing a setting, calling Restart and
 * reading the value back after GoHome.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Matches the recorded call against the tone's numeric enum value, so renumbering ToneId
    /// changes which call is matched.
    /// </summary>
    static bool Played(ToneId tone) { return Host.Calls.Contains("SoundPlayer.play " + (int)tone); }

    // A home-screen button's popup, opened; the panel inside it.
    static T Open<T>(Button homeButton, string popup) where T : Component
    {
        Host.Click(homeButton);
        Host.Step();
        // The popup root is found by clone name and the panel is searched for below it, since the
        // component need not sit on the root.
        return GameObject.Find(popup + "(Clone)").GetComponentInChildren<T>();
    }

    static SettingsPanel OpenSettings() { return Open<SettingsPanel>(HomeSceneUIManager.Instance.setupButton, "Setup"); }

    static void Close(string popup)
    {
        Host.Click(GameObject.Find(popup + "(Clone)").GetComponent<PopupBase>().goBackButton);
        // The Step lets Unity's deferred destruction finish before anything looks for the popup
        // again.
        Host.Step();
    }

    // A panel the scene holds, placed under the home scene's UI root.
    static T Place<T>(string path) where T : Component
    {
        // The as cast yields null for a path that loads nothing, and Instantiate then throws.
        GameObject go = Object.Instantiate(Resources.Load(path) as GameObject, GameObject.Find("UIRoot").transform);
        // One Step lets the panel's Start run before it is returned.
        Host.Step();
        return go.GetComponent<T>();
    }

    [Fact]
    public void SetupPopupTogglesTheSettingsPicksTheBloodColourAndOpensRateAndEmail()
    {
        GoHome();
        SettingsPanel panel = OpenSettings();
        // Opening the popup plays tone H101_1.
        Assert.True(Played(ToneId.H101_1));
        Assert.Equal("Sound: on", panel.soundText.text);

        // A new profile starts with music off and sound on.
        Assert.Equal("Music: off", panel.musicText.text);
        Host.Click(panel.musicButton);
        Assert.True(AudioManager.Instance.MusicOn);
        Assert.Equal("Music: on", panel.musicText.text);
        Host.Click(panel.musicButton);
        // Turning music back off records a pause of sound 0.
        Assert.Equal(("Music: off", true), (panel.musicText.text, Host.Calls.Contains("SoundPlayer.pause 0")));
        Host.Click(panel.notificationButton);
        Assert.False(Utility.Instance.enableNotification);
        Assert.Equal("Notifications: off", panel.notificationText.text);
        Host.Click(panel.notificationButton);
        Assert.Equal("Notifications: on", panel.notificationText.text);
        Host.Click(panel.soundButton);
        // The click tone is recorded because sound was still on when the button was pressed.
        Assert.True(Played(ToneId.click2));
        Assert.False(AudioManager.Instance.SoundOn);
        Assert.Equal("Sound: off", panel.soundText.text);

        Host.Click(panel.greenBloodColourButton);
        Assert.Equal(Color.green, Utility.Instance.bloodColour);
        Assert.True(panel.greenCheckObject.activeSelf);
        Host.Click(panel.rateusButton);
        Host.Click(panel.emailButton);
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.game", Host.Calls);
        Assert.Contains("Application.OpenURL mailto:support@example.com", Host.Calls);

        // The fighters made after the choice bleed green.
        Close("Setup");
        PlayerRoleController before = PlayerRoleController.Instance;
        SceneLoader.Instance.LoadHomeScene();
        // Waits for a new controller instance that has its player set, so the fighter read below
        // was built after the green choice.
        RunUntil(() => PlayerRoleController.Instance != before && PlayerRoleController.Instance?.playerTransform != null);
        // Color is a struct, so bleed keeps the value read here even after red is chosen.
        Color bleed = PlayerRoleController.Instance.playerTransform.GetComponent<PlayerController>().woundConfig.bloodColor;
        Host.Click(OpenSettings().redBloodColourButton);
        Assert.Equal(Color.green, bleed);
    }

    [Fact]
    public void OnlyTheChosenBloodColourIsChecked()
    {
        GoHome();
        SettingsPanel panel = OpenSettings();
        GameObject[] checks = { panel.redCheckObject, panel.yellowCheckObject, panel.greenCheckObject };
        // Red is the checked colour on a new profile.
        Assert.Equal(new[] { true, false, false }, checks.Select(c => c.activeSelf));
        Host.Click(panel.yellowBloodColourButton);
        Assert.Equal(new[] { false, true, false }, checks.Select(c => c.activeSelf));
        Close("Setup");

        panel = OpenSettings();
        checks = new[] { panel.redCheckObject, panel.yellowCheckObject, panel.greenCheckObject };
        // The yellow choice outlives closing and reopening the popup.
        Assert.Equal(new[] { false, true, false }, checks.Select(c => c.activeSelf));
        Host.Click(panel.redBloodColourButton);
        Assert.Equal(Color.red, Utility.Instance.bloodColour);
    }

    [Fact]
    public void ATonePlaysWithSoundOnAndIsSilentWithSoundOffAndPausingPausesAllSoundUntilTheMusicResumes()
    {
        GoHome();
        // The instance in use is an AudioManager2.
        Assert.IsType<AudioManager2>(AudioManager.Instance);
        Assert.True(AudioManager.Instance.SoundOn);
        SettingsPanel panel = OpenSettings();
        Host.Click(panel.redBloodColourButton);
        Assert.True(Played(ToneId.click1));

        Host.Click(panel.soundButton);
        Host.Click(panel.musicButton);
        // Clearing the record leaves only calls made with sound off for the check below.
        Host.Calls.Clear();
        Host.Click(panel.redBloodColourButton);
        Close("Setup");
        Host.Click(HomeSceneUIManager.Instance.achievementButton);
        // Neither the colour click, closing the popup nor the achievement button plays a tone with
        // sound off.
        Assert.DoesNotContain(Host.Calls, c => c.StartsWith("SoundPlayer.play"));

        Host.Pause(true);
        Assert.Contains("SoundPlayer.pauseAll", Host.Calls);
        Host.Pause(false);
        // Music was switched on above, so unpausing starts sound 0 again.
        Assert.Contains("SoundPlayer.play 0", Host.Calls);
    }

    [Fact]
    public void TheSettingsSurviveARestart()
    {
        GoHome();
        SettingsPanel panel = OpenSettings();
        Host.Click(panel.soundButton);
        Host.Click(panel.musicButton);
        Host.Click(panel.notificationButton);
        Host.Click(panel.greenBloodColourButton);
        // All four choices must be saved, not just held in memory, to come back after this.
        Restart();
        GoHome();
        Assert.False(AudioManager.Instance.SoundOn);
        Assert.True(AudioManager.Instance.MusicOn);
        Assert.False(Utility.Instance.enableNotification);

        panel = OpenSettings();
        // The green choice is still checked after the restart.
        Assert.True(panel.greenCheckObject.activeSelf);
        Host.Click(panel.soundButton);
        Host.Click(panel.musicButton);
        Restart();
        GoHome();
        Assert.True(AudioManager.Instance.SoundOn);
        Assert.False(AudioManager.Instance.MusicOn);
    }

    [Fact]
    public void RatePanelTogglesTheRatePromptRatesAndCloses()
    {
        GoHome();
        RatePanel panel = Place<RatePanel>("Prefab/UI/Panel/RatePanel");
        // A new profile does not allow the rate prompt.
        Assert.False(Data.AllowRatePopup);
        Host.Click(panel.tickCheckButton);
        Assert.True(Data.AllowRatePopup);
        Assert.True(panel.transform.Find("background/tickchoose/tick").gameObject.activeSelf);
        Host.Click(panel.tickCheckButton);
        Assert.False(Data.AllowRatePopup);
        Assert.False(panel.transform.Find("background/tickchoose/tick").gameObject.activeSelf);
        Host.Click(panel.RateButton);
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.game", Host.Calls);
        Host.Click(panel.cancelButton);
        Host.Step();
        // Unity's overloaded == reports a destroyed object as null; Assert.Null would not, since
        // the C# reference is still set.
        Assert.True(panel == null);
    }

    [Fact]
    public void QuitPanelClosesOrQuitsAndResetPanelZeroesRewardAndTicket()
    {
        GoHome();
        QuitConfirmPanel quit = Place<QuitConfirmPanel>("Prefab/UI/Panel/QuitConfirmPanel");
        Host.Click(quit.quitButton);
        // Quit is recorded while the panel stays up, and cancel then destroys it.
        Assert.Contains("Application.Quit", Host.Calls);
        Host.Click(quit.cancelButton);
        Host.Step();
        Assert.True(quit == null);

        Profile.reward = 5;
        Profile.ticket = 2;
        Host.Click(Place<ConfirmResetPanel>("Prefab/UI/Panel/ConfirmResetPanel").confirmButton);
        // The sum is 0 only if the confirm zeroes both the 5 and the 2.
        Assert.Equal(0, Profile.reward + Profile.ticket);
    }

    [Fact]
    public void AchievementPopupShowsSixRowsWithTheSavedCounts()
    {
        StartGame();
        Data.AddAchievement(AchievementType.HeadShot, 3);
        // The restart makes the count come from saved data rather than memory.
        Restart();
        GoHome();
        AchievementList list = Open<AchievementList>(HomeSceneUIManager.Instance.achievementButton, "Achievement");
        Assert.Equal(6, list.parent.childCount);
        // Rows follow the order of AchievementType, so an enum value is its row index.
        Transform row = list.parent.GetChild((int)AchievementType.HeadShot);
        Assert.Equal("Sharpshooter", row.Find("title").GetComponent<Text>().text);
        Assert.Equal("3", row.Find("Image/Text").GetComponent<Text>().text);
        Assert.False(row.Find("Image/lock").gameObject.activeSelf);
        Assert.True(list.parent.GetChild(0).Find("Image/lock").gameObject.activeSelf);
    }

    [Fact]
    public void CareerPopupShowsTheRoundsOpensNewCareerAndTheLeaderboard()
    {
        StartGame();
        Profile.HighScore = 7;
        Profile.CareerRound = 3;
        GoHome();
        CareerPanel panel = Open<CareerPanel>(HomeSceneUIManager.Instance.careerModeButton, "Careermode");
        Assert.Equal("7", panel.transform.Find("background/currentandtopscore/topscore").GetComponent<Text>().text);
        // The top score shows HighScore and the current score shows CareerRound.
        Assert.Equal("3", panel.transform.Find("background/currentandtopscore/currentscore").GetComponent<Text>().text);

        Host.Click(panel.newCareerButton);
        Host.Step();
        // The new career button is disabled while its confirm popup is open and enabled again once
        // that closes.
        Assert.False(panel.newCareerButton.enabled);
        Close("StartNewCareer");
        Assert.True(panel.newCareerButton.enabled);

        Host.Click(panel.goGoogleButton);
        Assert.Contains("PlayGames.ShowLeaderboardUI leaderboard", Host.Calls);
    }

    [Fact]
    public void BackgroundSetsTheCameraColourVersusCloudsDriftAndAnalyticsStarts()
    {
        GoHome();
        ParallaxBackground background = Place<ParallaxBackground>("Prefab/Scene/ParallaxBackground");
        Host.Step();
        // Two frames in all have passed since the background was placed before the camera colour
        // is compared.
        Assert.Equal(background.backgroundColor, Camera.main.backgroundColor);

        VSUIManager vs = Place<VSUIManager>("Prefab/Scene/VSUI");
        float x = vs.movingObject[0].target.localPosition.x;
        Host.Run(1f);
        // The first moving object travels 2 units in one second, compared to one decimal place.
        Assert.Equal(x + 2f, vs.movingObject[0].target.localPosition.x, 1);

        Place<AnalyticsTracker>("Prefab/Scene/Analytics");
        // Placing the tracker is enough to record the analytics start call.
        Assert.Contains("Umeng.Start app key App Store", Host.Calls);
    }
}
