/*
 * Aims a character's arm so that the gun it holds points at a world position, then fires and plays
 * a recoil animation. SetupGunForPlayer or InitWithGun must run first: they create the gun, set
 * the turn speed and cache where the arm pivot sits relative to the gun's trail-to-muzzle line.
 * GetPointInGunRay uses that cached geometry to find the point on the gun line at the target's
 * distance, and the aiming methods turn this into a target rotation. Update eases toward that
 * rotation and, once close enough, shoots if asked and starts OnRecoil. allowFire works as a lock
 * over this whole cycle, and non-player arms wait drawGunTime before turning.
 */
using DG.Tweening;
using UnityEngine;

///该脚本的作用是控制角色手臂的行为
public class ArmController : MonoBehaviour
{
	//大手臂
	public Transform bigarmTransform;
	//小手臂
	public Transform forearmTransform;
	//枪的位置
	public Transform gunRootTransform;

	//状态
	public enum ArmStatus
	{
		Shoot,
		Recoil
	}

	//手枪管理器
	private GunManager gunManager;

	//动画播放
	private Animator animator;
	//手臂瞄准速度，
	private float angularSpeed;
	//目标位置
	private Vector3 targetPosition;
	//目标旋转
	private Quaternion targetRoation;
	//手臂到枪管的距离
	private float armToGunDistance;
	//手臂和枪管形成的角度是否不大于90°
	private bool armGunAngleAcute;
	//手臂和枪管射线投影线长关系，+：投影线在枪管右侧， -：投影线在枪管左侧
	private float armProjectLength;


	//允许开火
	private bool allowFire;
	//是否开火
	private bool isFire;
	//判断是否需要旋转手臂
	private bool rotateRuning;
	//状态
	private ArmStatus status;
	//朝向
	private Direction faceDirection;
	/// <summary>
	/// Delay in seconds, applied through Invoke, before a non-player arm starts turning after an
	/// aim request.
	/// </summary>
	private float drawGunTime;
	//评判是玩家还是敌人
	private PlayerRole playerType;
	/// <summary>
	/// Angle in degrees below which Update treats the arm as aimed, stops turning and fires or
	/// releases allowFire.
	/// </summary>
	private float shootThereHold = 3f;
	//手反转向量
	private static Vector3 FLIP_SCALER = new Vector3(1f, -1f, 1f);
	//手不反转向量
	private static Vector3 NO_FLIP_SCALER = Vector3.one;
	/// <summary>
	/// 玩家在游戏中拖拽瞄准开火
	/// </summary>
	/// <param name="worldPosition"></param>
	/// <param name="fire"></param>
	public void AimGun(Vector3 worldPosition, bool fire = false)
	{
		// allowFire is cleared here and set again only when the target is too close, when a
		// non-firing turn or a failed shot ends, or 0.3 s into OnRecoil; requests made in between
		// are dropped, not queued.
		if (!allowFire)
		{
			return;
		}
		allowFire = false;
		isFire = fire;
		Vector3 position;
		// A target closer than armToGunDistance has no point on the gun line at its distance, so
		// the lock is released and nothing turns.
		if (!GetPointInGunRay(worldPosition, out position))
		{
			allowFire = true;
			return;
		}
		Vector3 origin = position - transform.position;
		Vector3 dest = worldPosition - transform.position;
		// The ray point lies as far from the pivot as the target does, so rotating pivot-to-point
		// onto pivot-to-target puts the target on the gun line.
		Quaternion rotQuaternion = Quaternion.FromToRotation(origin, dest);

		// Stored rather than applied; Update interpolates toward it.
		targetRoation = transform.rotation * rotQuaternion;
		if (playerType == PlayerRole.Player)
		{
			rotateRuning = true;
		}
		else
		{
			// Invoke finds the method by its string name, so renaming EnemyDrawGun stops the
			// delayed turn without a compile error.
			Invoke("EnemyDrawGun", drawGunTime);
		}
	}
	/// <summary>
	/// 获取点在射线上的位置
	/// </summary>
	/// <param name="worldPosition"></param>
	/// <param name="position"></param>
	/// <returns></returns>
	private bool GetPointInGunRay(Vector3 worldPosition, out Vector3 position)
	{
		//枪口的位置
		Vector3 gunPoint = gunManager.gunPointTransform.position;
		//枪尾的位置
		Vector3 gunTrail = gunManager.gunTrailTransform.position;
		// Same pivot that the setup methods measured armToGunDistance and armProjectLength from.
		Vector3 armPosition = transform.position;
		//目标Empty到手臂的距离
		float targetDistance = (worldPosition - armPosition).magnitude;
		//无效区域
		if (targetDistance < armToGunDistance)
		{
			// position carries no meaning when false is returned; every caller checks the result
			// first.
			position = Vector3.zero;
			return false;
		}

		//Empty到枪口射线的垂直距离
		float footToPoint = Mathf.Sqrt(targetDistance * targetDistance - armToGunDistance * armToGunDistance);
		// Picks the point on the gun ray that lies targetDistance away from the arm pivot:
		// footToPoint is measured from the foot of the perpendicular, and the foot sits
		// armProjectLength from the trail. Example: armToGunDistance 3 and targetDistance 5 give
		// footToPoint 4; projection 2 and acute gives 6 from the trail.
		float shootProjectLength;
		if (armGunAngleAcute)
		{
			shootProjectLength = footToPoint + armProjectLength;	//锐角的投影线与枪射线长线
		}
		else
		{
			shootProjectLength = footToPoint - armProjectLength;
		}
		// The distance is measured from the trail toward the muzzle, so a negative
		// shootProjectLength (obtuse case with footToPoint below armProjectLength) lands behind
		// the trail.
		position = gunTrail + (gunPoint - gunTrail).normalized * shootProjectLength;
		return true;
	}
	/// <summary>
	/// 更换枪
	/// </summary>
	/// <param name="pType"></param>
	/// <param name="gunId"></param>
	public void SwapGun(PlayerRole pType, int gunId)
	{
		//摧毁手枪
		if (gunManager != null)
		{
			// Destroy takes effect at the end of the frame, while gunManager is replaced at once
			// below.
			Destroy(gunManager.gameObject);
		}

		// gunId must be a valid index into gunInfoArray; a prefab loaded from Resources (for
		// example Prefab/Gun/gun3) is cached there for later calls.
		GameObject gunPrefab = DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab;
		if (gunPrefab == null)
		{
			gunPrefab = Resources.Load("Prefab/Gun/gun" + gunId) as GameObject;
			DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab = gunPrefab;
		}
		GameObject go = GameObject.Instantiate(gunPrefab);
		gunManager = go.GetComponent<GunManager>();
		// Unlike the setup methods, this does not refresh angularSpeed or the cached arm-to-gun
		// geometry.
		gunManager.transform.SetParent(gunRootTransform);
		gunManager.Init(pType, gunId);
	}

