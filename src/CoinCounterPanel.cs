/*
 * Coin total panel with quit and next buttons. Each button plays a tone, disables itself, runs its
 * caller-supplied delegate, then destroys the panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class CoinCounterPanel : UIBehaviour
{
    private int coinCount;

    public Text coinText;

    public Button quitButton;
    public Button nextButton;

    /// <summary>
    /// Both delegates must be assigned before a click, since they are invoked without a null check.
    /// </summary>
    public Action nextDelegate;
    public Action quitDelegate;

    protected override void Start()
    {
        base.Start();

        this.quitButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneId.genericButton1);
                // Disabling first ignores further clicks until the destroy takes effect at the end
                // of the frame.
                this.quitButton.enabled = false;
                this.quitDelegate();
                GameObject.Destroy(this.gameObject);
            }
        );

        this.nextButton.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlayTone(ToneId.knifeGameStart);
                this.nextButton.enabled = false;
                this.nextDelegate();
                GameObject.Destroy(this.gameObject);
            }
        );
    }

    public int CoinCount
    {
        get
        {
            return this.coinCount;
        }
        // Setting the count also rewrites the label, so coinText must already be assigned.
        set
        {
            this.coinCount = value;
            this.coinText.text = this.coinCount + string.Empty;
        }
    }
}
