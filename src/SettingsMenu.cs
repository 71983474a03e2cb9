/*
 * Pause menu that stops game time and blocks touch input while it is enabled, and restores both
 * when it is disabled or destroyed. Its buttons toggle sound and music, close the menu, or return
 * home, and each toggle refreshes the matching label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsMenu : MonoBehaviour
{
    public Text musicText;
    public Text soundText;

    public Button resumeButton;
    public Button soundButton;
    public Button musicButton;
    public Button mainMenuButton;

    static UnityEngine.Events.UnityAction closeButtonDelegate;

    void Start()
    {
        resumeButton.onClick.AddListener(CloseButton);
        soundButton.onClick.AddListener(ToggleSound);
        musicButton.onClick.AddListener(ToggleMusic);
        mainMenuButton.onClick.AddListener(MainMenu);
    }

    void ToggleSound()
    {
        AudioManager.Instance.PlayTone(ToneId.genericButton2);
        AudioManager.Instance.SoundOn = !AudioManager.Instance.SoundOn;

        this.RefreshSoundStatus();
    }

    /// <summary>
    /// Sets the text for key "757" first; the while/break then acts as an if that swaps in key
    /// "756" when sound is on.
    /// </summary>
    void RefreshSoundStatus()
    {
        this.soundText.text = Localization.GetText("757");
        while (AudioManager.Instance.SoundOn)
        {
            this.soundText.text = Localization.GetText("756");
            break;
        }       
    }

    void CloseButton()
    {
        AudioManager.Instance.PlayTone(ToneId.genericButton12);
        // Destroying the object fires OnDisable, which restores the time scale and touch input.
        GameObject.Destroy(this.gameObject);
    }

    void ToggleMusic()
    {
        AudioManager.Instance.PlayTone(ToneId.genericButton2);
        AudioManager.Instance.MusicOn = !AudioManager.Instance.MusicOn;

        this.RefreshMusicStatus();
    }

    /// <summary>
    /// Same pattern: key "106" by default, and key "105" when music is on.
    /// </summary>
    void RefreshMusicStatus()
    {
        this.musicText.text = Localization.GetText("106");
        while (AudioManager.Instance.MusicOn)
        {
            this.musicText.text = Localization.GetText("105");
            break;
        }; 
    }

    void OnEnable()
    {
        Time.timeScale = 0f;
        DataCenter.Instance.playerTouchDisable = true;//设置无法触碰屏幕为true
    }

    static void MainMenu()
    {
        AudioManager.Instance.PlayTone(ToneId.genericButton14);
        // Resets the time scale here, before the scene change is requested.
        Time.timeScale = 1f;
        FightSceneUIManager.Instance.ToHomeScene();
    }

    void OnDisable()
    {
        Time.timeScale = 1f;
        DataCenter.Instance.playerTouchDisable = false;
    }
}
