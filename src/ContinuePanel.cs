/*
 * Continue prompt with three exits. Quit runs failDelegate, while the ads button and the coin
 * button both run successDelegate, and every exit then destroys the panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using LitJson;
using DG.Tweening;

public class ContinuePanel : UIBehaviour
{
    public Button quitButton;

    public ButtonCoin payCoinButton;
    public ButtonWatchAds adsButton;

    public Action successDelegate;
    public Action failDelegate;

    protected override void Start()
    {
        base.Start();

        this.quitButton.onClick.AddListener(
            ()
                =>
                {
                    AudioManager.Instance.PlayTone(ToneId.knifeFail1);

                    this.quitButton.enabled = false;
                    this.failDelegate();

                    GameObject.Destroy(this.gameObject);
                }
        );

        // The ads button gets the localized text for key "73" and a completion callback.
        this.adsButton.Init(
            Localization.GetText("73"),
            () =>
            {
                this.successDelegate();
                GameObject.Destroy(this.gameObject);
            }
        );

        // This is an assignment rather than a subscription, so it replaces any success handler
        // already set on the coin button.
        this.payCoinButton.successDelegate =
            () =>
            {
                this.successDelegate();
                GameObject.Destroy(this.gameObject);
            };
    }
}
