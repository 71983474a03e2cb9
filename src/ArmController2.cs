/*
 * Aims and fires a gun that hangs from an arm. While rotateRuning is set, Update eases the arm's
 * rotation toward targetRoation, and while isFire is set it asks the GunManager to shoot each
 * frame, starting the OnRecoil kick on each frame where a shot goes off. ChangeGun swaps the gun:
 * it destroys the current gun object, takes the prefab cached in DataCenter's gun info or loads
 * and caches it, then instantiates it under gunRootTransform and initialises it. SetDirection
 * mirrors the arm through its local scale. ShootInHomeScene, and Update once isFire is set, both
 * dereference gunManager, so ChangeGun has to run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmController2 : MonoBehaviour {
    /// <summary>
    /// Angle in degrees. Once the arm is closer than this to targetRoation, Update stops easing it.
    /// </summary>
    private static float SHOOT_THEREHOLD = 3;

	public Transform bigarmTransform;
	public Transform forearmTransform;
    public Transform gunRootTransform;

    private GunManager gunManager;//gunRoodTransform下方伏筆是枪

    private Animator animator;

    private float angularSpeed;
    private Vector3 targetPosition;
    private Quaternion targetRoation;

    private float armToGunDistance;//初始是0

    private bool armGunAngleAcute;    //角度锐角
    private float armProjectLength;   //投影长度(一直右)
    
    private bool allowFire;//法允许开枪
    private bool isFire;//否开枪
    private bool rotateRuning;//是否正在旋转

    /// <summary>
    /// Negated Y scale. SetDirection applies it when facing Left and restores Vector3.one
    /// otherwise.
    /// </summary>
    private static Vector3 FLIP_SCALER = new Vector3(1f, -1f, 1f);
    private static Vector3 NO_FLIP_SCALER = Vector3.one;

    private ArmController.ArmStatus status;

    private Direction faceDirection;//面对方向

    private float drawGunTime;                                          // 拔枪时间

    private PlayerRole playerType;

    /// <summary>
    /// Returns false and Vector3.zero when worldPosition is nearer the arm's pivot than
    /// armToGunDistance. Points at that distance or farther are handed back unchanged. While
    /// armToGunDistance is still 0, every point passes.
    /// </summary>
    private bool GetPointInGunRay(Vector3 worldPosition, out Vector3 position)
    {
        Vector3 armPosition = transform.position;

        float distance = (worldPosition - armPosition).magnitude;
        if (distance < armToGunDistance)
        {
            position = Vector3.zero;
            return false;
        }
        position = worldPosition;
        return true;
    }

    public void ShootInHomeScene()
    {
        gunManager.ShootInHomeScene();
    }

    public bool CanFire { get { return allowFire;} set { allowFire = value; } }


    IEnumerator OnRecoil()
    {
        // Uzi types get no recoil. Other guns turn about the arm at -10 degrees per second, once
        // per frame, for ArmController's kick time of 0.05 s, then go back to where they were.
        bool isUzi = gunManager.gunType == GunType.UzisSniper || gunManager.gunType == GunType.Uzis;//Uzi
        if (!isUzi)
        {
            // The start rotation is saved so the kick is undone exactly, however many frames it
            // took.
            Quaternion restRotation = transform.rotation;
            for (float t = 0f; t < 0.05f; t += Time.deltaTime)
            {
                transform.RotateAround(transform.position, Vector3.forward, -10f * Time.deltaTime);

                yield return new WaitForEndOfFrame();
            }
            transform.rotation = restRotation;
        }
    }

    public void SetDirection(Direction direction)
    {
        faceDirection = direction;

        // Left mirrors the arm; Right restores the unmirrored scale.
        if (faceDirection == Direction.Left)
            transform.localScale = FLIP_SCALER;
        else
            transform.localScale = NO_FLIP_SCALER;
    }

	// Update is called once per frame
	void Update()
	{
		if (rotateRuning)//正在转动enemy
        {
            // Lerp with t = angularSpeed * deltaTime closes a fixed fraction of the remaining
            // angle each frame. For example, speed 10 at 60 fps moves about 1/6 of the gap per
            // frame, so the turn slows as it nears the target, and the threshold check below ends
            // it.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRoation, angularSpeed * Time.deltaTime);
            if(Mathf.Abs(Quaternion.Angle(transform.rotation, targetRoation)) < SHOOT_THEREHOLD)
                rotateRuning = false;
        }

        // Shoot is called only while isFire is true, because of short-circuit evaluation. Recoil
        // starts only on frames where it returns true.
        if (isFire && gunManager.Shoot())
        {
            StartCoroutine(OnRecoil());
        }
    }

    public void DrawGun(Vector3 worldPosition, bool fire = false)
    {
        // Returns at once unless firing was allowed through CanFire.
        if (!allowFire)
            return;
    }

    public void SetRotation(Vector3 worldPosition)
    {
        Vector3 trasnformPositon;
        GetPointInGunRay(worldPosition, out trasnformPositon);
    }

    /// <summary>
    /// gunId indexes gunInfoArray directly, so it must be in range. A missing prefab is loaded from
    /// Prefab/Gun/gun plus the id, then written back so later calls reuse it.
    /// </summary>
    public void ChangeGun(PlayerRole pType, int gunId)
    {
        // The old gun is destroyed before the new one replaces the reference, so at most one gun
        // sits under gunRootTransform after each call.
        if (gunManager != null)
            Destroy(gunManager.gameObject);

        //加载gun预制件
        GameObject gunObject = DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab;
        if (gunObject == null)
        {
            gunObject = Resources.Load("Prefab/Gun/gun" + gunId) as GameObject;
            DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab = gunObject;
        }

        GameObject gunInst = Instantiate(gunObject);
        gunManager = gunInst.GetComponent<GunManager>();
        gunManager.transform.SetParent(gunRootTransform);
        gunManager.Init(pType, gunId);
    }

    private void EnemyDrawGun()
    {
        // Setting rotateRuning lets Update turn the arm toward targetRoation from the next frame.
        rotateRuning = true;//转敌人
    }

    public void UpdatePosition(Vector3 position)
    {
        transform.position = position;
    }
}
