/*
 * Builds a looping roulette strip for the free chest and pays out whichever entry it stops on.
 * Start gathers every coin chest plus up to MaxPlayerCount locked reward players and MaxGunCount
 * locked reward guns, shuffles them and lays them out left to right. It then tweens the container
 * left for eight seconds. While the tween runs, Update moves items that pass a left bound to the
 * right end, so the strip never runs out. The tween's completion sets stopRunning, picks the
 * winner from the random slot count, and enables the claim button, which grants the reward once
 * and destroys the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeChestPopup : PopupBase
{
    /// <summary>
    /// Caps how many player and gun entries join the strip; coin chests are not capped.
    /// </summary>
    public static int MaxPlayerCount = 5;
    public static int MaxGunCount = 5;
    /// <summary>
    /// Local-space gap between neighbouring items; the container width becomes (count - 1) times
    /// this.
    /// </summary>
    public static int ItemSpacing = 500;

    public Button claimButton;

    public RectTransform containerRT;

    public GameObject roulettePrefab;

    public GameObject playerItemPrefab;

    public Transform xuanzhongkuangTransform;

    private List<FreeChestItem> freeChestList;
    private List<Transform> freeChestTransformList;

    /// <summary>
    /// World-space x bound; any item whose x falls below it is wrapped to the right end.
    /// </summary>
    private float minShift;
    private float moveDistance;
    /// <summary>
    /// Set when the spin tween completes, which stops the wrap-around in Update so items stay put
    /// for the claim.
    /// </summary>
    private bool stopRunning;

    /// <summary>
    /// Measured from the first two placed items, so the strip needs at least two entries.
    /// </summary>
    private float spacingInWorldSpace;

    protected override void Start()
    {
        base.Start();

        claimButton.gameObject.SetActive(false);
        goBackButton.gameObject.SetActive(false);

        xuanzhongkuangTransform.GetComponent<Animator>().Play("stop");

        FreeChestItem[] coinChestItemArray = DataCenter.Instance.CurrentGameData.freeChestItemArray;

        PlayerInfo[] playerInfoArray = DataCenter.Instance.CurrentGameData.playerInfoArray;

        GunInfo[] gunInfoArray = DataCenter.Instance.CurrentGameData.gunInfoArray;

        int playerCountMax = MaxPlayerCount;

        int gunCountMax = MaxGunCount;

        freeChestList = new List<FreeChestItem>();
        freeChestTransformList = new List<Transform>();

        for (int i = 0; i < coinChestItemArray.Length; i++)
        {
            // Coin entries show their coin count as text, e.g. 100 becomes "100".
            coinChestItemArray[i].tag = coinChestItemArray[i].coinCount + "";
            freeChestList.Add(coinChestItemArray[i]);
        }

        // The counter drops only for accepted entries, so the first qualifying players in array
        // order are used; a player's id is its array index, while guns use their stored id.
        for (int i = 0; i < playerInfoArray.Length && playerCountMax > 0; i++)
        {
            if (!playerInfoArray[i].unlock && playerInfoArray[i].forReward)
            {
                FreeChestItem item = new FreeChestItem();

                item.type = FreeChestItemType.Player;

                item.id = i;

                item.profile = playerInfoArray[i].profileSprite;

                item.tag = playerInfoArray[i].name;

                playerCountMax--;

                freeChestList.Add(item);
            }
        }

        for (int i = 0; i < gunInfoArray.Length && gunCountMax > 0; i++)
        {
            if (!gunInfoArray[i].unlock && gunInfoArray[i].forReward)
            {
                FreeChestItem item = new FreeChestItem();

                item.type = FreeChestItemType.Gun;

                item.id = gunInfoArray[i].id;

                item.profile = gunInfoArray[i].profileSprite;

                item.tag = gunInfoArray[i].gunName;

                gunCountMax--;

                freeChestList.Add(item);
            }
        }

        // Shuffling before layout keeps list index i matched to the item placed at i *
        // ItemSpacing, which the winner lookup relies on.
        Utility.ShuffleList(freeChestList);

        containerRT.sizeDelta = new Vector2((freeChestList.Count - 1) * ItemSpacing, containerRT.sizeDelta.y);

        for (int i = 0; i < freeChestList.Count; i++)
        {
            FreeChestItem freeChestItem = freeChestList[i];

            if (freeChestItem.type == FreeChestItemType.Player)
            {
                GameObject item = Instantiate<GameObject>(playerItemPrefab);

                item.transform.SetParent(containerRT);

                item.transform.localScale = Vector3.one;

                item.transform.localPosition = new Vector3(i * ItemSpacing, 0, 0);

                item.transform.Find("mask/profile").GetComponent<Image>().sprite = freeChestItem.profile;

                GameObject tagObject = item.transform.Find("tag").gameObject;

                tagObject.SetActive(true);

                tagObject.GetComponent<Text>().text = freeChestItem.tag;

                freeChestTransformList.Add(item.transform);
            }

            else
            {
                // Coin and gun entries share this prefab; only guns get their native-size image
                // doubled.
                GameObject item = Instantiate<GameObject>(roulettePrefab);

                item.transform.SetParent(containerRT);

                item.transform.localScale = Vector3.one;

                item.transform.localPosition = new Vector3(i * ItemSpacing, 0, 0);

                Image image = item.transform.Find("img").GetComponent<Image>();

                image.sprite = freeChestItem.profile;

                image.SetNativeSize();

                item.transform.Find("tag").GetComponent<Text>().text = freeChestItem.tag;

                if (freeChestItem.type == FreeChestItemType.Gun)
                {
                    image.transform.localScale *= 2f;
                }

                freeChestTransformList.Add(item.transform);
            }
        }

        // Converted to world space because the tween and the wrap check both use world positions.
        spacingInWorldSpace = Mathf.Abs(freeChestTransformList[0].position.x - freeChestTransformList[1].position.x);

        // The integer overload excludes the maximum, giving 150 to 159 slots.
        int moveSlotCount = Random.Range(150, 160);

        moveDistance = moveSlotCount * spacingInWorldSpace;

        // The bound sits five spacings left of the first item's starting x.
        minShift = freeChestTransformList[0].position.x - spacingInWorldSpace * 5;

        containerRT.transform.DOMoveX(-moveDistance, 8f).SetEase(Ease.InOutQuint).OnComplete(() =>
        {
            stopRunning = true;

            // The winner is the slot count modulo the entry count, e.g. 155 slots over 12 entries
            // gives index 11.
            int centerIndex = moveSlotCount % freeChestList.Count;

            FreeChestItem centerItem = freeChestList[centerIndex];

            claimButton.gameObject.SetActive(true);

            xuanzhongkuangTransform.GetComponent<Animator>().Play("default");

            // The listener is added only after the spin ends and removes itself on the first
            // click, so the reward is granted once.
            claimButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneId.ClickButton);

                claimButton.onClick.RemoveAllListeners();
                switch (centerItem.type)
                {
                    case FreeChestItemType.Coin:
                        // Coins are added without an effect; players and guns are unlocked by id
                        // and play the claim effect at the winning item.
                        DataCenter.Instance.CurrentProfile.CoinCount += centerItem.coinCount;
                        break;
                    case FreeChestItemType.Player:
                        DataCenter.Instance.UnlockObject(UnlockType.Player, centerItem.id);

                        EffectManager.Instance.PlayEffect(EffectManager.EffectType.Claim, freeChestTransformList[centerIndex].position);
                        break;
                    case FreeChestItemType.Gun:
                        DataCenter.Instance.UnlockObject(UnlockType.Gun, centerItem.id);

                        EffectManager.Instance.PlayEffect(EffectManager.EffectType.Claim, freeChestTransformList[centerIndex].position);
                        break;
                }

                // Moves the selection frame one place earlier among its siblings, so it draws
                // beneath the sibling before it.
                xuanzhongkuangTransform.SetSiblingIndex(xuanzhongkuangTransform.GetSiblingIndex() - 1);

                goBackButton.gameObject.SetActive(true);

                ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.FreeChest).Claim();

                // Delays destruction so the claim effect has started before the popup goes.
                Invoke("Remove", 0.5f);
            });
        });
    }

    private void Update()
    {
        if (!stopRunning)
        {
            for (int i = 0; i < freeChestList.Count; i++)
            {
                if (freeChestTransformList[i].position.x < minShift)
                {
                    // Index 0 follows the last item, so wrapped items keep the shuffled order
                    // around the loop.
                    int lastIndex = (i == 0) ? freeChestList.Count - 1 : i - 1;

                    // The wrapped item lands one spacing right of its predecessor, with z set to
                    // 0.
                    freeChestTransformList[i].position = new Vector3(freeChestTransformList[lastIndex].position.x + spacingInWorldSpace, freeChestTransformList[i].position.y, 0);
                }
            }
        }
    }
	
	private void Remove()
    {
        Destroy(gameObject);
    }
}
