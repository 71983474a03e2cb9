/*
 * Starts Umeng analytics with a fixed app key and channel and verbose logging, then draws two
 * on-screen buttons that report a level's start and finish.
 */
using UnityEngine;

public class AnalyticsTracker : MonoBehaviour {
    private void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true);
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(994f, 674f, 822f, 1447f), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new Rect(1405f, 671f, 99f, 781f), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
    }
}
