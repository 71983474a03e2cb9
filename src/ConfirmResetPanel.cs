/*
 * A confirmation panel whose button plays a tone, sets the current profile's reward and ticket to
 * zero, and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmResetPanel : BasicPanelAnimationManager
{
	public Button confirmButton;

	void Start()
    {

        base.Start();
        confirmButton.onClick.AddListener(ConfirmHandler);
    }
    void ConfirmHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.close_pop);
        DataCenter.Instance.CurrentProfile.reward = 0;
        DataCenter.Instance.CurrentProfile.ticket = 0;
        Destroy(this.gameObject);

    }
}