	/// <summary>
	/// 开火时后座力
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator OnRecoil()
	{
		// Kick lasts 0.05 s, the pose holds until 0.3 s, and the return tween ends at 0.45 s.
		float shortDuration = 0.05f;
		float returnDuration = 0.15f;
		float pauseDuration = 0.3f;

		// Base angles are read now, so the tweens return to the pose held when recoil started.
		float bodyBaseAngle = transform.localRotation.eulerAngles.z;
		float forearmBaseAngle = forearmTransform.localRotation.eulerAngles.z;
		float gunRootBaseAngle = gunRootTransform.localRotation.eulerAngles.z;

		float bodyKick;
		// The body kick is subtracted, so with Recoil 10 a player's body goes to base −10 and
		// another role's to base +10, while the forearm gets +10 and the gun root +2.
		if (playerType == PlayerRole.Player)
		{
			bodyKick = gunManager.Recoil;
		}
		else
		{
			bodyKick = -gunManager.Recoil;
		}
		float recoilKick = gunManager.Recoil;
		float gunRootKick = gunManager.Recoil / 5f;

		float bodyRecoilAngle = bodyBaseAngle - bodyKick;
		float forearmRecoilAngle = forearmBaseAngle + recoilKick;
		float gunRootRecoilAngle = gunRootBaseAngle + gunRootKick;
		Sequence recoilSequence = DOTween.Sequence();
		recoilSequence.Append(transform.DOLocalRotate(new Vector3(0, 0, bodyRecoilAngle), shortDuration))
			.Insert(0, forearmTransform.DOLocalRotate(new Vector3(0, 0, forearmRecoilAngle), shortDuration))
			.Insert(0, gunRootTransform.DOLocalRotate(new Vector3(0, 0, gunRootRecoilAngle), shortDuration))
			.Insert(pauseDuration, transform.DOLocalRotate(new Vector3(0, 0, bodyBaseAngle), returnDuration))
		   .Insert(pauseDuration, forearmTransform.DOLocalRotate(new Vector3(0, 0, forearmBaseAngle), returnDuration))
		   .Insert(pauseDuration, gunRootTransform.DOLocalRotate(new Vector3(0, 0, gunRootBaseAngle), returnDuration));

		// The lock opens when the return tween starts, so a new aim can begin while the tween and
		// Update's Lerp both write transform.rotation.
		yield return new WaitForSeconds(pauseDuration);
		allowFire = true;
	}
	/// <summary>
	/// 通过接受参数更新手和枪的角度
	/// </summary>
	/// <param name="worldPosition"></param>
	/// <param name="fire"></param>
	public void DrawGun(Vector3 worldPosition, bool fire = true)
	{
		if (!allowFire)
		{
			return;
		}
		allowFire = false;
		isFire = fire;
		Vector3 position;
		if (!GetPointInGunRay(worldPosition, out position))
		{
			allowFire = true;
			return;
		}
		Vector3 origin = position - transform.position;
		Vector3 dest = worldPosition - transform.position;
		Quaternion rotQuaternion = Quaternion.FromToRotation(origin, dest);
		targetRoation = transform.rotation * rotQuaternion;
		if (playerType == PlayerRole.Player)
		{
			rotateRuning = true;
		}
		else
		{
			Invoke("EnemyDrawGun", drawGunTime);
		}
	}

