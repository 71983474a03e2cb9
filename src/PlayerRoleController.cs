/*
 * Home-scene display of the player's character. It builds one PlayerController per character on
 * demand, keeps the current one active and the rest hidden, and equips the current gun. Start
 * sizes the cache from playerInfoArray and calls FirstCreatePlayer, which sets the home-scene mode
 * and shows the saved character and weapon; OnPlayerChange and OnGunChange handle later switches.
 * PlayAnimation starts timed coroutines; the special and show-gun ones return the animator to the
 * normal state when their time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerRoleController : MonoBehaviour
{
    public static PlayerRoleController Instance;
    public RuntimeAnimatorController runtimeController;
    public float specialTime;
    public float showGunTime;

    public float victoryAndFailTime;

    private PlayerController controller;
    public Transform playerTransform;
    private Animator ani;
    private int playerId;
    private int gunId;
    private Coroutine currentAnimationCoroutine;

    private PlayerController[] controllerArray;

    private GameData gameData;
    // Use this for initialization
    void Awake()
    {

        Instance = this;

    }

    /// <summary>
    /// Must be run with StartCoroutine, since a C# iterator body does not execute until enumerated.
    /// gunId changes at once, so a character switch during the 0.2 s delay already gets the new
    /// gun.
    /// </summary>
    public IEnumerator OnGunChange(int gid)
    {
        gunId = gid;
        yield return new WaitForSeconds(0.2f);
        controller.ChangeGun(PlayerRole.Player, gunId);
    }
    void Start()
    {
        gameData = DataCenter.Instance.CurrentGameData;
        controllerArray = new PlayerController[DataCenter.Instance.CurrentGameData.playerInfoArray.Length];
        // Runs after controllerArray is sized, because GeneratePlayerController indexes it by
        // player id.
        FirstCreatePlayer();
    }

    private void GeneratePlayerController(int pid)
    {
        // Builds a missing controller once; the previous character is hidden and this one made
        // current.
        if (controller != null)
            controller.gameObject.SetActive(false);
        if (controllerArray[pid] == null)
        {
            // New characters spawn at a fixed home-scene spot facing right, holding the current
            // gunId.
            PlayerController tempPlayerController =            PlayerController.Create(pid, new Vector3(-2.2f, -3.7f, -4f), false, Direction.Right, gunId, null);
            Animator tempAnimator =            tempPlayerController.transform.Find("player").GetComponent<Animator>();
            // The character's animator uses runtimeController, so state names played here, such as
            // normal, come from it.
            tempAnimator.runtimeAnimatorController = runtimeController;
            controllerArray[pid] = tempPlayerController;
        }
        controller = controllerArray[pid];
        playerTransform = controller.transform;
        // ani is repointed to the current character, so a later animation coroutine drives
        // whichever character is current.
        ani =             controllerArray[pid].transform.Find("player").GetComponent<Animator>();
        // Cached characters may hold an older gun, so the current gunId is equipped on every
        // switch.
        controller.ChangeGun(PlayerRole.Player, gunId);
        playerId = pid;
        controller.gameObject.SetActive(true);
    }
    /// <summary>
    /// 第一次进入HomeScene，立即产生上次出场的bird
    /// </summary>
    public void FirstCreatePlayer()
    {
        DataCenter.CurentGameMode = GameMode.HomeSceneMode;
        playerId = DataCenter.Instance.CurrentProfile.PlayerId;
        gunId = DataCenter.Instance.CurrentProfile.WeaponId;
        GeneratePlayerController(playerId);
        PlayAnimation(PlayerAnimation.Special);
    }

    public void OnPlayerChange(int pid)
    {
        GeneratePlayerController(pid);
        PlayAnimation(PlayerAnimation.Special);
    }

    public Transform PlayerTransform
    {
        get { return playerTransform; }
    }

    void OnDestroy()
    {
        Instance = null;
    }


    private IEnumerator PlaySpecialAnimation()
    {
        yield return new WaitForSeconds(specialTime);
        ani.Play("normal");
    }

    private IEnumerator PlayShowgunAnimation()
    {
        yield return new WaitForSeconds(showGunTime);
        ani.Play("normal");
    }

    private IEnumerator PlayFailAnimation()
    {
        yield return new WaitForSeconds(victoryAndFailTime);
    }

    private IEnumerator PlayVictoryAnimation()
    {
        yield return new WaitForSeconds(victoryAndFailTime);
    }

    public void PlayAnimation(PlayerAnimation playerAnimation)
    {
        switch (playerAnimation)
        {
            case PlayerAnimation.Victory:
                if (currentAnimationCoroutine != null)
                    StopCoroutine(currentAnimationCoroutine);
                StartCoroutine(PlayVictoryAnimation());
                break;
            case PlayerAnimation.Fail:
                if (currentAnimationCoroutine != null)
                    StopCoroutine(currentAnimationCoroutine);
                StartCoroutine(PlayFailAnimation());
                break;
            case PlayerAnimation.ShowGun:
                if (currentAnimationCoroutine != null)
                    StopCoroutine(currentAnimationCoroutine);
                currentAnimationCoroutine = StartCoroutine(PlayShowgunAnimation());
                break;
            case PlayerAnimation.Special:
                // Stopping the stored coroutine first keeps an earlier special or show-gun timer
                // from resetting the animator to normal partway through this one.
                if (currentAnimationCoroutine != null)
                    StopCoroutine(currentAnimationCoroutine);
                currentAnimationCoroutine = StartCoroutine(PlaySpecialAnimation());
                break;
        }
    }
}
