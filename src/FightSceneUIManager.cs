using UnityEngine;

/// <summary>
/// The fight scene's UI root. Its Start puts the two fighters in place: the profile's character and
/// gun on the left facing right, the chosen opponent on the right facing left, then allows fire.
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

        dataCenter.allowFire = true;
    }

    public void BottleAssistantShot()
    {
        bottleAssistantShotCount++;
    }

    public void ToHomeScene()
    {
        SceneLoader.Instance.LoadHomeScene();
    }
}
