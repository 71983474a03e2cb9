/*
 * Daily reward popup over seven day slots: a highlight frame marks the slot after the claimed-day
 * count, and the claim button either grants the pending reward or closes the popup. On a claim,
 * the frame tweens one slot forward, the button is tinted, and the new slot's child objects are
 * swapped. The popup then destroys itself 1.5 seconds after the tween, with this work queued
 * through DataCenter's temporaryView service group. Tapping the framed day slot counts as a
 * claim-button press when nothing is pending.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class DailyRewardPopup2 : PopupBase
{
    public Button claimButton;
    public Transform xuanZhongKuangTransform;
    public Transform[] daysTransformArray;
    int maxDailyGiftDay = 7;


    void Remove()
    {
        Destroy(gameObject);
    }

    void MoveToNextDay(int currentDay)
    {
        ClaimTimer claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);

        // Target slot is two ahead of the passed day, one past the frame's start slot: day 3 gives
        // slot 5, and day 6 gives 8 % 7 = slot 1.
        int dayIndex = (currentDay + 2) % maxDailyGiftDay;
        // UI draws later siblings on top, so moving the frame up the order keeps it over the slots
        // it crosses.
        xuanZhongKuangTransform.SetSiblingIndex(xuanZhongKuangTransform.GetSiblingIndex() + 7);
        xuanZhongKuangTransform.DOLocalMove(daysTransformArray[dayIndex].localPosition, 1f, false).OnComplete(delegate
        {
            Image image = claimButton.GetComponent<Image>();
            image.color = image.color * new Color(1f, 0.7f, 0.4f, 1f);
            Invoke("Remove", 1.5f);
        });
        claimTimer.Claim();
    }

    protected override void Start()
    {
        base.Start();
        goBackButton.gameObject.SetActive(false);
        ClaimTimer claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);
        claimTimer.Refresh();
        int day = claimTimer.ContinuePeriods;
        // ContinuePeriods wraps to 0..6 (-1 before the first claim); the frame sits on the next day,
        // day + 1, wrapping to the first slot once the week is complete.
        day = day % maxDailyGiftDay;
        for (int i = 1; i <= maxDailyGiftDay; i++)
        {
            var dayTransform = daysTransformArray[i - 1];
            int dayNumber = i;
            // Each closure keeps its own dayNumber copy but shares day, which the claim handler
            // increments, so after a claim these buttons test against the new day.
            dayTransform.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (dayNumber - 2 == day && !claimTimer.IsNew)
                    claimButton.onClick.Invoke();
                else
                    Debug.Log("not!"+dayNumber +"--"+ day +"--"+ claimTimer.NewClaimCount);
            });
        }
        // Before the first claim day stays -1, because C# % keeps the sign, so the frame starts on
        // slot 0.
        xuanZhongKuangTransform.localPosition = daysTransformArray[(day + 1) % maxDailyGiftDay].localPosition;
        claimButton.onClick.AddListener(delegate
        {
            if (claimTimer.IsNew)
            {
                claimTimer.GetReword();
                int originDay = day;
                int nextDay = day+1;
                day = day + 1;
                DataCenter.Instance.EnqueueService(Group.temporaryView, () =>
                {
                    MoveToNextDay(originDay);
                });

                DataCenter.Instance.EnqueueService(Group.temporaryView, () =>
                {
                    // nextDay + 1 equals the old day + 2, the slot the frame moves to.
                    daysTransformArray[(nextDay + 1) % maxDailyGiftDay].Find("daxuan").gameObject.SetActive(true);
                    daysTransformArray[(nextDay + 1) % maxDailyGiftDay].Find("xiaoxuan(Clone)").gameObject.SetActive(false);
                });
            }
            else
                ClosePopup();
        });

    }
}
