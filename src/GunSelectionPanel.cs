/*
 * Gun selection screen that reads the gun under the carousel, fills five stat bars and the name,
 * and shows the actions that fit that gun. An unlocked gun gets a choose toggle; a locked one gets
 * whichever of coin, in-app purchase, ads and reward notice it allows. ShowGunPower is the single
 * refresh path: it runs at Start, on carousel index change, after an in-app purchase ends, after a
 * coin purchase and when ad progress changes. Instance points at this panel from Awake until
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunSelectionPanel : MonoBehaviour 
{
    public static GunSelectionPanel Instance;
    public Image damageProgressBar;
    public Image recoilProgressBar;
    public Image weightProgressBar;
    public Image capabilityProgressBar;
    public Image fireRateProgressBar;
    public Text gunNameText;
    public GunScrollRectHelper scrollRectHelper;
    public ButtonIab buttonIab;
    public ButtonAdsProgress buttonAds;
    public ButtonCoin buttonCoin;
    public Button buttonChose;
    public  GameObject noticeReward;
    private float pos0;
    private float pos1;
    private float pos2;
    private float pos3;
    private float pos4;
    private float pos5;
    private List<Transform> buttonTransformList;
    /// <summary>
    /// Toggle state of buttonChose; it is true while a gun is chosen and scrolling is off.
    /// </summary>
    private bool choseStatus = false;

    public System.Action<int> choseGunDelegate;

    void OnDestroy()
    {
        Instance = null;
    }
    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so a re-enabled panel holds one handler of each
        // and a disabled panel is not refreshed.
        scrollRectHelper.indexChangeDelegate += ShowGunPower;
        PluginManager.Instance.purchaseEndDelegate += OnIabEnd;
    }

    void Start()
    {
        // Must exist before the ShowGunPower call below, which clears it.
        buttonTransformList = new List<Transform>();
        scrollRectHelper.SetStartPosition(DataCenter.Instance.CurrentProfile.WeaponId);
        ShowGunPower();

        // Each tap flips choseStatus; the true state locks scrolling and saves the gun, and a
        // second tap unlocks scrolling again without changing what is saved.
        buttonChose.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M101_1);
            choseStatus = !choseStatus;
            if (choseStatus)
            {
                scrollRectHelper.ScrollDisabled = true;
                buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("5");
                int index = scrollRectHelper.CurrentIndex;
                scrollRectHelper.OnItemChose();
                DataCenter.Instance.CurrentProfile.WeaponId = index;
            }
            else
            {
                scrollRectHelper.ScrollDisabled = false;
                buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("118");
            }
        });
        buttonCoin.successDelegate = OnCoinBuySucceed;
    }
    void OnIabEnd(bool result, PurchaseObject po)
    {
        ShowGunPower();
    }

    private void OnCoinBuySucceed()
    {
        // The bought gun is whichever item the carousel currently shows. The refresh then swaps
        // the purchase buttons for the choose button.
        int chosedGunIndex = scrollRectHelper.CurrentIndex;
        DataCenter.Instance.CurrentGameData.gunInfoArray[chosedGunIndex].unlock = true;
        DataCenter.Instance.UnlockObject(UnlockType.Gun, chosedGunIndex);
        ShowGunPower();
    }

    private void OnShowAdsDataChanged()
    {
        ShowGunPower();
    }
   

    void ShowGunPower()
    {
        int index = scrollRectHelper.CurrentIndex;
        // If the index falls outside the array, the display keeps its previous state.
        if (index < 0 || index >= DataCenter.Instance.CurrentGameData.gunInfoArray.Length)
            return;

        GunInfo info = DataCenter.Instance.CurrentGameData.gunInfoArray[index];
        // Bars and unlock rule as on the gun chooser screen.
        damageProgressBar.fillAmount = info.damage / 10f;
        recoilProgressBar.fillAmount = info.recoil / 10f;
        weightProgressBar.fillAmount = info.weight / 10f;
        capabilityProgressBar.fillAmount = info.capacity / 40f;
        // Lower fireRate values fill more: 0.5 gives (2 - 0.5) / 2 = 0.75, and 2 or more gives an
        // empty bar since fillAmount is clamped to 0..1. Capacity 30 gives 30 / 40 = 0.75.
        fireRateProgressBar.fillAmount = (2f - info.fireRate) / 2f;
        gunNameText.text = info.gunName;
        // Reward-only guns never unlock from the ad count; other guns unlock once AdsWatchedCount
        // reaches unlockAdsAmout.
        if (!info.unlock && !info.forReward && DataCenter.Instance.CurrentProfile.AdsWatchedCount >= info.unlockAdsAmout)
            DataCenter.Instance.UnlockObject(UnlockType.Gun, info.id);

        buttonTransformList.Clear();
        // All five options are hidden first, and only those added to buttonTransformList are shown
        // again, so no stale button survives a gun change.
        foreach (Component option in new Component[] { buttonIab, buttonAds, buttonCoin, buttonChose, noticeReward.transform })
            option.gameObject.SetActive(false);
        buttonCoin.coinNeedCount = info.coinCost;
        buttonAds.adsNeedCount = info.unlockAdsAmout;
        buttonAds.successDelegate = OnShowAdsDataChanged;
        buttonIab.Init(info);
        if (info.unlock) buttonTransformList.Add(buttonChose.transform);
        else
        {
            // A locked gun may show several options together: coinCost 500 with unlockAdsAmout 3
            // shows both the coin and the ads button.
            if (info.coinCost > 0) buttonTransformList.Add(buttonCoin.transform);
            if (info.iabProduct != 0) buttonTransformList.Add(buttonIab.transform);
            if (info.unlockAdsAmout > 0) buttonTransformList.Add(buttonAds.transform);
            if (info.forReward) buttonTransformList.Add(noticeReward.transform);
        }
        foreach (Transform option in buttonTransformList)
            option.gameObject.SetActive(true);
    }

 

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowGunPower;
        PluginManager.Instance.purchaseEndDelegate -= OnIabEnd;

    }
}
