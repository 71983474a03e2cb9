/*
 * Drives the gun selection screen. ShowGunPower runs whenever the scroll helper's index changes, a
 * purchase ends, or a coin or ad unlock succeeds. Each run rereads that gun's game-data entry,
 * fills five stat bars and the name, and rebuilds the row of action buttons. A locked gun gets one
 * button per unlock route it offers, while an unlocked gun gets only the choose button, and the
 * visible buttons are spread horizontally by their count. The choose button toggles between fixing
 * the current gun, which freezes scrolling and saves its index to the profile, and releasing it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

public class ChoseGunUIManager : MonoBehaviour
{
    public static ChoseGunUIManager Instance;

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
    public GameObject noticeReward;
    /// <summary>
    /// HideInInspector keeps this public delegate out of the Inspector while other scripts can
    /// still assign it.
    /// </summary>
    [HideInInspector]
    public Action<int> choseGunDelegate = null;

    /// <summary>
    /// X positions for the button row: pos0 centres a lone button and pos4 is the middle slot of
    /// three.
    /// </summary>
    float pos0 = 0;
    float pos4 = 0;
    /// <summary>
    /// Buttons to show for the current gun, in left-to-right order; created in Start and rebuilt on
    /// every ShowGunPower call.
    /// </summary>
    List<Transform> buttonTransformList;

    /// <summary>
    /// True while a gun is fixed by the choose button; each click flips it.
    /// </summary>
    bool choseStatus = false;

    void OnDestroy()
    {
        Instance = null;
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Two buttons sit at -144 and 144, and three at -200, 0 and 200 (pos3, pos4, pos5).
    /// </summary>
    float pos1 = -144f;
    float pos2 = 144f;
    float pos3 = -200f;
    float pos5 = 200f;

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so re-enabling the screen never stacks a
    /// second copy of either.
    /// </summary>
    void OnEnable()
    {
        scrollRectHelper.indexChangeDelegate += ShowGunPower;
        PluginManager.Instance.purchaseEndDelegate += OnIabEnd;
    }

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowGunPower;
        PluginManager.Instance.purchaseEndDelegate -= OnIabEnd;
    }

	void Start ()
    {
        // The list must exist before ShowGunPower runs, because that method clears and refills it.
        buttonTransformList = new List<Transform>();
        // Scrolls to the profile's saved weapon, then draws the panel for whatever index the
        // helper now reports.
        scrollRectHelper.SetStartPosition(DataCenter.Instance.CurrentProfile.WeaponId);
        ShowGunPower();
        buttonChose.onClick.AddListener(OnClickChose);
        buttonCoin.successDelegate = OnCoinSuccess;
    }

    /// <summary>
    /// Result and purchase object are ignored; the redraw alone picks up any unlock the purchase
    /// made.
    /// </summary>
    void OnIabEnd(bool result, PurchaseObject po)
    {
        ShowGunPower();
    }

    void OnCoinSuccess()
    {
        // The scroll index serves as both the array slot and the unlock id; marking the entry
        // first makes the redraw show the choose button instead of the unlock routes.
        int curIndex = scrollRectHelper.CurrentIndex;
        DataCenter.Instance.CurrentGameData.gunInfoArray[curIndex].unlock = true;
        DataCenter.Instance.UnlockObject(UnlockType.Gun, curIndex);
        ShowGunPower();
    }

    void OnAdsSuccess()
    {
        ShowGunPower();
    }

    void ShowGunPower()
    {
        int index = scrollRectHelper.CurrentIndex;
        // Keeps the array read and the layout from running for an index outside the gun list, such
        // as -1.
        if (index < 0 || index >= DataCenter.Instance.CurrentGameData.gunInfoArray.Length)
            return;

        GunInfo info = DataCenter.Instance.CurrentGameData.gunInfoArray[index];
        // Bars map stats to fill amounts: damage, recoil and weight out of 10 (damage 7 gives
        // 0.7), capacity out of 40 (30 gives 0.75).
        damageProgressBar.fillAmount = info.damage / 10f;
        recoilProgressBar.fillAmount = info.recoil / 10f;
        weightProgressBar.fillAmount = info.weight / 10f;
        capabilityProgressBar.fillAmount = info.capacity / 40f;
        // Inverted so a smaller value fills more: 0.5 gives (2 - 0.5) / 2 = 0.75, and 2 gives an
        // empty bar.
        fireRateProgressBar.fillAmount = (2f - info.fireRate) / 2f;
        gunNameText.text = info.gunName;

        //init button
        buttonTransformList.Clear();
        // Everything starts hidden and the coin button is reset, so only the buttons added below
        // become visible.
        buttonIab.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonCoin.Init();
        buttonChose.gameObject.SetActive(false);
        noticeReward.SetActive(false);

        // Ad-gated guns unlock once the profile's watched-ad count reaches the requirement, e.g. 3
        // watched against unlockAdsAmout 3; reward-only guns are excluded, and info.id rather than
        // the scroll index is passed on.
        if (!info.unlock && !info.forReward && DataCenter.Instance.CurrentProfile.AdsWatchedCount >= info.unlockAdsAmout)
        {
            info.unlock = true;
            DataCenter.Instance.UnlockObject(UnlockType.Gun, info.id);
        }

        if (info.unlock)
        {
            buttonTransformList.Add(buttonChose.transform);
        }
        else
        {
            // Adding order sets left-to-right order: coin, in-app purchase, ads, then the reward
            // notice.
            if (info.coinCost > 0)
            {
                buttonCoin.coinNeedCount = info.coinCost;
                buttonTransformList.Add(buttonCoin.transform);
            }
            if (info.iabProduct != 0)
            {
                buttonIab.Init(info);
                buttonTransformList.Add(buttonIab.transform);
            }

            if (info.unlockAdsAmout > 0)
            {
                buttonAds.adsNeedCount = info.unlockAdsAmout;
                buttonTransformList.Add(buttonAds.transform);
                // Reassigned on each redraw so an ad success refreshes this panel.
                buttonAds.successDelegate = OnAdsSuccess;
            }

            if (info.forReward)
            {
                buttonTransformList.Add(noticeReward.transform);
            }
        }

        // Only counts of one to three are laid out, changing x but keeping each button's y and z;
        // any other count leaves every button hidden by the reset above.
        int count = buttonTransformList.Count;
        if(count==1)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos0, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
        }
        else if(count==2)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos1, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos2, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
        }
        else if(count==3)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[2].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos3, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos4, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
            buttonTransformList[2].localPosition = new Vector3(pos5, buttonTransformList[2].localPosition.y, buttonTransformList[0].localPosition.z);
        }

        // Runs PlayerRoleController's OnGunChange for this index as a coroutine on this component.
        StartCoroutine(PlayerRoleController.Instance.OnGunChange(index));
    }

    #region UI methhod

    void OnClickChose()
    {
        AudioManager.Instance.PlayTone(ToneId.ClickButton);
        choseStatus = !choseStatus;
        if (choseStatus)
        {
            // While fixed, scrolling is disabled, the label shows localization key 5, and the
            // index read before OnItemChose is saved as WeaponId.
            scrollRectHelper.ScrollDisabled = true;
            buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("5");
            int index = scrollRectHelper.CurrentIndex;
            scrollRectHelper.OnItemChose();
            DataCenter.Instance.CurrentProfile.WeaponId = index;
        }
        else
        {
            // Releasing re-enables scrolling and restores the label from key 118; the saved
            // WeaponId is left unchanged.
            scrollRectHelper.ScrollDisabled = false;
            buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("118");
        }
    }

    #endregion
}
