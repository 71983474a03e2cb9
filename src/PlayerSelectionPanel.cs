/*
 * Character selection screen that follows the gun panel's pattern. It shows the name and
 * description of the character under the carousel, plus the actions that fit that character.
 * ShowPlayerInfo is the refresh path, called on carousel index change, after an in-app purchase
 * ends, when ad progress changes and after a coin unlock. Choosing a character stores its index as
 * PlayerId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionPanel : MonoBehaviour
{
    public static PlayerSelectionPanel Instance;
    public PlayerScrollRectHelper scrollRectHelper;
    public Text playerNameText;
    public Text playerDescriptionText;
    public  ButtonIab buttonIab;
    public  ButtonAdsProgress buttonAds;
    public  ButtonCoin buttonCoin;
    public  Button buttonChose;
    public  GameObject noticeReward;

    private float pos0;
    private float pos1;
    private float pos2;
    private float pos3;
    private float pos4;
    private float pos5;
    private bool choseStatus = false;
    private List<Transform> buttonTransformList;

    /// <summary>
    /// Coin unlock of the character the carousel currently shows: it marks the character unlocked
    /// in the game data and through DataCenter and updates the carousel item. The refresh then lets
    /// the choose button replace the purchase options.
    /// </summary>
    private void OnUnlockBuySucceed()
    {
        int chosedItemIndex = scrollRectHelper.CurrentIndex;
        DataCenter.Instance.CurrentGameData.playerInfoArray[chosedItemIndex].unlock = true;
        DataCenter.Instance.UnlockObject(UnlockType.Player, chosedItemIndex);
        scrollRectHelper.UnlockItem(chosedItemIndex);
        ShowPlayerInfo();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void ShowPlayerInfo()
    {
        int index = scrollRectHelper.CurrentIndex;
        // Out-of-range indexes leave the display as it was.
        if (index < 0 || index >= DataCenter.Instance.CurrentGameData.playerInfoArray.Length)
            return;

        PlayerInfo info = DataCenter.Instance.CurrentGameData.playerInfoArray[index];
        playerNameText.text = info.name;
        playerDescriptionText.text = info.destription;
        // Unlock rule as on the character chooser screen.
        if (!info.unlock && !info.forReward && DataCenter.Instance.CurrentProfile.AdsWatchedCount >= info.unlockAdsAmout)
            DataCenter.Instance.UnlockObject(UnlockType.Player, info.id);

        // Same option rules as the gun panel: a locked reward-only character with no coin cost,
        // product or ad count shows just the reward notice.
        buttonTransformList.Clear();
        foreach (Component option in new Component[] { buttonIab, buttonAds, buttonCoin, buttonChose, noticeReward.transform })
            option.gameObject.SetActive(false);
        buttonCoin.coinNeedCount = info.coinCost;
        buttonAds.adsNeedCount = info.unlockAdsAmout;
        buttonAds.successDelegate = OnShowAdsDataChanged;
        buttonIab.Init(info);
        if (info.unlock) buttonTransformList.Add(buttonChose.transform);
        else
        {
            if (info.coinCost > 0) buttonTransformList.Add(buttonCoin.transform);
            if (info.iabProduct != 0) buttonTransformList.Add(buttonIab.transform);
            if (info.unlockAdsAmout > 0) buttonTransformList.Add(buttonAds.transform);
            if (info.forReward) buttonTransformList.Add(noticeReward.transform);
        }
        foreach (Transform option in buttonTransformList)
            option.gameObject.SetActive(true);
    }


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // ShowPlayerInfo clears this list, so it must exist before the first refresh.
        buttonTransformList = new List<Transform>();
        // The carousel opens on the saved PlayerId.
        scrollRectHelper.SetStartPosition(DataCenter.Instance.CurrentProfile.PlayerId);
        // Toggle as in the gun panel: the first tap locks scrolling and stores PlayerId, the
        // second unlocks it.
        buttonChose.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M101_1);
            choseStatus = !choseStatus;
            if (choseStatus)
            {
                scrollRectHelper.ScrollLocked = true;
                buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("4");
                int index = scrollRectHelper.CurrentIndex;
                scrollRectHelper.OnItemChose();
                DataCenter.Instance.CurrentProfile.PlayerId = index;
            }
            else
            {
                scrollRectHelper.ScrollLocked = false;
                buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("118");
            }
        });
        buttonCoin.successDelegate = OnUnlockBuySucceed;
    }

    private void OnShowAdsDataChanged()
    {
        ShowPlayerInfo();
    }
    void OnIabEnd(bool result, PurchaseObject po)
    {
        ShowPlayerInfo();
    }
    void OnEnable()
    {
        // Paired with the removals in OnDisable, so re-enabling does not stack handlers and a
        // disabled panel is not refreshed.
        scrollRectHelper.indexChangeDelegate += ShowPlayerInfo;
        PluginManager.Instance.purchaseEndDelegate += OnIabEnd;
    }

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowPlayerInfo;
        PluginManager.Instance.purchaseEndDelegate -= OnIabEnd;

    }
}
