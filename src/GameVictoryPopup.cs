using UnityEngine.UI;
using UnityEngine;

public class GameVictoryPopup : PopupBase
{
    /// <summary>
    /// Set before the popup opens; Start shows it once and does not refresh it.
    /// </summary>
    public static int winCoinCount;

    public ButtonWatchAds watchAdsButton;

    public Button closeButton;

    public Text coinCountText;

    public Animator boxAnimator;

    protected override void Start()
    {
        base.Start();

        boxAnimator.Play("victory");

        GameObject firework = EffectManager.Instance.PlayEffect(EffectManager.EffectType.UI_Victory_Firework, coinCountText.transform.position, Quaternion.identity, transform);

        closeButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneId.ClickButton);

            // The firework is parented to this popup, and is also destroyed explicitly on close.
            Destroy(firework);

            Destroy(gameObject);
        });

        watchAdsButton.Init(Localization.GetText("98"), () =>
        {
            // The victory popup is destroyed before the wheel opens, so only the wheel stays on
            // screen; the wheel's close, not this one, shows the home UI again.
            closeCallbackDelegate = null;
            Destroy(gameObject);

            PopupBase popup = PopupManager.PopupCreatePopup(PopupType.FreeChest);

            popup.closeCallbackDelegate = delegate ()
            {
                if (HomeSceneUIManager.Instance)
                {
                    HomeSceneUIManager.Instance.OnPopupClose();
                }
            };
        });

        coinCountText.text = winCoinCount + "";
    }
}
