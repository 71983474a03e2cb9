/*
 * End-of-round panel showing a coin count, with next and quit buttons. Each button plays a tone,
 * disables itself, invokes its delegate and destroys the panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class RoundEndPanel : UIBehaviour
{
    public Text coinCoutText;
    public Button nextRoundButton;
    public Button quitButton;

    /// <summary>
    /// Callers must set both delegates before the buttons are used, because they are called without
    /// a null check.
    /// </summary>
    public Action nextRoundDelegate;
    public Action quitDelegate;

    public void Init(int coinCount)
    {
        this.coinCoutText.text = coinCount + string.Empty;
    }

    void Quit()
    {
        AudioManager.Instance.PlayTone(ToneId.genericButton3);

        // Disabling the button stops a second click from running quit again.
        this.quitButton.enabled = false;

        this.quitDelegate();

        GameObject.Destroy(this.gameObject);
    }

    protected override void Start()
    {
        base.Start();
        this.nextRoundButton.onClick.AddListener(NextRound);
        this.quitButton.onClick.AddListener(Quit);
    }

    void NextRound()
    {
        AudioManager.Instance.PlayTone(ToneId.knifehitvoice1);

        this.nextRoundButton.enabled = false;

        this.nextRoundDelegate();

        GameObject.Destroy(this.gameObject);
    }
}
