/*
 * A rating prompt with three buttons: rate plays a tone and calls Utility.Instance.RateUs, cancel
 * destroys the panel, and the tick box flips DataCenter's AllowRatePopup flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePanel : BasicPanelAnimationManager
{
    public Button cancelButton;
    public Button RateButton;
    public Button tickCheckButton;

    private new void Start()
    {
        base.Start();
        cancelButton.onClick.AddListener(CancelHandler);
        RateButton.onClick.AddListener(RateHandler);
        tickCheckButton.onClick.AddListener(TickCheckHandler);
    }

    private void TickCheckHandler(){
        AudioManager.Instance.PlayTone(ToneId.click1);
        // Toggles the flag; the tick is shown when it ends up true and hidden when false.
        DataCenter.Instance.AllowRatePopup = DataCenter.Instance.AllowRatePopup ? false : true;

        if(DataCenter.Instance.AllowRatePopup){
            // The tick is looked up by path on each press, so it must stay at
            // background/tickchoose/tick under this panel.
            transform.Find("background/tickchoose/tick").gameObject.SetActive(true);
        }
        else
            transform.Find("background/tickchoose/tick").gameObject.SetActive(false);
    }

    static void RateHandler(){
        AudioManager.Instance.PlayTone(ToneId.money_click);
        Utility.Instance.RateUs();

    }
    void CancelHandler(){
        // Destroying the GameObject closes the panel; no flag is changed on cancel.
        AudioManager.Instance.PlayTone(ToneId.click2);
        Destroy(this.gameObject);
    }

}