	/// <summary>
	/// 更新位置
	/// </summary>
	/// <param name="position"></param>
	public void UpdatePosition(Vector3 position)
	{
		// Sets the pivot position directly, outside the aim cycle.
		transform.position = position;
	}
	/// <summary>
	/// 更新方向
	/// </summary>
	/// <param name="direction"></param>
	public void SetDirection(Direction direction)
	{
		faceDirection = direction;
		if (faceDirection == Direction.Left)
		{
			// Mirroring Y flips the arm for a left-facing character; the gun is told separately
			// below.
			transform.localScale = FLIP_SCALER;
		}
		else
		{
			transform.localScale = NO_FLIP_SCALER;
		}
		// Needs gunManager to exist, which is why the setup methods call this only after creating
		// the gun.
		gunManager.SetFaceDirection(direction);
	}
	/// <summary>
	/// AI敌人拿枪
	/// </summary>
	private void EnemyDrawGun()
	{
		// Runs drawGunTime seconds after an aim request; Update then does the turning.
		rotateRuning = true;
	}

	/// <summary>
	/// 设置旋转
	/// </summary>
	/// <param name="worldPosition"></param>
	public void SetRotation(Vector3 worldPosition)
	{
		Vector3 position;
		if (!GetPointInGunRay(worldPosition, out position))
		{
			return;
		}
		Vector3 origin = position - transform.position;
		Vector3 dest = worldPosition - transform.position;
		Quaternion rotQuaternion = Quaternion.FromToRotation(origin, dest);

		// Applied at once, with no easing, no firing and no change to allowFire.
		transform.rotation = transform.rotation * rotQuaternion;
	}
	/// <summary>
	/// 修改枪
	/// </summary>
	/// <param name="gunId"></param>
	/// <param name="pType"></param>
	public void ChangeGun(PlayerRole pType, int gunId)
	{
		if (gunManager != null)
		{
			Destroy(gunManager.gameObject);
		}

		GameObject gunPrefab = DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab;
		if (gunPrefab == null)
		{
			gunPrefab = Resources.Load("Prefab/Gun/gun" + gunId) as GameObject;
			DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab = gunPrefab;
		}
		GameObject go = GameObject.Instantiate(gunPrefab);
		gunManager = go.GetComponent<GunManager>();
		gunManager.transform.SetParent(gunRootTransform);
		gunManager.Init(pType, gunId);
	}
	/// <summary>
	/// 主场景中射击
	/// </summary>
	public void ShootInHomeScene()
	{
		gunManager.ShootInHomeScene();
	}

