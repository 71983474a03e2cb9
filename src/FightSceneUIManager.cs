using UnityEngine;

/// <summary>
/// The fight scene's UI root. Its Start puts the two fighters in place: the profile's character and
/// gun on the left facing right, the chosen opponent on the right facing left, then allows fire.
/// The first fighter down ends the round with the victory or the fail dialog.
/// </summary>
public class FightSceneUIManager : MonoBehaviour
{
    public static FightSceneUIManager Instance;

    public FightTipView fightTipsManager;

    public Vector3 playerPosition = new Vector3(-5f, 0f, 0f);
    public Vector3 opponentPosition = new Vector3(5f, 0f, 0f);

    public int opponentGunId;
    public AiSettings opponentAiSettings = new AiSettings();

    // Opponent body hits reported by the bottle modes.
    [HideInInspector]
    public int bottleAssistantShotCount;

    [HideInInspector]
    public PlayerController playerController;
    [HideInInspector]
    public PlayerController opponentController;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        DataCenter dataCenter = DataCenter.Instance;
        PlayerProfile profile = dataCenter.CurrentProfile;

        playerController = PlayerController.Create(profile.PlayerId, playerPosition, false, Direction.Right, profile.WeaponId);
        opponentController = PlayerController.Create(dataCenter.fastGameEnemyId, opponentPosition, true, Direction.Left, opponentGunId, opponentAiSettings);

        playerController.Opponent = opponentController;
        opponentController.Opponent = playerController;
        // A blood change tells the scene when a fighter is down.
        playerController.shootDelegate = () => RoundEnd(playerController, "RoundFail");
        opponentController.shootDelegate = () => RoundEnd(opponentController, "RoundVictory");

        profile.totalValue = 0;
        dataCenter.allowFire = true;
    }

    // The first fighter down stops fire; the round's dialog opens once the camera has zoomed onto the
    // body, by when the killing hit's value is counted.
    void RoundEnd(PlayerController fighter, string dialog)
    {
        if (fighter.BloodCount <= 0f && DataCenter.Instance.allowFire)
        {
            DataCenter.Instance.allowFire = false;
            Invoke(dialog, CameraMove.Instance.zoomTime);
        }
    }

    void RoundVictory()
    {
        PlayerProfile profile = DataCenter.Instance.CurrentProfile;
        int coins = profile.totalValue;
        profile.CoinCount += coins;
        CurrentRoundVictoryPopup popup = (CurrentRoundVictoryPopup)PopupManager.PopupCreatePopup(PopupType.CurrentRoundVictoryPopup);
        popup.CoinCount = coins;
        popup.nextDelegate = SceneLoader.Instance.LoadFightScene;
        popup.quitDelegate = () =>
        {
            HomeSceneUIManager.EnterShowType = HomeEntryType.Victory;
            GameVictoryPopup.winCoinCount = coins;
            ToHomeScene();
        };
    }

    void RoundFail()
    {
        CurrentRoundFailPopup popup = (CurrentRoundFailPopup)PopupManager.PopupCreatePopup(PopupType.CurrentRoundFailPopup);
        popup.successDelegate = SceneLoader.Instance.LoadFightScene;
        popup.failDelegate = ToHomeScene;
    }

    public void BottleAssistantShot()
    {
        bottleAssistantShotCount++;
    }

    public void ToHomeScene()
    {
        // The home character fires only after its shoot event.
        DataCenter.Instance.allowFire = false;
        SceneLoader.Instance.LoadHomeScene();
    }
}
