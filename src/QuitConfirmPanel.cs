/*
 * A confirmation panel: the quit button plays a tone and calls Application.Quit, and the cancel
 * button plays a tone and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitConfirmPanel : BasicPanelAnimationManager
{
    public Button cancelButton;
    public Button quitButton;

    private new void Start()
    {
        base.Start();
        cancelButton.onClick.AddListener(CancelHandler);
        quitButton.onClick.AddListener(QuitHandler);

    }
    static void QuitHandler(){
        AudioManager.Instance.PlayTone(ToneId.click3);
        Application.Quit();
    }

    void CancelHandler(){
        AudioManager.Instance.PlayTone(ToneId.click1);
        Destroy(this.gameObject);
    }

}
