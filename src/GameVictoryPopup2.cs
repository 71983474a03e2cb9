/*
 * Victory popup that shows the coins won, read from the static winCoinCount, along with a box
 * animation and a firework effect. Closing destroys both the firework and the popup, while the
 * watch-ads button instead hands off to the free chest popup.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameVictoryPopup2 : PopupBase
{
    public static int winCoinCount;
    public ButtonWatchAds watchAdsButton;
    public Button closeButton;
    public Text coinCountText;
    public Animator boxAnimator;

    protected override void Start()
    {
        base.Start();
        boxAnimator.Play("victory");
        GameObject firework = EffectManager.Instance.PlayEffect(EffectManager.EffectType.VictoryFirework, coinCountText.transform.position, Quaternion.identity, transform, false);
        closeButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M101_1);
            Destroy(firework);
            Destroy(gameObject);
        });
        watchAdsButton.Init(Localization.GetText("40"), OnWatchAdsClosed);
        // winCoinCount is static, so the caller must set it before this popup's Start runs.
        coinCountText.text = winCoinCount + "";
    }

    /// <summary>
    /// After the ad: closes this popup and opens the free chest, whose close brings the home UI back.
    /// </summary>
    private void OnWatchAdsClosed()
    {
        Destroy(gameObject);
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.FreeChest);
        popup.closeCallbackDelegate = delegate
        {
            if (HomeSceneUIManager.Instance)
                HomeSceneUIManager.Instance.OnPopupClose();
        };
    }
}
