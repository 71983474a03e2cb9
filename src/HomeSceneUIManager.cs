/*
 * Drives the home screen: Start builds the coin display and wires every button, and the rest of
 * the class keeps the main UI and popups from showing at once. Seven buttons each play a tone,
 * write a game mode into DataCenter.CurentGameMode and load the fight scene. The career, setup and
 * achievement buttons instead call OnPopupShow, create a popup and register OnPopupClose as its
 * close callback, so the hidden elements return when the popup closes. The static EnterShowType,
 * read once in Start, decides whether a victory popup opens on arrival, and Update lets Escape
 * destroy that popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Home screen: mode buttons load the fight scene, and popups hide the main UI until they close.
/// </summary>
public class HomeSceneUIManager : MonoBehaviour
{
    /// <summary>
    /// Holds the live home screen from Awake until OnDestroy and is null outside that span.
    /// </summary>
    public static HomeSceneUIManager Instance;
    /// <summary>
    /// Created in Start by CoinDisplay.Create; OnPopupShow and OnPopupClose both call SetActive on
    /// it, so neither can run before Start without a null reference.
    /// </summary>
    private GameObject coinDisplayObject;
    public  Button setupButton;
    public  Button achievementButton;
    public  Transform mainRootTransform;
    public  GameObject leftCornerButton;
    public  Button customizeButton;
    public  Transform logoTransform;
    public  Button quickButton;
    public  Button challengeButton;
    public  Button swingBottleButton;
    public  Button shootBirdButton;
    public  Button shootAppleButton;
    public  Button shootKnifeButton;
    public  Button careerModeButton;
    public  Button throwBottleButto;
    /// <summary>
    /// Static so it persists across scenes; OnDestroy resets it to Normal.
    /// </summary>
    public static HomeEntryType EnterShowType = HomeEntryType.Normal;
    public  int[] backgroundIndexArray;
    GameObject stopPopupGameObject;
    /// <summary>
    /// Set only in Start when EnterShowType is Victory, and cleared by Update once Escape destroys
    /// it.
    /// </summary>
    GameObject victoryGameObject;

    // Use this for initialization
    void Awake()
    {
        // Resets time scale, because a paused game scene may have left it at zero.
        Time.timeScale = 1f;
        Instance = this;
    }


    void Start()
    {
        coinDisplayObject = CoinDisplay.Create();
        // Each mode button below follows the same three steps of tone, mode and scene load; only
        // the tone and the mode differ.
        quickButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.H105_4);
            // The mode must be set before the scene load so the fight scene reads it.
            DataCenter.CurentGameMode = GameMode.FastMode;
            SceneLoader.Instance.LoadFightScene();
        });
        customizeButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.A95_2);
            DataCenter.CurentGameMode = GameMode.ShotThrowBottleMode;
            SceneLoader.Instance.LoadFightScene();
        });
        challengeButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M101_2);
            DataCenter.CurentGameMode = GameMode.ChallengeMode;
            SceneLoader.Instance.LoadFightScene();
        });
        swingBottleButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.G100_3);
            DataCenter.CurentGameMode = GameMode.SwingBottleMode;
            SceneLoader.Instance.LoadFightScene();
        });
        shootBirdButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M105_3);
            DataCenter.CurentGameMode = GameMode.ShotBirdMode;
            SceneLoader.Instance.LoadFightScene();
        });

        shootAppleButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.H110_2);
            DataCenter.CurentGameMode = GameMode.ShotAppleMode;
            SceneLoader.Instance.LoadFightScene();
        });
        shootKnifeButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.G100_1);
            DataCenter.CurentGameMode = GameMode.ShotKnifeMode;
            SceneLoader.Instance.LoadFightScene();
        });
        careerModeButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.H104_3);
            // Hides the main UI before creating the popup; the close callback shows it again.
            OnPopupShow();
            PopupBase popup = PopupManager.PopupCreatePopup(PopupType.Careermode);
            // OnPopupClose reactivates the five objects OnPopupShow hid; without this callback the
            // home UI would stay hidden after the popup closes.
            popup.closeCallbackDelegate = () => { OnPopupClose(); };
        });
        setupButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.H101_1);
            OnPopupShow();
            PopupBase popup = PopupManager.PopupCreatePopup(PopupType.Setup);
            popup.closeCallbackDelegate = () => { OnPopupClose(); };
        });

        achievementButton.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlayTone(ToneId.M100_4);
            OnPopupShow();
            PopupBase popup = PopupManager.PopupCreatePopup(PopupType.Achievement);
            popup.closeCallbackDelegate = () => { OnPopupClose(); };

        });

        // Back from a won round: the victory popup shows the coins won.
        if (EnterShowType == HomeEntryType.Victory)
        {
            // Uses the same hide, create and callback order as the popup buttons, and also keeps
            // the popup's GameObject so Escape can remove it.
            OnPopupShow();
            PopupBase victory = PopupManager.PopupCreatePopup(PopupType.GameVictoryPopup);
            victory.closeCallbackDelegate = () => { OnPopupClose(); };
            victoryGameObject = victory.gameObject;
        }
    }

    /// <summary>
    /// Must match OnPopupShow.
    /// </summary>
    public void OnPopupClose()
    {
        setupButton.gameObject.SetActive(true);
        achievementButton.gameObject.SetActive(true);
        coinDisplayObject.SetActive(true);
        mainRootTransform.gameObject.SetActive(true);
        leftCornerButton.gameObject.SetActive(true);
    }

    void Update()
    {
        // The victory popup is closed before the stop popup; one key press closes only one.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (victoryGameObject != null)
            {
                // Nulling the field right away means the next Escape press skips this branch and
                // can reach the stop popup instead.
                Destroy(victoryGameObject);
                victoryGameObject = null;
            }
            else if (stopPopupGameObject != null)
            {
                Destroy(stopPopupGameObject);
                stopPopupGameObject = null;
            }
        }
    }
    /// <summary>
    /// Opens the daily reward popup with the same hide-and-restore pattern; on close it also
    /// replays the character's Special animation, skipping that when no PlayerRoleController is
    /// alive.
    /// </summary>
    private void OnClickVictoryGiftPopup()
    {
        AudioManager.Instance.PlayTone(ToneId.M101_1);
        OnPopupShow();
        PopupBase popup = PopupManager.PopupCreatePopup(PopupType.DailyReward);
        popup.closeCallbackDelegate = () =>
        {
            OnPopupClose();
            if (PlayerRoleController.Instance != null)
                PlayerRoleController.Instance.PlayAnimation(PlayerAnimation.Special);
        };
       
    }

    public void OnPopupShow()
    {
        // Hides the same five objects that OnPopupClose shows, so each show and close pair leaves
        // the screen as it was.
        setupButton.gameObject.SetActive(false);
        achievementButton.gameObject.SetActive(false);
        coinDisplayObject.SetActive(false);
        mainRootTransform.gameObject.SetActive(false);
        leftCornerButton.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        // Resetting the mode here means a later home screen opens normally unless Victory is set
        // again before it loads.
        Instance = null;
        EnterShowType = HomeEntryType.Normal;
    }
}
