/*
 * Shows exactly one of three home-screen corner widgets (daily gift, free chest or special reward)
 * and wires its button to open the matching popup. Refresh picks the widget from claim timers and
 * a random roll. Each popup's close callback calls Refresh again, so the corner is re-chosen after
 * every popup. While the free chest is not ready, TimerTick counts freeChestTimeLeft down once a
 * second and enables the button at zero.
 */
#pragma warning disable 414
#pragma warning disable 219
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
public class HomeSceneLeftCornerManager : MonoBehaviour
{
    public Transform dailyGiftTransform;

    public Transform freeChestTransform;

    public Transform specialRewardTransform;

    public Animator boxAnimator;

    public Button dailyGiftButton;

    public Text freeChestTimeText;

    public Button freeChestButton;

    public Button specialRewardButton;

    /// <summary>
    /// Remaining time for the free chest, taken from GetTimeToClaim and lowered by one on each
    /// TimerTick, which repeats at one-second intervals.
    /// </summary>
    int freeChestTimeLeft;

    void OnSpecialRewardButtonClick()
    {
        HomeSceneUIManager.Instance.OnPopupShow();
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.SpecialReward);
        popup.closeCallbackDelegate = this.OnSpecialRewardPopupClose;
    }

    void Start()
    {
        this.boxAnimator.Play("left_corner");
        this.Refresh();
    }

    void Refresh()
    {
        // Priority order: a ready daily gift wins, then a ready free chest, otherwise a random
        // pick between the counting-down chest and the special reward. Each timer is refreshed
        // before IsReady is read.
        ClaimTimer dailyGiftTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.DailyGift);
        dailyGiftTimer.Refresh();
        if (dailyGiftTimer.IsReady)
        {
            this.dailyGiftTransform.gameObject.SetActive(true);
            this.freeChestTransform.gameObject.SetActive(false);
            this.specialRewardTransform.gameObject.SetActive(false);
            // Refresh runs again after every popup close, so old listeners are cleared first;
            // otherwise they would stack and one click would open several popups.
            this.dailyGiftButton.onClick.RemoveAllListeners();
            this.dailyGiftButton.onClick.AddListener(this.OnDailyGiftButtonClick);
        }
        else
        {
            ClaimTimer freeChestTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimType.FreeChest);
            freeChestTimer.Refresh();
            if (freeChestTimer.IsReady)
            {
                this.dailyGiftTransform.gameObject.SetActive(false);
                this.freeChestTransform.gameObject.SetActive(true);
                this.specialRewardTransform.gameObject.SetActive(false);
                this.freeChestTimeText.text = "00:00:00";
                this.freeChestButton.onClick.RemoveAllListeners();
                this.freeChestButton.onClick.AddListener(this.OnFreeChestButtonClick);
            }
            else
            {
                // Range with int bounds gives 0 to 99, so values 51 to 99 (49 of 100) show the
                // countdown chest and 0 to 50 (51 of 100) show the special reward.
                int randomReward = UnityEngine.Random.Range(0, 100);
                if (randomReward > 50)
                {
                    this.dailyGiftTransform.gameObject.SetActive(false);
                    this.freeChestTransform.gameObject.SetActive(true);
                    this.specialRewardTransform.gameObject.SetActive(false);
                    this.freeChestTimeLeft = freeChestTimer.GetTimeToClaim();
                    // No listener is added here, so the chest button does nothing until TimerTick
                    // reaches zero.
                    this.freeChestButton.onClick.RemoveAllListeners();
                    // The first tick decrements before displaying, so the text starts one below
                    // GetTimeToClaim: from 3 it shows 2, then 1, then at 0 the button becomes
                    // clickable.
                    this.Invoke("TimerTick", 0f);
                }
                else
                {
                    this.dailyGiftTransform.gameObject.SetActive(false);
                    this.freeChestTransform.gameObject.SetActive(false);
                    this.specialRewardTransform.gameObject.SetActive(true);
                    this.specialRewardButton.onClick.RemoveAllListeners();
                    this.specialRewardButton.onClick.AddListener(this.OnSpecialRewardButtonClick);
                }
            }
        }
    }

    void OnFreeChestButtonClick()
    {
        HomeSceneUIManager.Instance.OnPopupShow();
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.FreeChest);
        popup.closeCallbackDelegate = this.OnFreeChestPopupClose;
    }

    void OnFreeChestPopupClose()
    {
        // When no HomeSceneUIManager instance exists, the close is ignored and Refresh is skipped.
        if (HomeSceneUIManager.Instance != null)
        {
            HomeSceneUIManager.Instance.OnPopupClose();
            Refresh();
        }
    }

    void OnDailyGiftButtonClick()
    {
        HomeSceneUIManager.Instance.OnPopupShow();
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.DailyGift);
        popup.closeCallbackDelegate = this.OnDailyGiftPopupClose;
    }

    void OnSpecialRewardPopupClose()
    {
        if (HomeSceneUIManager.Instance != null)
        {
            HomeSceneUIManager.Instance.OnPopupClose();
            Refresh();
        }
    }

    void OnDailyGiftPopupClose()
    {
        if (HomeSceneUIManager.Instance != null)
        {
            HomeSceneUIManager.Instance.OnPopupClose();
            Refresh();
        }
    }

    void TimerTick()
    {
        // Decrements the stored field and keeps the new value for this tick.
        int timeLeft = this.freeChestTimeLeft -= 1;
        if (timeLeft <= 0)
        {
            this.freeChestTimeText.text = Utility.GetFormatTime(0);
            this.freeChestButton.onClick.RemoveAllListeners();
            this.freeChestButton.onClick.AddListener(this.OnFreeChestButtonClick);
        }
        else
        {
            this.freeChestTimeText.text = Utility.GetFormatTime(timeLeft);
            // The tick reschedules itself only while time remains, so the chain stops once the
            // chest is claimable.
            this.Invoke("TimerTick", 1f);
        }
    }
}
