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
        Assert.False(ui.playButton.enabled);
        RunUntil(() => Host.ActiveScene == "loading_scene");
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Frames(2);
        Assert.Equal(SceneName.home_scene, SceneLoader.Instance.CurrentSceneType);
        Assert.Equal("500", GameObject.Find("coin").GetComponent<Text>().text);
        Assert.True(File.Exists(Path.Combine(dataPath, "profile.db")));
    }
}
