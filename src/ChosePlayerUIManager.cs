/*
 * Drives the character selection screen. Index changes, purchase results and coin or ad unlocks
 * all end in ShowPlayerInfo, which rereads the current player entry, shows its name and
 * description, and rebuilds the unlock or choose buttons. A coin unlock also tells the scroll
 * helper to unlock the matching item before the redraw. The choose button toggles between fixing
 * the current character, saving its index as the profile's PlayerId, and releasing it. Each redraw
 * ends by passing the index to PlayerRoleController.OnPlayerChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class ChosePlayerUIManager : MonoBehaviour
{
    public static ChosePlayerUIManager Instance;

    public PlayerScrollRectHelper scrollRectHelper;
    public Text playerNameText;
    public Text playerDescriptionText;
    public ButtonIab buttonIab;
    public ButtonAdsProgress buttonAds;
    public ButtonCoin buttonCoin;
    public Button buttonChose;
    public GameObject noticeReward;

    /// <summary>
    /// pos0 centres a lone button and pos4 is the middle slot of three.
    /// </summary>
    float pos0 = 0;
    float pos4 = 0;

    /// <summary>
    /// True while a character is fixed; each click on the choose button flips it.
    /// </summary>
    bool choseStatus = false;

    /// <summary>
    /// Visible buttons for the current character in left-to-right order, created in Start and
    /// refilled by ShowPlayerInfo.
    /// </summary>
    List<Transform> buttonTransformList;

    void OnCoinSuccess()
    {
        // The scroll index serves as the array slot, the unlock id and the helper's item index, so
        // all three stay aligned.
        int curIndex = scrollRectHelper.CurrentIndex;
        DataCenter.Instance.CurrentGameData.playerInfoArray[curIndex].unlock = true;
        DataCenter.Instance.UnlockObject(UnlockType.Player, curIndex);
        scrollRectHelper.UnlockItem(curIndex);
        ShowPlayerInfo();
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        buttonTransformList = new List<Transform>();
        // Start only scrolls to the saved character; the panel is drawn by ShowPlayerInfo when one
        // of the handlers calls it.
        scrollRectHelper.SetStartPosition(DataCenter.Instance.CurrentProfile.PlayerId);
        buttonChose.onClick.AddListener(OnClickChose);
        buttonCoin.successDelegate = OnCoinSuccess;
    }

    void OnAdsSuccess()
    {
        ShowPlayerInfo();
    }

    /// <summary>
    /// Two buttons sit at -144 and 144, three at -200, 0 and 200.
    /// </summary>
    float pos1 = -144f;
    float pos2 = 144f;
    float pos3 = -200f;
    float pos5 = 200f;

    void OnIabEnd(bool result, PurchaseObject po)
    {
        ShowPlayerInfo();
    }

    void ShowPlayerInfo()
    {
        int index = scrollRectHelper.CurrentIndex;
        // Skips the redraw for an index outside the player list, such as -1.
        if (index < 0 || index >= DataCenter.Instance.CurrentGameData.playerInfoArray.Length)
            return;

        PlayerInfo info = DataCenter.Instance.CurrentGameData.playerInfoArray[index];
        playerNameText.text = info.name;
        playerDescriptionText.text = info.destription;

        //init button
        buttonTransformList.Clear();
        // Everything is hidden and the coin button reset first, so only the buttons chosen below
        // appear.
        buttonIab.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonCoin.Init();
        buttonChose.gameObject.SetActive(false);
        noticeReward.SetActive(false);

        // Ad-gated characters unlock once watched ads reach the requirement, e.g. 5 watched
        // against unlockAdsAmout 4; reward-only characters never unlock here.
        if (!info.unlock&&!info.forReward && DataCenter.Instance.CurrentProfile.AdsWatchedCount>= info.unlockAdsAmout)
        {
            info.unlock = true;
            DataCenter.Instance.UnlockObject(UnlockType.Player, info.id);
        }

        if (info.unlock)
        {
            buttonTransformList.Add(buttonChose.transform);
        }
        else
        {
            // Adding order sets left-to-right order: coin, in-app purchase, ads, reward notice.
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
                buttonAds.successDelegate = OnAdsSuccess;
            }

            if (info.forReward)
            {
                buttonTransformList.Add(noticeReward.transform);
            }
        }

        // One to three entries are placed by x only; other counts leave all buttons hidden.
        int count = buttonTransformList.Count;
        if (count == 1)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos0, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
        }
        else if (count == 2)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos1, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos2, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
        }
        else if (count == 3)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[2].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos3, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos4, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
            buttonTransformList[2].localPosition = new Vector3(pos5, buttonTransformList[2].localPosition.y, buttonTransformList[0].localPosition.z);
        }

        // Called directly, not as a coroutine, with the index just shown.
        PlayerRoleController.Instance.OnPlayerChange(index);
    }

    #region UI method

    void OnClickChose()
    {
        AudioManager.Instance.PlayTone(ToneId.ClickButton);
        choseStatus = !choseStatus;
        if (choseStatus)
        {
            // The helper's scroll lock mirrors this screen's state while a character is fixed.
            scrollRectHelper.ScrollLocked = true;
            // Fixing shows localization key 5 and saves the index read before OnItemChose as
            // PlayerId.
            buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("5");
            int index = scrollRectHelper.CurrentIndex;
            scrollRectHelper.OnItemChose();
            DataCenter.Instance.CurrentProfile.PlayerId = index;
        }
        else
        {
            // Releasing restores the key 118 label; PlayerId keeps the last fixed index.
            scrollRectHelper.ScrollLocked = false;
            buttonChose.transform.Find("Text").GetComponent<Text>().text = Localization.GetText("118");
        }
    }

    /// <summary>
    /// Removing here what OnEnable adds keeps re-enables from registering duplicate handlers.
    /// </summary>
    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowPlayerInfo;
        PluginManager.Instance.purchaseEndDelegate -= OnIabEnd;
    }

    void OnEnable()
    {
        scrollRectHelper.indexChangeDelegate += ShowPlayerInfo;
        PluginManager.Instance.purchaseEndDelegate += OnIabEnd;
    }

    #endregion
}
