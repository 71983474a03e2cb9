using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in has global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the player does, with its own saved-data folder.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Debug.Quiet = true;
    }

    public void Dispose()
    {
        Host.Reset();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    protected static DataCenter Data { get { return DataCenter.Instance; } }

    protected static PlayerProfile Profile { get { return DataCenter.Instance.CurrentProfile; } }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    // Start scene up to the tap-to-play screen: game data and profile loaded.
    protected static StartSceneUI StartGame()
    {
        Scenes.Boot();
        StartSceneUI ui = Find<StartSceneUI>("StartSceneUI");
        for (int i = 0; i < 10 && !ui.txt.gameObject.activeSelf; i++) Host.Step();
        return ui;
    }

    // Through Play and the loading scene into the home scene, started.
    protected static void GoHome()
    {
        Host.Click(StartGame().playButton);
        RunUntil(() => Host.ActiveScene == "home_scene");
        Host.Frames(2);
    }

    protected static void RunUntil(Func<bool> done, float seconds = 10f)
    {
        float end = Time.time + seconds;
        while (!done())
        {
            if (Time.time > end) throw new TimeoutException("condition not reached in " + seconds + " s of game time");
            Host.Step();
        }
    }

    // A program restart: everything goes, the settings Utility holds too; saved data stays.
    protected static void Restart() { Host.Reset(); Utility.Instance = new Utility(); }
}