	/// <summary>
	/// 每帧判断旋转
	/// </summary>
	private void Update()
	{
		if (rotateRuning)
		{
			// Lerp clamps its factor to 1, so this eases by a fixed share of the remaining angle
			// each frame; angularSpeed 10 at 60 fps closes about a sixth per frame.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRoation,
				angularSpeed * Time.deltaTime);
			if (Mathf.Abs(Quaternion.Angle(transform.rotation, targetRoation)) < shootThereHold)
			{
				rotateRuning = false;
				if (isFire)
				{
					// A false result from Shoot skips the recoil and releases the lock at once.
					if (gunManager.Shoot())
					{
						StartCoroutine(OnRecoil());
					}
					else
					{
						allowFire = true;
					}
				}
				else
				{
					allowFire = true;
				}
			}
		}
	}
	public void SetupGunForPlayer(int gunId, PlayerRole pType, Direction faceDirection, float drawTime)
	{
		drawGunTime = drawTime;
		playerType = pType;
		GameObject gunPrefab = DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab;
		if (gunPrefab == null)
		{
			gunPrefab = Resources.Load("Prefab/Gun/gun" + gunId) as GameObject;
			DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab = gunPrefab;
		}
		GameObject go = GameObject.Instantiate(gunPrefab);
		gunManager = go.GetComponent<GunManager>();
		gunManager.transform.SetParent(gunRootTransform);
		gunManager.Init(pType, gunId);

		// Starting the target at the current rotation keeps Update from turning the arm before the
		// first aim.
		targetRoation = transform.rotation;
		drawGunTime = drawTime;
		//允许开火
		allowFire = true;
		//更新方向
		SetDirection(faceDirection);
		//设置移动的角速度
		angularSpeed = 30f / gunManager.Weight;
		Vector3 P = gunManager.gunPointTransform.position; //枪口的世界坐标
		Vector3 T = gunManager.gunTrailTransform.position; //枪尾的世界坐标
		Vector3 A = transform.position; // 手的世界坐标
		// A−T split into its part along the gun axis and, by Pythagoras, its perpendicular part;
		// for |A−T| 5 with projection 4 the perpendicular distance is 3. These world-space values
		// are taken after SetDirection has set the scale.
		armProjectLength = Vector3.Project(A - T, P - T).magnitude;
		armToGunDistance = Mathf.Sqrt(Mathf.Pow((A - T).magnitude, 2) - armProjectLength * armProjectLength);
		// Acute means the perpendicular foot lies on the muzzle side of the trail, which decides
		// the sign in GetPointInGunRay.
		armGunAngleAcute = Vector3.Angle(A - T, P - T) > 90 ? false : true;
	}

	/// <summary>
	/// Lets outside code set the aiming lock directly, for example to block or reopen aiming.
	/// </summary>
	public bool AllowFire
	{
		get
		{
			return allowFire;
		}
		set
		{
			allowFire = value;
		}
	}

	public void MovePosition(Vector3 position)
	{
		transform.position = position;
	}

	public void ApplyFaceDirection(Direction direction)
	{
		faceDirection = direction;
		if (faceDirection == Direction.Left)
		{
			transform.localScale = FLIP_SCALER;
		}
		else
		{
			transform.localScale = NO_FLIP_SCALER;
		}
		gunManager.SetFaceDirection(direction);
	}

	/// <summary>
	/// Snaps the arm onto the target without easing, firing or touching allowFire.
	/// </summary>
	public void RotateTowardsPoint(Vector3 worldPosition)
	{
		Vector3 position;
		if (!GetPointInGunRay(worldPosition, out position))
		{
			return;
		}
		Vector3 origin = position - transform.position;
		Vector3 dest = worldPosition - transform.position;
		Quaternion rotQuaternion = Quaternion.FromToRotation(origin, dest);

		transform.rotation = transform.rotation * rotQuaternion;
	}

	public void InitWithGun(int gunId, PlayerRole pType, Direction faceDirection, float drawTime)
	{
		// Same steps as SetupGunForPlayer, which also records the role and delay before the gun is
		// created.
		drawGunTime = drawTime;
		playerType = pType;
		GameObject gunPrefab = DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab;
		if (gunPrefab == null)
		{
			gunPrefab = Resources.Load("Prefab/Gun/gun" + gunId) as GameObject;
			DataCenter.Instance.CurrentGameData.gunInfoArray[gunId].gunPrefab = gunPrefab;
		}
		GameObject go = GameObject.Instantiate(gunPrefab);
		gunManager = go.GetComponent<GunManager>();
		gunManager.transform.SetParent(gunRootTransform);
		gunManager.Init(pType, gunId);

		targetRoation = transform.rotation;
		drawGunTime = drawTime;
		//允许开火
		allowFire = true;
		//更新方向
		SetDirection(faceDirection);
		//设置移动的角速度
		angularSpeed = 30f / gunManager.Weight;
		Vector3 P = gunManager.gunPointTransform.position; //枪口的世界坐标
		Vector3 T = gunManager.gunTrailTransform.position; //枪尾的世界坐标
		Vector3 A = transform.position; // 手的世界坐标
		armProjectLength = Vector3.Project(A - T, P - T).magnitude;
		armToGunDistance = Mathf.Sqrt(Mathf.Pow((A - T).magnitude, 2) - armProjectLength * armProjectLength);
		armGunAngleAcute = Vector3.Angle(A - T, P - T) > 90 ? false : true;
	}

	/// <summary>
	/// Passes straight to the gun without checking or changing allowFire.
	/// </summary>
	public void ShootFromHome()
	{
		gunManager.ShootInHomeScene();
	}
}
