/*
 * Shows a daily-gift reward popup that grants that day's coins and may also unlock one locked
 * player and one locked gun flagged for reward, all on a single claim click. Init picks the
 * rewards and lays out up to three item slots with plus signs between them. The claim listener
 * registered in Start reads the same reward fields, so Init must have run before the player
 * clicks. A background tween restarts itself on completion, and the popup destroys itself a second
 * after claiming.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class DailyRewardBigboxPopup : PopupBase
{
    public Transform bgTransform;

    public Transform coinTransform;
    public Transform unlockGunTransform;
    public Transform unlockPlayerTransform;
    public Transform plus1Transform;
    public Transform plus2Transform;

    public Button cliamButton;
    /// <summary>
    /// Local x positions for the row layouts: pos0 centres the coin alone; pos1 and pos2 put coin
    /// and one unlock on either side of the plus sign at pos_plus0; pos3, pos4 and pos5 spread
    /// coin, player and gun, with plus signs at pos_plus1 and pos_plus2.
    /// </summary>
    private float pos0 = 0;//x=0
    private float pos1 = -200;//x=-200
    private float pos2 = 200;//x=200
    private float pos3 = -370;//x=-370
    private float pos4 = 0;//x=0
    private float pos5 = 370;//x=370
    private float pos_plus0 = 0;//x=0
    private float pos_plus1 = -200;//x=-200
    private float pos_plus2 = 200;//x=200
    /// <summary>
    /// Every slot and plus sign shares this y, so the items always sit on one horizontal row.
    /// </summary>
    private float posY = 0;

    /// <summary>
    /// Set by Init: the coin amount for the chosen day and the two unlock targets, where -1 means
    /// no reward of that kind.
    /// </summary>
    private int rewardCoinCount;
    private int rewardPlayerId;
    private int rewardGunId;

    protected override void Start()
    {
        base.Start();
        BgRotate();
        // The popup can only be closed by claiming, so the inherited back button is hidden.
        goBackButton.gameObject.SetActive(false);
        cliamButton.onClick.AddListener(() => {

            AudioManager.Instance.PlayTone(ToneId.ClickButton);

            // Coins are granted the moment the button is clicked, once: the button is disabled and
            // the popup destroyed a second later so the effects have time to play.
            cliamButton.enabled = false;
            DataCenter.Instance.CurrentProfile.CoinCount += rewardCoinCount;

            EffectManager.Instance.PlayEffect(EffectManager.EffectType.AddCoin, coinTransform.position);
            // A non-negative id means Init found a reward of that kind; -1 skips both the unlock
            // and its effect.
            if (rewardPlayerId >= 0)
            {
                DataCenter.Instance.UnlockObject(UnlockType.Player, rewardPlayerId);

                EffectManager.Instance.PlayEffect(EffectManager.EffectType.Claim, unlockPlayerTransform.position);
            }
            if (rewardGunId >= 0)
            {
                DataCenter.Instance.UnlockObject(UnlockType.Gun, rewardGunId);

                EffectManager.Instance.PlayEffect(EffectManager.EffectType.Claim, unlockGunTransform.position);
            }
            // Invoke finds Remove by its name string, so renaming that method stops the popup from
            // closing without any compile error.
            Invoke("Remove", 1.0f);
        });
    }
    void BgRotate()
    {
        // Spins the background a full turn about the z axis over 100 seconds; FastBeyond360 lets
        // the tween pass 360 degrees, and the completion callback starts the next turn, so it
        // loops for as long as the popup lives.
        bgTransform.DORotate(Vector3.forward * 360, 100, RotateMode.FastBeyond360).OnComplete(new TweenCallback (OnBgRotateComplete));
    }

    public void Init(int days)
    {
        // Reset to -1 so a reward left unset by the searches below reads as absent.
        rewardPlayerId = -1;
        rewardGunId = -1;
        
        // Starts at 1 for the coin slot, which is always shown; each unlock found adds one, giving
        // 1 to 3.
        int totalItemCount = 1;

        PlayerInfo[] playerArray = DataCenter.Instance.CurrentGameData.playerInfoArray;
        // Only the first player that is still locked and marked for reward is offered, and for
        // players the array index itself is stored as the id.
        for (int i = 0; i < playerArray.Length; i++)
        {
            if (!playerArray[i].unlock && playerArray[i].forReward)
            {
                rewardPlayerId = i;
                totalItemCount += 1;
                break;
            }
        }

        GunInfo[] gunArray = DataCenter.Instance.CurrentGameData.gunInfoArray;
        for (int i = 0; i < gunArray.Length; i++)
        {
            if (!gunArray[i].unlock && gunArray[i].forReward)
            {
                // Unlike the player search, this stores the gun's own id field, and the layout
                // below reads gunArray at that value.
                rewardGunId = gunArray[i].id;
                totalItemCount += 1;
                break;
            }
        }

        // Chooses a layout from the item count. With both a player and a gun found, the count is 3
        // and the row becomes coin at -370, plus at -200, player at 0, plus at 200 and gun at 370.
        switch (totalItemCount)
        {
            case 1:
                // days is a zero-based index into the daily gift table, the same index the daily
                // popup uses for its own coin payout.
                rewardCoinCount = DataCenter.Instance.CurrentGameData.dailyGiftInfoArray[days].coinCount;
                coinTransform.gameObject.SetActive(true);
                // Each slot must have child objects named name and, for unlocks, profile; if one
                // is renamed, Find returns null and the next call throws.
                coinTransform.Find("name").GetComponent<Text>().text = rewardCoinCount + "";
                coinTransform.localPosition = new Vector3(pos0, posY, 0);
                unlockPlayerTransform.gameObject.SetActive(false);
                unlockGunTransform.gameObject.SetActive(false);
                plus1Transform.gameObject.SetActive(false);
                plus2Transform.gameObject.SetActive(false);
                break;
            case 2:
                rewardCoinCount = DataCenter.Instance.CurrentGameData.dailyGiftInfoArray[days].coinCount;
                coinTransform.gameObject.SetActive(true);
                coinTransform.Find("name").GetComponent<Text>().text = rewardCoinCount + "";
                coinTransform.localPosition = new Vector3(pos1, posY, 0);
                plus1Transform.gameObject.SetActive(true);
                plus1Transform.localPosition = new Vector3(pos_plus0, posY, 0);
                plus2Transform.gameObject.SetActive(false);

                // With exactly two items, the second slot holds whichever unlock was found, placed
                // at pos2 to the right of the plus sign.
                if (rewardPlayerId >= 0)
                {
                    unlockPlayerTransform.gameObject.SetActive(true); 
                    unlockPlayerTransform.Find("name").GetComponent<Text>().text = playerArray[rewardPlayerId].name;
                    unlockPlayerTransform.Find("profile").GetComponent<Image>().sprite = playerArray[rewardPlayerId].profileSprite;
                    unlockPlayerTransform.localPosition = new Vector3(pos2, posY, 0);
                    unlockGunTransform.gameObject.SetActive(false);
                }
                else
                {
                    unlockGunTransform.gameObject.SetActive(true);
                    unlockGunTransform.Find("name").GetComponent<Text>().text = gunArray[rewardGunId].gunName;
                    unlockGunTransform.Find("profile").GetComponent<Image>().sprite = gunArray[rewardGunId].profileSprite;
                    unlockGunTransform.localPosition = new Vector3(pos2, posY, 0);
                    unlockPlayerTransform.gameObject.SetActive(false);
                }
                break;
            case 3:
                rewardCoinCount = DataCenter.Instance.CurrentGameData.dailyGiftInfoArray[days].coinCount;
                coinTransform.gameObject.SetActive(true);
                coinTransform.Find("name").GetComponent<Text>().text = rewardCoinCount + "";
                coinTransform.localPosition = new Vector3(pos3, posY, 0);
                plus1Transform.gameObject.SetActive(true);
                plus1Transform.localPosition = new Vector3(pos_plus1, posY, 0);
                unlockPlayerTransform.gameObject.SetActive(true);
                unlockPlayerTransform.Find("name").GetComponent<Text>().text = playerArray[rewardPlayerId].name;
                unlockPlayerTransform.Find("profile").GetComponent<Image>().sprite = playerArray[rewardPlayerId].profileSprite;
                unlockPlayerTransform.localPosition = new Vector3(pos4, posY, 0);
                plus2Transform.gameObject.SetActive(true);
                plus2Transform.localPosition = new Vector3(pos_plus2, posY, 0);
                unlockGunTransform.gameObject.SetActive(true);
                unlockGunTransform.Find("name").GetComponent<Text>().text = gunArray[rewardGunId].gunName;
                unlockGunTransform.Find("profile").GetComponent<Image>().sprite = gunArray[rewardGunId].profileSprite;
                unlockGunTransform.localPosition = new Vector3(pos5, posY, 0);
                break;
            default:
                break;
        }
    }

    void Remove()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Called when one background turn finishes; restarting from here keeps the spin going.
    /// </summary>
    void OnBgRotateComplete()
    {
        BgRotate();
    }
}
