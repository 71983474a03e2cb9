/*
 * Checks the start screen and the first trip to home, and that saved state, in the profile
 * database and PlayerPrefs, is read back after Restart. Each test begins from a new profile
 * holding 500 coins.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void PlayGoesFromTheStartScreenThroughLoadingToHomeWithTheSavedProfile()
    {
        StartSceneUI ui = StartGame();
        Assert.Equal("Tap to play", ui.txt.text);
        Assert.False(ui.load.gameObject.activeSelf);
        Assert.Equal(500, Profile.CoinCount);

        Host.Click(ui.playButton);
        // The play button is disabled as soon as it is clicked.
        Assert.False(ui.playButton.enabled);
        RunUntil(() => Host.ActiveScene == "loading_scene");
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Frames(2);
        Assert.Equal(SceneName.home_scene, SceneLoader.Instance.CurrentSceneType);
        Assert.Equal("500", GameObject.Find("coin").GetComponent<Text>().text);
        // The database file exists in dataPath once the game has started.
        Assert.True(File.Exists(Path.Combine(dataPath, "profile.db")));
    }

    [Fact]
    public void SavedChangesComeBackAfterARestartBecauseTheDatabaseIsCopiedOnlyOnce()
    {
        StartGame();
        Profile.CoinCount = 820;
        Profile.WeaponId = 2;
        Data.UnlockObject(UnlockType.Gun, 3);
        Data.AddAchievement(AchievementType.HeadShot, 2);

        Restart();
        StartGame();
        Assert.Equal(820, Profile.CoinCount);
        Assert.Equal(2, Profile.WeaponId);
        Assert.True(Data.CurrentGameData.gunInfoArray[3].unlock);
        Assert.False(Data.CurrentGameData.gunInfoArray[2].unlock);
        Assert.Equal(2, Data.CurrentGameData.achievementArray[(int)AchievementType.HeadShot].count);
        // 320 is the coins gained going from 500 to 820.
        Assert.Equal(320, Data.CurrentGameData.achievementArray[(int)AchievementType.CoinReward].count);
    }

    [Fact]
    public void DoubleCoinsStayOnOnceBought()
    {
        StartGame();
        Assert.False(Data.DoubleCoin);
        Data.DoubleCoin = true;
        Restart();
        StartGame();
        Assert.True(Data.DoubleCoin);
    }

    [Fact]
    public void RatePopupIsAllowedAfterFourDailyGiftPeriodsInARowUnlessTurnedOff()
    {
        StartGame();
        // The saved flag already reads 1, yet the prompt stays disallowed until the streak
        // condition holds.
        Assert.Equal(1, PlayerPrefs.GetInt(DataCenter.KEY_ALLOW_RATE_US));
        Assert.False(Data.AllowRatePopup);

        ClaimTimer daily = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);
        // The first claim only starts the streak at 0, so five claims are made to reach four
        // periods.
        for (int day = 0; day < 5; day++) daily.Claim();
        Restart();
        StartGame();
        Assert.True(Data.AllowRatePopup);

        Data.AllowRatePopup = false;
        Restart();
        StartGame();
        Assert.False(Data.AllowRatePopup);
    }
}
