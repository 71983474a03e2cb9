/*
 * Shows the coin count passed to Init and wires two buttons; each plays a click tone, disables
 * itself, calls its delegate, then destroys the popup, so both delegates must be set before a
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerVictoryPopup : PopupBase
{
    [HideInInspector]
    public System.Action nextRoundDelegate;
    [HideInInspector]
    public System.Action quitDelegate;

    public Text coinCoutText;

    public Button nextRoundButton;

    public Button quitButton;

    public void Init(int coinCount)
    {
        coinCoutText.text = (coinCount).ToString() + string.Empty;
    }


    protected override void Start()
    {
        base.Start();
        nextRoundButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneId.ClickButton);
            // Destroy only takes effect at frame end, so disabling first stops a repeat click
            // calling the delegate twice.
            nextRoundButton.enabled = false;
            nextRoundDelegate();
            Destroy(this.gameObject);
        });

        quitButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneId.ClickButton);
            quitButton.enabled = false;
            quitDelegate();
            Destroy(this.gameObject);
        });
    }
}
