/*
 * Shows the current profile's high score and career round in two child labels, and wires one
 * button to a start-new-career popup and another to the leaderboard. Refresh rewrites both labels
 * from DataCenter on Start and again when the new-career popup closes. The new-career button stays
 * disabled while that popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerPanel : MonoBehaviour 
{
    private GameObject[] careerObjectArray;
    public  Sprite[] iconSpriteArray;
    public Sprite lockSprite;
    public Sprite passSprite;
    public  GameObject itemPrefab;
    public  Transform parent;
    int roundPerCareer = 10;
    public Button newCareerButton;
    public Button goGoogleButton;

    void Start()
    {
        newCareerButton.onClick.AddListener(NewButtonClick);
        goGoogleButton.onClick.AddListener(OnGoogleClicked);
        Refresh();
    }

    /// <summary>
    /// careerObjectArray is never assigned here, so the refresh on enable never runs; the scores
    /// are set from Start and end.
    /// </summary>
    void OnEnable()
    {
        if (careerObjectArray != null)
            Refresh();
    }

    void end()
    {
        Refresh();
        newCareerButton.enabled = true;
    }

    void NewButtonClick()
    {
        AudioManager.Instance.PlayTone(ToneId.M101_1);
        newCareerButton.enabled = false;
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.StartNewCareer);
        // end runs when the popup closes: it refreshes the labels and re-enables the button
        // disabled above, so the button cannot open a second popup in the meantime.
        popup.closeCallbackDelegate = end;
    }

    static void OnGoogleClicked()
    {
        PluginManager.Instance.ShowLeaderBoard();
        AudioManager.Instance.PlayTone(ToneId.H102_3);
    }

    void Refresh()
    {
        transform.Find("background/currentandtopscore/topscore").GetComponent<Text>().text = DataCenter.Instance.CurrentProfile.HighScore + "";
        transform.Find("background/currentandtopscore/currentscore").GetComponent<Text>().text = DataCenter.Instance.CurrentProfile.CareerRound + "";
    }
}
