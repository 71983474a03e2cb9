/*
 * A settings screen that binds buttons to audio, notification and blood-colour options held by
 * AudioManager and Utility. Start wires every handler, then sets each label and check mark from
 * the current values, so the panel opens showing the stored state. Each toggle handler plays a
 * tone, flips its flag and refreshes its label. The three colour handlers set
 * Utility.Instance.bloodColour and show one matching check mark. The rate and email buttons hand
 * off to Utility.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingsPanel : HomePanel {

    public Text musicText;
    public Text soundText;
    public Text notificationText;

    public Button musicButton;
    public Button soundButton;
    public Button notificationButton;
    public Button rateusButton;
    public Button emailButton;
    public Button redBloodColourButton;
    public Button yellowBloodColourButton;
    public Button greenBloodColourButton;
    public GameObject redCheckObject;
    public GameObject yellowCheckObject;
    public GameObject greenCheckObject;

    /// <summary>
    /// Listeners are added before the labels are refreshed, but nothing here fires them, so the
    /// order only matters if a refresh is changed to raise a click.
    /// </summary>
    void Start()
    {
        musicButton.onClick.AddListener(MusicButtonHanlder);
        soundButton.onClick.AddListener(SoundButtonHandler);
        notificationButton.onClick.AddListener(NotificationButtonHandler);
        rateusButton.onClick.AddListener(RateusHandler);
        emailButton.onClick.AddListener(EmailButtonHandler);
        redBloodColourButton.onClick.AddListener(RedHandler);
        yellowBloodColourButton.onClick.AddListener(YellowHandler);
        greenBloodColourButton.onClick.AddListener(GreenHandler);
        RefreshMusicStatus();
        RefreshSoundStatus();
        RefreshNotificationStatus();
        // Each check mark compares bloodColour with one of Color.red, yellow and green; any other
        // colour leaves all three hidden.
        redCheckObject.SetActive(Utility.Instance.bloodColour == Color.red);
        yellowCheckObject.SetActive(Utility.Instance.bloodColour == Color.yellow);
        greenCheckObject.SetActive(Utility.Instance.bloodColour == Color.green);
    }

    void RedHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.click1);
        Utility.Instance.bloodColour = Color.red;
        // Each colour handler sets all three checks explicitly, which leaves only the pressed
        // colour's mark visible.
        redCheckObject.SetActive(true);
        yellowCheckObject.SetActive(false);
        greenCheckObject.SetActive(false);
    }
    /// <summary>
    /// The label shows whether tones are enabled.
    /// </summary>
    void RefreshSoundStatus(){
        if(AudioManager.Instance.SoundOn == true){
            soundText.text = Localization.GetText("446");
        }
        else{
            soundText.text = Localization.GetText("447");
        }
        
    }
    void GreenHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.click7);
        Utility.Instance.bloodColour = Color.green;
        yellowCheckObject.SetActive(false);
        redCheckObject.SetActive(false);
        greenCheckObject.SetActive(true);
    }
    /// <summary>
    /// Static, since it touches only the AudioManager and Utility singletons; AddListener accepts
    /// it like the instance handlers.
    /// </summary>
    static void RateusHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.money_click);
        Utility.Instance.RateUs();
    }
    void SoundButtonHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.click2);
        // The flag is flipped before RefreshSoundStatus so the label reads the new value; the
        // music and notification handlers follow the same order.
        AudioManager.Instance.SoundOn = !AudioManager.Instance.SoundOn;
        RefreshSoundStatus();
    }
    void NotificationButtonHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.click5);
        Utility.Instance.enableNotification = ! Utility.Instance.enableNotification;
        RefreshNotificationStatus();
    }

    static void EmailButtonHandler()
    {
        AudioManager.Instance.PlayTone(ToneId.click4);
        Utility.Instance.SendEmail();
    }
    /// <summary>
    /// The label shows whether notifications are enabled.
    /// </summary>
    void RefreshNotificationStatus(){
        // Called from Start and after each toggle, so the label always reflects enableNotification
        // at the time of the last call.
        if(Utility.Instance.enableNotification == true){
            notificationText.text = Localization.GetText("050");
        }
        else{
            notificationText.text = Localization.GetText("051");
        }
        
    }
    void MusicButtonHanlder()
    {
        AudioManager.Instance.PlayTone(ToneId.click6);
        AudioManager.Instance.MusicOn = !AudioManager.Instance.MusicOn;
        RefreshMusicStatus();
    }
    /// <summary>
    /// The label shows whether music is enabled.
    /// </summary>
    void RefreshMusicStatus(){
        // Picks one of two localized strings for the on and off states of MusicOn.
        if(AudioManager.Instance.MusicOn == true){
            musicText.text = Localization.GetText("782");
        }
        else{
            musicText.text = Localization.GetText("783");
        }
        
    }

    void YellowHandler(){
        AudioManager.Instance.PlayTone(ToneId.click3);
        Utility.Instance.bloodColour = Color.yellow;
        redCheckObject.SetActive(false);
        yellowCheckObject.SetActive(true);
        greenCheckObject.SetActive(false);


    }
}
