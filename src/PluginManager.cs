/*
 * Singleton bridge to the ad and billing plugins: Unity Ads rewarded videos, AdMob objects, Google
 * Play billing through GoogleIAB and its GoogleIABManager events, and the Play Games leaderboard.
 * Awake sets Instance, Start reads the stored no-ads flag and starts AdsManager's init coroutine,
 * and OnEnable/OnDisable attach and detach the billing handlers. InitIab must run before billing
 * reports support, because that handler queries inventory with the id array InitIab builds. A
 * purchase goes out through BuyProduct and comes back to purchaseEndDelegate through
 * purchaseSucceededEvent or purchaseFailedEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class PluginManager : MonoBehaviour {
    /// <summary>
    /// Only the key's presence matters: Start tests HasKey, so the stored 0 still means ads are
    /// off.
    /// </summary>
    private static string ShowAdsKey = "DONT_SHOW_ADS";

    /// <summary>
    /// Instance is set in Awake and cleared in OnDestroy, so the last instance to wake replaces any
    /// earlier one.
    /// </summary>
    public static PluginManager Instance;

    public Color fadeColor;
    [Header("IAB Key")]
    public string iabKey;
    [Header("Umeng")]
    public string umengAppKey;
    public string umengPlatform;
    [Header("Online Config")]
    public string onlineConfigAppKey;
    [Header("Admob Ads")]
    public string androidAdsInterstitial;
    public string androidAdsBanner;
    public string iosAdsInterstitial;
    public string iosAdsBanner;
    public string leaderBoardKey;
    public string unityAdsId;
    public string email;
    public bool showIAP;
    private bool adsDisable;
    private bool rewardBasedEventHandlersSet;


    /// <summary>
    /// Stored by ShowRewardAds and called by HandleShowResult only when the video finishes. A
    /// skipped or failed ad leaves it uncalled.
    /// </summary>
    private Action rewardFinishedCallback;


    private AdsManager onlineConfig;

    private InterstitialAd interstitial;

    private BannerView banner;

    private string[] iabIdArray;
    private bool iabSupported = false;

    /// <summary>
    /// Maps each product id built in InitIab to that product's index in iabProductInfoArray.
    /// </summary>
    private Dictionary<string, int> productIdIndexDic;

    /// <summary>
    /// Called with true and the current product on success, and with false and null on failure. It
    /// is invoked without a null check, so it must be assigned before any purchase ends.
    /// </summary>
    public Action<bool, PurchaseObject> purchaseEndDelegate;

    // Current product
    private PurchaseObject currentPurchaseObject;


    public bool AdsDisabled {
        get {
            return adsDisable;
        }
    }

    public void SetDontShowAds()
    {
        PlayerPrefs.SetInt(ShowAdsKey, 0);
        // Setting the field too makes ads stop at once instead of after the next Start.
        adsDisable = true;
    }

    // Admob
    private void ShowAdmobAds()
    {
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdLoaded += (sender, e) =>
        {
            interstitial.Show();
        };
    }

    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        IabProductInfo[] productInfoArray = DataCenter.Instance.CurrentGameData.iabProductInfoArray;
        for (int i = 0; i < productInfoArray.Length; i++)
        {
            IabProductInfo productInfo = productInfoArray[i];
            LogUtils.Info("query iab product: "+iabIdArray[i]);
            GoogleSkuInfo skuInfo = skus[i];
            LogUtils.Info(skuInfo.price);
            string priceText = !string.IsNullOrEmpty(skuInfo.price) ? skuInfo.price : "$ - -";
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Reward Finished");
                if (rewardFinishedCallback != null) rewardFinishedCallback();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("The ad failed");
                break;
        }
    }

    public void ShowRewardAds(Action cb)
    {
        // When the rewardedVideo placement is not ready, the method returns without storing cb, so
        // this caller gets no callback.
        while (!Advertisement.IsReady("rewardedVideo"))
        {
            return;
        }
        rewardFinishedCallback = cb;
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        string productId = purchase.productId;
        // Get the index of current purchase item
        ActorSlot index = (ActorSlot)productIdIndexDic[productId];
        purchaseEndDelegate(true, currentPurchaseObject);
        // The product is consumed only after the delegate has run.
        GoogleIAB.consumeProduct(productId);
    }
    public void RequestInterstitial(GamePhase position)
    {
        if (adsDisable) return;
    }


    public void ShowLeaderBoard()
    {
        Debug.Log("ShowLeaderBoard:" + leaderBoardKey);
        // Opens the Play Games leaderboard UI for leaderBoardKey.
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardKey);
    }



    private static void getAuthenticateState(bool success)
    {
        if (success)
        {
            Debug.Log("You've successfully logged in");
        }
    }

    public bool IsBillingSupported {
        get {
            return iabSupported;
        }
    }

    public void QueryInventory()
    {
        // iabIdArray is null until InitIab has run.
        GoogleIAB.queryInventory(iabIdArray);
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        adsDisable = PlayerPrefs.HasKey(ShowAdsKey);
        onlineConfig = AdsManager.Instance;
        // onlineConfig comes from AdsManager.Instance, so that object must already exist when this
        // Start runs. ShowBanner reads it later.
        StartCoroutine(onlineConfig.Init(onlineConfigAppKey));
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private void OnEnable()
    {
        // These are the Google Play Android events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        // Handlers are added on enable and removed the same way on disable, so a disabled manager
        // hears no billing events and the static events drop their reference to it.
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }
    private void OnDisable()
    {
        // These are the Google Play Android events
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    }
    private void billingSupportedEvent()
    {
        Debug.Log("----------Bill Is Support");
        iabSupported = true;
        // Querying at once depends on InitIab having already filled iabIdArray.
        QueryInventory();

    }
    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("----------Bulling Is Not Support: " + error);
        iabSupported = false;
    }

    public void InitIab()
    {
        GoogleIAB.init(iabKey);
        IabProductInfo[] productInfoArray = DataCenter.Instance.CurrentGameData.iabProductInfoArray;
        iabIdArray = new string[productInfoArray.Length];
        productIdIndexDic = new Dictionary<string, int>();
        for (int i = 0; i < productInfoArray.Length; i++)
        {
            // An id is the bundle identifier, a dot, and the product's name lowercased. For bundle
            // a.b and a product whose ToString is Coins, the id is a.b.coins.
            iabIdArray[i] = Application.bundleIdentifier + "." + productInfoArray[i].ToString().ToLower();
            // The indexer is used, not Add, so a duplicate id overwrites the earlier index instead
            // of throwing.
            productIdIndexDic[iabIdArray[i]] = i;
        }
    }

    private static void onPostScore(bool success)
    {
        if (success)
        {
            Debug.Log("Update Score Success");

        }
    }


    public void IsIabSupported()
    {
        GoogleIAB.areSubscriptionsSupported();
    }



    public void ShowBanner()
    {
        if (adsDisable || onlineConfig.ShowBanner == 0)
        {
            return;
        }
    }

    private static void onIABSetup(bool success)
    {
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("-----------query inventory fail: " + error);
    }

    public void HideBanner()
    {
        // Returns quietly while no banner exists.
        if (banner == null) return;
        banner.Hide();
    }

    private void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("----------purchaseFailedEvent: " + error + ", response: " + response);
        // Failure passes null; currentPurchaseObject stays set until the next BuyProduct.
        purchaseEndDelegate(false, null);
    }

    public void BuyProduct(PurchaseObject purchaseObject)
    {
        string keyName= purchaseObject.iabProduct.ToString();
        // Only one purchase is tracked, so a second BuyProduct before the first ends changes which
        // object success reports.
        currentPurchaseObject = purchaseObject;
        // Now let's build our gp identifier to pass as parameter
        string itemPurchasedStr = Application.bundleIdentifier + "." + keyName;
        GoogleIAB.purchaseProduct(itemPurchasedStr);
    }

    public IEnumerator IsReardAdsAvailable(Text adsText, string label)
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            adsText.text = label + " (" + 0 + ")";
            yield return null;
        }
    }
}
