using System;
using UnityEngine;
using UnityEngine.UI;

// Starts the game as a player would: the start scene loads the data and the saved profile, Play fades out through
// the loading scene into the home scene. Prints what the game shows. Run it twice: the profile is kept in
// PERSISTENT_DATA_PATH (or the system temp folder).
public static class Program
{
    public static int Main()
    {
        Debug.Quiet = true;
        Console.WriteLine("saved data: " + Application.persistentDataPath);
        Scenes.Boot();
        Console.WriteLine("scene: " + Host.ActiveScene);
        StartSceneUI start = GameObject.Find("StartSceneUI").GetComponent<StartSceneUI>();
        while (!start.txt.gameObject.activeSelf && Time.time < 5f) Host.Step();
        PlayerProfile profile = DataCenter.Instance.CurrentProfile;
        Console.WriteLine("start screen says: " + start.txt.text);
        Console.WriteLine("profile: coins " + profile.CoinCount + ", character " + profile.PlayerId + ", gun " + profile.WeaponId + ", best round " + profile.HighScore);
        Console.WriteLine("tap Play");
        Host.Click(start.playButton);
        while (Host.ActiveScene != "home_scene" && Time.time < 10f) Host.Step();
        Host.Frames(2);
        Console.WriteLine("scene: " + Host.ActiveScene);
        Console.WriteLine("coin display: " + GameObject.Find("coin").GetComponent<Text>().text);
        Console.WriteLine("home character: " + DataCenter.Instance.CurrentGameData.playerInfoArray[profile.PlayerId].name
            + " holding " + DataCenter.Instance.CurrentGameData.gunInfoArray[profile.WeaponId].gunName);
        HomeSceneLeftCornerManager corner = GameObject.Find("left_corner").GetComponent<HomeSceneLeftCornerManager>();
        if (corner.dailyGiftTransform.gameObject.activeSelf)
        {
            Console.WriteLine("corner offer: daily gift; tap it and claim");
            Host.Click(corner.dailyGiftButton);
            Host.Step();
            Host.Click(GameObject.Find("DailyGift(Clone)").GetComponent<DailyRewardPopup>().claimButton);
            Host.Run(2f);
        }
        else
        {
            Console.WriteLine("corner offer: " + (corner.freeChestTransform.gameObject.activeSelf ? "free chest " + corner.freeChestTimeText.text : "special reward")
                + " (today's gift was claimed in an earlier run)");
        }
        Console.WriteLine("coin display: " + GameObject.Find("coin").GetComponent<Text>().text);
        return 0;
    }
}
