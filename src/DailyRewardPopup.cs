/*
 * Shows a seven-day daily gift calendar and lets the player claim the current gift once the
 * daily-gift claim timer is ready. Start marks the days already taken this week with a tick, puts
 * the highlight frame on the next day, and either dims the claim button or wires up its listener.
 * Claiming the sixth or seventh slot hands off to the big box popup and waits for it to close;
 * other days pay coins here. MoveToNextDay slides the frame, records the claim and removes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyRewardPopup : PopupBase
{
    public Button claimButton;
    public Transform xuanZhongKuangTransform;
    public Transform[] daysTransformArray;

    private int maxDailyGiftDay = 7;
    protected override void Start()
    {
        base.Start();
        goBackButton.gameObject.SetActive(false);
        ClaimTimer claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);

        claimTimer.Refresh();

        int days = claimTimer.ContinuePeriods;
        // Wraps the streak into the week. For example, ContinuePeriods 9 gives days 2, so slots 0
        // to 2 show ticks, slot 3 gets the frame and slots 4 to 6 show upcoming rewards.
        days %= maxDailyGiftDay;

        DailyGiftInfo[] dailyGiftInfoArray = DataCenter.Instance.CurrentGameData.dailyGiftInfoArray;

        for (int i = 0; i < maxDailyGiftDay; i++)
        {
            DailyGiftInfo dailyGiftInfo = dailyGiftInfoArray[i];
            if (i <= days)
            {

                daysTransformArray[i].Find("claimtxt").GetComponent<Text>().text = Localization.GetText(52 + "");
                daysTransformArray[i].Find("tickday").gameObject.SetActive(true);
                daysTransformArray[i].Find("count").gameObject.SetActive(false);
            }
            else if (i == days + 1)
            {
                xuanZhongKuangTransform.localPosition = daysTransformArray[i].localPosition;
                daysTransformArray[i].Find("tickday").gameObject.SetActive(false);

                // The claim label is set only when the gift is claimable; otherwise the slot keeps
                // the label it already had.
                if (claimTimer.IsReady == true)
                {
                    daysTransformArray[i].Find("claimtxt").GetComponent<Text>().text = Localization.GetText(51 + "");
                }
                if (dailyGiftInfo.type == DailyGiftType.CoinOnly)
                {
                    daysTransformArray[i].Find("count").GetComponent<Text>().text = dailyGiftInfo.coinCount + "";
                }
                else
                {
                    daysTransformArray[i].Find("count").GetComponent<Text>().text = dailyGiftInfo.coinCount + Localization.GetText(36 + "") + " +" + Localization.GetText(53 + "");
                }
            }
            else
            {
                // Future slots take a per-day label from consecutive localization keys, so slot i
                // uses key 121 + i.
                daysTransformArray[i].Find("claimtxt").GetComponent<Text>().text = Localization.GetText((121 + i) + "");
                daysTransformArray[i].Find("tickday").gameObject.SetActive(false);
                if (dailyGiftInfo.type == DailyGiftType.CoinOnly)
                {
                    daysTransformArray[i].Find("count").GetComponent<Text>().text = dailyGiftInfo.coinCount + "";
                }
                else
                {
                    daysTransformArray[i].Find("count").GetComponent<Text>().text = dailyGiftInfo.coinCount + Localization.GetText(36 + "") + " +" + Localization.GetText(53 + "");
                }
            }
        }

        if (claimTimer.IsReady == false)
        {
            Image claimButtonImage = claimButton.GetComponent<Image>();
            // Multiplying by half grey darkens the button's RGB but keeps its alpha, so the button
            // looks unavailable.
            claimButtonImage.color = claimButtonImage.color * new Color(0.5f, 0.5f, 0.5f, 1.0f);
            claimButton.enabled = false;
        }
        else
        {
            claimButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneId.ClickButton);
                
                claimButton.enabled = false;
                xuanZhongKuangTransform.GetComponent<Animator>().Play("stop");

                // Read at click time, before MoveToNextDay calls Claim, so next is the slot being
                // claimed now.
                int continuePeriods = claimTimer.ContinuePeriods;
                int next = (continuePeriods + 1) % maxDailyGiftDay;
                // Slots 5 and 6 are the big box days: the big box popup pays their coins in its
                // own claim, so no coins are added here, and the frame moves only after that popup
                // closes.
                if (next == 5 || next == 6)
                {
                    PopupBase popup = PopupManager.PopupCreatePopup(PopupType.DailyGiftBigbox);
                    popup.gameObject.GetComponent<DailyRewardBigboxPopup>().Init(next);
                    popup.closeCallbackDelegate = () => {
                        MoveToNextDay(continuePeriods);
                    };
                }
                else
                {
                    DataCenter.Instance.CurrentProfile.CoinCount += dailyGiftInfoArray[next].coinCount;
                    MoveToNextDay(continuePeriods);
                }
            });
        }
    }
    void MoveToNextDay(int currentDay)
    {
        ClaimTimer claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);
        // currentDay + 1 is the slot just claimed, so + 2 is the one after it. For example,
        // currentDay 2 claims slot 3 and the frame moves to slot 4, while currentDay 5 claims slot
        // 6 and the frame wraps to slot 0.
        int next = (currentDay + 2) % maxDailyGiftDay;

        // Raising the sibling index draws the frame after the day slots, so it stays on top while
        // it moves.
        xuanZhongKuangTransform.SetSiblingIndex(xuanZhongKuangTransform.GetSiblingIndex() + 7);
        xuanZhongKuangTransform.DOLocalMove(daysTransformArray[next].localPosition, 1.0f).OnComplete(new TweenCallback(() =>
        {
            Image claimButtonImage = claimButton.GetComponent<Image>();
            claimButtonImage.color = claimButtonImage.color * new Color(0.5f, 0.5f, 0.5f, 1.0f);
            Invoke("Remove", 0.5f);
        }));
        // The claim is recorded right away while the tween is still running, not in its completion
        // callback.
        claimTimer.Claim();
    }

    void Remove()
    {
        Destroy(gameObject);
    }
}
