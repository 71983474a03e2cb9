// Stand-ins for the services and native plugins the game calls, which are not rebuilt here: ads (Unity Ads,
// Google Mobile Ads), Google Play billing, the Google Play Games leaderboard, Umeng analytics, the native sound
// player and its pool. Billing answers every purchase as unpaid and no ad is ever ready, unless a test's own call
// says otherwise; the others only record what they were asked (Host.Calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    internal static class Stand
    {
        internal static void Clear()
        {
            Advertisements.Advertisement.ready.Clear();
            AndroidJavaObject.paySucceeds = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        public static bool isInitialized { get { return true; } }

        public static bool IsReady(string placementId) { return ready.ContainsKey(placementId); }

        // Shows the video a test provided; the viewer's result goes to the callback.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready.TryGetValue(placementId, out ShowResult result)) return;
            ready.Remove(placementId);
            Host.Calls.Add("Advertisement.Show " + placementId);
            showOptions?.resultCallback?.Invoke(result);
        }

        // A test's own call: one video for the placement, which ends with the given result.
        public static void ProvideForTest(string placementId, ShowResult result) { ready[placementId] = result; }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public void Hide() { Host.Calls.Add("BannerView.Hide"); }
    }

    // No ad ever loads, so OnAdLoaded is never raised.
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request) { }

        public void Show() { }
    }
}

public class GooglePurchase
{
    public string productId { get; set; }
}

public class GoogleSkuInfo
{
    public string price { get; set; }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;

    internal static void BillingNotSupported(string error) { billingNotSupportedEvent?.Invoke(error); }

    internal static void QueryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }

    internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }

    // A test's own call: the store reports the product as paid.
    public static void SucceedPurchaseForTest(string productId) { purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = productId }); }
}

// Google Play billing: no store is reachable, so billing is unsupported and every purchase fails unpaid.
public static class GoogleIAB
{
    public static void init(string publicKey) { GoogleIABManager.BillingNotSupported("billing unavailable"); }

    public static void queryInventory(string[] skus) { GoogleIABManager.QueryFailed("billing unavailable"); }

    public static void areSubscriptionsSupported() { }

    public static void purchaseProduct(string sku)
    {
        Host.Calls.Add("GoogleIAB.purchaseProduct " + sku);
        GoogleIABManager.PurchaseFailed("unpaid: " + sku, 1);
    }

    public static void consumeProduct(string sku) { Host.Calls.Add("GoogleIAB.consumeProduct " + sku); }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void ShowLeaderboardUI(string leaderboardId) { Host.Calls.Add("PlayGames.ShowLeaderboardUI " + leaderboardId); }
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Host.Calls.Add("Umeng.Start " + appKey + " " + channelId); }

        public static void SetLogEnabled(bool value) { Host.Calls.Add("Umeng.SetLogEnabled " + value); }
    }

    public static class GA
    {
        public static void StartLevel(string level) { Host.Calls.Add("Umeng.StartLevel " + level); }

        public static void FinishLevel(string level) { Host.Calls.Add("Umeng.FinishLevel " + level); }
    }
}

// The native sound plugin: records what it is asked to play, pause and set.
public static class SoundPlayer
{
    public static void play(int id) { Host.Calls.Add("SoundPlayer.play " + id); }

    public static void pause(int id) { Host.Calls.Add("SoundPlayer.pause " + id); }

    public static void pauseAll() { Host.Calls.Add("SoundPlayer.pauseAll"); }

    public static void setVolume(int id, float volume, float fade) { Host.Calls.Add("SoundPlayer.setVolume " + id + " " + volume); }
}

public static class PoolManager
{
    public static void makePool(int size) { Host.Calls.Add("PoolManager.makePool " + size); }
}
