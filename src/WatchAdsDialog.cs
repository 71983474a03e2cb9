/*
 * Dialog offering an ad. Quit plays a tone, disables itself and runs failDelegate, while the ads
 * button, initialized with localized key "56", runs successDelegate; either way the dialog is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WatchAdsDialog : UIBehaviour
{
    public Button quitButton;

    public ButtonWatchAds watchAdsButton;

    /// <summary>
    /// Both must be set before use, since neither is null-checked.
    /// </summary>
    public System.Action successDelegate;
    public System.Action failDelegate;

    protected override void Start()
    {
        base.Start();

        this.quitButton.onClick.AddListener(
            ()
                =>
            {
                AudioManager.Instance.PlayTone(ToneId.genericButton6);

                this.quitButton.enabled = false;
                this.failDelegate();

                GameObject.Destroy(this.gameObject);
            }
        );

        this.watchAdsButton.Init(
            Localization.GetText("56"),
            ()
                =>
            {
                this.successDelegate();
                GameObject.Destroy(this.gameObject);
            }
        );
    }
}
