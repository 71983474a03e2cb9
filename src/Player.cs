/*
 * Drives one character built from physics BodyComponent parts linked by HingeJoint2D joints, for
 * either the human player or an AI opponent. Create loads and caches the prefab, instantiates it
 * and calls Init. Init records the role and facing and, for opponents with AI settings, the
 * accuracy-based aim spread that GetShootPosition uses. Mouse input becomes a world point on the
 * character's plane. That point sets the facing by mirroring the body root scale, and it aims or
 * fires through the front ArmController. Hits arrive through the per-part Shot methods, which
 * count down hits, change wound sprites, spawn blood or knock the hat off, and BloodCount at zero
 * calls Dead while allowShoot is set.
 */
using System;
using UnityEngine;
using LitJson;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour 
{
	public BodyComponent hat;

	public BodyComponent head;
	public BodyComponent trunk;
	public BodyComponent frontThigh;
	public BodyComponent frontShank;
	public BodyComponent frontShose;
	public BodyComponent backThigh;
	public BodyComponent backShank;
	public BodyComponent backShose;

	public BodyComponent frontBigarm;
	public BodyComponent frontForearm;
	public BodyComponent backBigarm;
	public BodyComponent backForearm;

	public HingeJoint2D headJoint;
	public HingeJoint2D frontBigarmJoint;
	public HingeJoint2D frontForearmJoint;
	public HingeJoint2D backBigarmJoint;
	public HingeJoint2D backForearmJoint;

	public HingeJoint2D frontShankJoint;
	public HingeJoint2D backShankJoint;
	public HingeJoint2D frontThighJoint;
	public HingeJoint2D backThighJoint;
	public HingeJoint2D frontShoseJoint;
	public HingeJoint2D backShoseJoint;

	/// <summary>
	/// SetFaceDirection assigns FLIP_SCALER to bodyRootTransform.localScale when facing left and
	/// NO_FLIP_SCALER otherwise.
	/// </summary>
	private static Vector3 FLIP_SCALER = new Vector3(1236f, -1237f, -113f);
	private static Vector3 FLIP_SCALER_ARM = new Vector3(-312f, 936f, 365f);
	private static Vector3 NO_FLIP_SCALER = Vector3.one;
	private static Vector3 SPRITE_FLIP_SCALER = new Vector3(1490f, 781f, -658f);

	public int charactorId;
	public SkeletonRig skeleton;
	public Transform armPositionTransform;

	public Transform frontBigarmUnderTrunk;
	public Transform frontForearmUnderTrunk;
	public ArmController frontArmController;

	public Transform bodyRootTransform;
	public Transform trunkRootTransform;
	public Transform headRootTransform;
	public Transform frontBigarmRootTransform;
	public Transform frontForearmRootTransform;
	public Transform backBigarmRootTransform;
	public Transform backForearmRootTransform;
	public Transform frontThighRootTransform;
	public Transform frontShankRootTransform;
	public Transform frontShoseRootTransform;
	public Transform backThighRootTransform;
	public Transform backShankRootTransform;
	public Transform backShoseRootTransform;

	/// <summary>
	/// Init scales these by the opponent's miss rate to give headShootShift and bodyShootShift.
	/// </summary>
	private static float MAX_HEAD_BLANK = -735f;
	private static float MAX_BODY_BLANK = 241f;

	public Sprite[] headWoundBaseSprite;
	public WoundConfigObject woundConfig;
	public ExtraSplaterObject[] headExtraSplaterArray;
	public ExtraSplaterObject[] trunkExtraSplaterArray;
	private Camera mainCamera;

	private BodyState bodyStatus;
	private bool animationRunning;
	private Direction faceDirection;

	private DownPose downStyle;

	private Animator animator;

	private float bloodCount;
	public float BloodCount
	{
		get 
		{ 
			return bloodCount; 
		}
		set
		{ 
			// Every write, even an unchanged value, first notifies shootDelegate with the new
			// value already stored. It then calls Dead once blood is at or below zero, but only
			// while allowShoot is true.
			bloodCount = value;
			if (shootDelegate != null)
			{
				shootDelegate ();
			}
			if (allowShoot && bloodCount <= 0f)
			{
				Dead ();
			}
		}
	}
	private float stamina;
	public float Stamina
	{
		get 
		{ 
			return stamina; 
		}
		set
		{ 
			stamina = value;
		}
	}
	private GameData gameData;
	private AiSettings aiConfig;
	private int headShootChance;
	private float headShootShift;
	private float bodyShootShift;
	private float cameraDistance;

	private BodyComponent[] bodyComponentArray;
	private PlayerRole playerType;
	private Vector3 startPosition;

	/// <summary>
	/// Each head, trunk and leg part pairs a wound level with a counter that its Shot or WoundDeal
	/// method decrements on every hit, with no lower bound.
	/// </summary>
	private int headWoundLevel;
	private int headShotBulletNeed;
	private int trunkWoundLevel;
	private int trunkShotBulletNeed;

	private int frontThighWoundLevel;
	private int frontThighShotBulletNeed;
	private int backThighWoundLevel;
	private int backThighShotBulletNeed;

	private int frontShankWoundLevel;
	private int frontShankShotBulletNeed;
	private int backShankWoundLevel;
	private int backShankShotBulletNeed;

	private Player opponent;

	private int gunId;

	private bool female;

	private DataCenter dataCenter;
	private WoundObjectUnion woundObjectUnion;
	public Action shootDelegate;
	public Action throwWeapenStartDelegate;
	public Action throwWeapenOutDelegate;

	private bool isDead;
	private Quaternion rotationBaseLeft;
	private Quaternion rotationBaseRight;
	public bool allowShoot;

	public bool AnimationRunning 
	{
		get 
		{ 
			return this.animationRunning; 
		}
		set
		{ 
			this.animationRunning = value;
		}
	}

	private void BackToStartStatus()
	{
		this.trunk.BackToStartStatus ();
		this.head.BackToStartStatus ();
		this.backBigarm.BackToStartStatus ();
		this.backForearm.BackToStartStatus ();
		this.frontThigh.BackToStartStatus ();
		this.frontShank.BackToStartStatus ();
		this.frontShose.BackToStartStatus ();
		this.backThigh.BackToStartStatus ();
		this.backShank.BackToStartStatus ();
		this.backShose.BackToStartStatus ();
		// A right-facing body returns here after the part resets, so only a left-facing one has
		// its forearm and shank limits mirrored.
		if (faceDirection != Direction.Left)
			return;
		// Mirroring swaps and negates the bounds, so limits of -30 to 60 become -60 to 30. The
		// front values are copied to the back joint. Each call while facing left mirrors again, so
		// two calls restore the originals.
		JointAngleLimits2D limits = frontForearmJoint.limits;
		float temp = limits.min;
		limits.min = -limits.max;
		limits.max = -temp;
		frontForearmJoint.limits = limits;
		backForearmJoint.limits = limits;

		JointAngleLimits2D shankLimits = frontShankJoint.limits;
		temp = shankLimits.min;
		shankLimits.min = -shankLimits.max;
		shankLimits.max = -temp;
		frontShankJoint.limits = shankLimits;
		backShankJoint.limits = shankLimits;
	}

	public Direction FaceDirection
	{
		get 
		{
			return faceDirection;
		}
	}

	private void HeadShotWoundDeal(Projectile proj)
	{
		headShotBulletNeed--;
		// The hit point is taken 0.1 seconds further along the bullet's path and moved into
		// head-local space. For a point in the local x-y plane, a z angle from 0 up to 90 means it
		// lies between straight up and straight left of the head's origin, and only that quadrant
		// swaps in the blood sprite.
		Vector3 localPosition = head.transform.InverseTransformPoint (proj.transform.position + proj.Velocity * 0.1f);
		float angle = Quaternion.FromToRotation (Vector3.up, localPosition).eulerAngles.z;
		if (headWoundLevel < 3 && angle >= 0f && angle < 90f)
		{
			woundConfig.headSpriteRender0.sprite = woundObjectUnion.bloodCharlet0;
		}
	}

	public void BackThighShot(Projectile proj)
	{
		backThighShotBulletNeed--;
		if (backThighShotBulletNeed < 0)
		{
		}
	}

	public Player Opponent
	{
		set { opponent = value; }
		get { return opponent; }
	}

	public Vector3 GetShootPosition()
	{
		Vector3 headPosition;
		// roll runs from 0 to 99, so headShootChance is the percentage of head shots: accuracy 80
		// aims at the head on 80 rolls out of 100. With no AI settings the chance stays 0, so
		// every shot goes to the body.
		int roll = UnityEngine.Random.Range (0, 100);
		if (roll >= headShootChance)
		{
			Vector3 armPosition = Opponent.armPositionTransform.position;
			Vector3 frontShosePosition = Opponent.frontShose.transform.position;
			Vector3 backShosePosition = Opponent.backShose.transform.position;
			// Body shots keep the arm's x and pick a height between the shoes' midpoint lowered by
			// bodyShootShift and 0.3 above the arm. At accuracy 100 the shift is 0.
			return new Vector3(armPosition.x, UnityEngine.Random.Range((frontShosePosition.y + backShosePosition.y) / 2f - bodyShootShift, armPosition.y + 0.3f), 0f);
		}
		headPosition = Opponent.head.transform.position;
		// Head shots start 0.5 below the head and spread by headShootShift, which is 0 at full
		// accuracy, so the height is then exact.
		headPosition -= new Vector3 (0, 0.5f, 0);
		return new Vector3(headPosition.x, UnityEngine.Random.Range(headPosition.y, headPosition.y + headShootShift), 0f);
	}

	public static Player Create(int charactorId, Vector3 position, bool opponent, Direction direction, int gunId, AiSettings aiConfig = null)
	{
		GameObject prefab;
		// The prefab is loaded from Resources once per character and cached in the shared player
		// info; charactorId 3 loads Prefab/Player/player3.
		if (DataCenter.Instance.CurrentGameData.playerInfoArray [charactorId].playerPrefab != null)
		{
			prefab = DataCenter.Instance.CurrentGameData.playerInfoArray [charactorId].playerPrefab;
		} 
		else 
		{
			prefab = Resources.Load ("Prefab/Player/player" + charactorId) as GameObject;
			DataCenter.Instance.CurrentGameData.playerInfoArray [charactorId].playerPrefab = prefab;
		}
		GameObject go = GameObject.Instantiate (prefab);
		Player controller = go.GetComponent<Player> ();
		controller.transform.localPosition = position;
		// Init runs right after Instantiate and before Start, so facing and aim values are set
		// before the first frame.
		controller.Init (opponent, direction, aiConfig, charactorId, gunId);
		return controller;
	}

	private void Init(bool opponent, Direction direction, AiSettings ai, int pid, int gid)
	{
		if (opponent)
		{
			faceDirection = direction;
			playerType = PlayerRole.Opponent;
			if (ai != null)
			{
				aiConfig = ai;
				headShootChance = aiConfig.accuracy;
				// Both shifts scale with the miss rate: accuracy 80 gives 0.2 times each maximum,
				// and accuracy 100 gives 0.
				headShootShift = (1f - aiConfig.accuracy / 100f) * MAX_HEAD_BLANK;
				bodyShootShift = (1f - aiConfig.accuracy / 100f) * MAX_BODY_BLANK;
				stamina = ai.stamina;
			}
		}
		else
		{
			faceDirection = direction;
			playerType = PlayerRole.Player;
		}
	}

	private void Start()
	{
		mainCamera = Camera.main;
		// The depth from the camera to the character is stored so that ScreenToWorld places screen
		// points on the character's plane.
		cameraDistance = Mathf.Abs(mainCamera.transform.localPosition.z - transform.localPosition.z);
		if (DataCenter.CurentGameMode != GameMode.HomeSceneMode)
		{
			// Body parts are gathered only outside HomeSceneMode, so in the home scene the array
			// stays null.
			bodyComponentArray = GetComponentsInChildren<BodyComponent> ();
		}
	}

	private void OnMouseMove()
	{
		Vector3 mousePoint = ScreenToWorld (Input.mousePosition);
		SetFaceDirection (mousePoint);
		// false aims the gun without firing, while OnMouseDown passes the shared allowFire flag
		// instead.
		frontArmController.DrawGun (mousePoint, false);
	}
		
	private Vector3 ScreenToWorld(Vector3 screenPoint)
	{
		// ScreenToWorldPoint treats z as the distance from the camera, so without this the point
		// would land at the camera itself.
		screenPoint.z = cameraDistance;
		return mainCamera.ScreenToWorldPoint (screenPoint);
	}

	private void SetBodyStartStatus()
	{
		if (faceDirection == Direction.Left)
		{
			frontBigarmRootTransform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, 321f));
		}
		else
		{
			frontBigarmRootTransform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, 219f));
		}
	}

	private void BodyMoveDuringGunMove()
	{
		if (animationRunning == true || bodyStatus != BodyState.NoShot)
			return;
	}

	public void AnimationCallback(AnimationEventType animationType)
	{
		if (playerType == PlayerRole.Opponent &&
			(DataCenter.CurentGameMode == GameMode.ShotAppleMode ||
			DataCenter.CurentGameMode == GameMode.SwingBottleMode ||
			DataCenter.CurentGameMode == GameMode.ShotThrowBottleMode ||
			DataCenter.CurentGameMode == GameMode.ShotKnifeMode))
			return;
	}

	private void Update()
	{
		// Continuous firing happens only in the home scene and only while dataCenter.allowFire is
		// set, which EnableFire writes.
		if (SceneLoader.Instance.CurrentSceneType != SceneName.home_scene || dataCenter.allowFire == false)
			return;
		frontArmController.ShootInHomeScene ();
	}

	private void OnMouseDown()
	{
		Vector3 mousePoint = ScreenToWorld (Input.mousePosition);
		SetFaceDirection (mousePoint);
		frontArmController.DrawGun (mousePoint, dataCenter.allowFire);
	}

	public void FrontThighShot(Projectile proj)
	{
		frontThighShotBulletNeed--;
		if (frontThighShotBulletNeed < 0)
		{
		}
	}

	public void FrontShankShot(Projectile proj)
	{
		frontShankShotBulletNeed--;
		if (frontShankShotBulletNeed < 0)
		{
		}
	}

	public PlayerRole PlayerType
	{
		get
		{
			return playerType;
		}
	}

	private void OnAnimationEvent(AnimationEventType eventType)
	{
		if (eventType == AnimationEventType.CharactorOut || eventType == AnimationEventType.ShotthrowMode_Start)
			return;
	}

	private void Dead()
	{
		if (isDead)
			return;
	}

	public void StandUp()
	{
		// EnablePhysics also schedules StandUp by name. StandUp returns unless the body is
		// physics-driven, no animation is running and blood is above zero.
		if (animationRunning == true || bodyStatus != BodyState.PhysicsEnable || bloodCount <= 0f)
			return;
	}

	public void ShankShot(Projectile proj)
	{
		Quaternion toRotation = Quaternion.FromToRotation (Vector3.right, proj.Velocity * -1f);
		// The particle's x axis is turned to point back along the bullet. The effect plays before
		// the guard, so blood shows even while the body is physics-driven or animating.
		EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.Paticle_bodyBlood, proj.transform.position, toRotation, woundConfig.bloodColor );
		if (animationRunning == true || bodyStatus == BodyState.PhysicsEnable)
			return;
	}

	public void StartThrowWeapen()
	{
		// The arm is switched to the under-trunk one before any throw animation, and the Animator
		// on the child named player is looked up once and cached.
		ChangeFrontArm ();
		if(animator == null)
		{
			animator = transform.Find ("player").GetComponent<Animator> ();
		}
		// Only ShotAppleMode drives the throw_apple parameter; other modes just switch the arm.
		if (DataCenter.CurentGameMode != GameMode.ShotAppleMode)
			return;
		animator.SetBool ("throw_apple", true);
	}

	private void TrunkShotWoundDeal(Projectile proj)
	{
		trunkShotBulletNeed--;
		Vector3 localPosition = trunk.transform.InverseTransformPoint (proj.transform.position + proj.Velocity * 0.1f);
		float angle = Quaternion.FromToRotation (Vector3.up, localPosition).eulerAngles.z;
		if (trunkWoundLevel < 2 && angle >= 0f && angle < 90f)
		{
			woundConfig.trunkSpriteRender0.sprite = woundObjectUnion.bloodCharlet0;
		}
	}

	public void ShootYell()
	{
		int index = Random.Range (0, 4);
		if (female == false)
		{
			// Each voice owns four consecutive ToneId values, and index is 0 to 3 because the int
			// Random.Range excludes its max. Example: charactorId 65 gives voice 2 and tones 87
			// to 90.
			int voice = charactorId % 9;
			AudioManager.Instance.PlayTone (ToneId.male_yell_1 + voice * 4 + index);
		}
		else
		{
			// Female voices use only two sets, so charactorId 7 gives voice 1 and the four tones
			// starting at female_yell_1 plus 4.
			int voice = charactorId % 2;
			AudioManager.Instance.PlayTone (ToneId.female_yell_1 + voice * 4 + index);
		}
	}

	public void HatShot(Projectile proj)
	{
		// The Static check makes this run once per hat, because afterwards the body is Dynamic and
		// later hits return early.
		if (hat == null || hat.PhysicsBody.bodyType != RigidbodyType2D.Static)
			return;
		// Unparenting lets the hat fall free of the body's motion.
		hat.transform.SetParent (null);
		hat.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		hat.BodySprite.GetComponent<SpriteRenderer> ().sortingLayerName = "piece";
		hat.PhysicsBody.AddForce (proj.Velocity * 5f);
		// This force acts at the world origin rather than at the hat, so it also spins the hat by
		// an amount that depends on the hat's distance from that point.
		hat.PhysicsBody.AddForceAtPosition (proj.Velocity, new Vector3 (0, 0, 0));
	}

	public void ThighShot(Projectile proj)
	{
		if (animationRunning == true || bodyStatus == BodyState.PhysicsEnable)
			return;
	}

	public void StopThrowWeapen()
	{
		if (animator == null)
		{
			animator = transform.Find ("player").GetComponent<Animator> ();
		}
		if (DataCenter.CurentGameMode != GameMode.ShotAppleMode)
			return;
		animator.SetBool ("throw_apple", false);
	}

	public void BackShankShot(Projectile proj)
	{
		backShankShotBulletNeed--;
		if (backShankShotBulletNeed < 0)
		{
		}
	}

	public void SetFaceDirection(Vector3 shootPoint)
	{
		// Facing is frozen while an animation runs or the body is physics-driven. A point exactly
		// level with the character in x counts as right.
		if (animationRunning == true || bodyStatus == BodyState.PhysicsEnable)
			return;
		Vector3 position = transform.position;
		if (shootPoint.x < position.x)
		{
			faceDirection = Direction.Left;
			bodyRootTransform.localScale = FLIP_SCALER;
		}
		else
		{
			faceDirection = Direction.Right;
			bodyRootTransform.localScale = NO_FLIP_SCALER;
		}
	}

	private void Flip()
	{
		if (faceDirection != Direction.Left)
			return;
	}

	private void EnableFire(bool enable)
	{
		// This shared flag is read by Update and OnMouseDown to allow firing.
		dataCenter.allowFire = enable;
	}

	private void DisablePhysics()
	{
		// Constraints are cleared on the trunk only, and every listed part, the trunk included,
		// stops moving once it is Static.
		trunk.PhysicsBody.bodyType = RigidbodyType2D.Static;
		trunk.PhysicsBody.constraints = RigidbodyConstraints2D.None;

		head.PhysicsBody.bodyType = RigidbodyType2D.Static;

		backBigarm.PhysicsBody.bodyType = RigidbodyType2D.Static;
		backForearm.PhysicsBody.bodyType = RigidbodyType2D.Static;

		frontThigh.PhysicsBody.bodyType = RigidbodyType2D.Static;

		frontShank.PhysicsBody.bodyType = RigidbodyType2D.Static;
	
		frontShose.PhysicsBody.bodyType = RigidbodyType2D.Static;
		
		backThigh.PhysicsBody.bodyType = RigidbodyType2D.Static;
		
		backShank.PhysicsBody.bodyType = RigidbodyType2D.Static;

		backShose.PhysicsBody.bodyType = RigidbodyType2D.Static;
	}

	public void ChangeFrontArm()
	{
		// The current arm is hidden and the under-trunk arm takes over, with both root transform
		// fields repointed so that later rotations act on it. A second call leaves the same arm
		// active.
		frontArmController.gameObject.SetActive (false);
		frontArmController = frontBigarmUnderTrunk.GetComponent<ArmController> ();
		frontArmController.gameObject.SetActive (true);
		frontBigarmRootTransform = frontBigarmUnderTrunk;
		frontForearmRootTransform = frontForearmUnderTrunk;
	}

	private void HatOff(bool bulletFaceRight)
	{
		if (hat == null || hat.PhysicsBody.bodyType != RigidbodyType2D.Static)
			return;
		hat.transform.SetParent (null);
		hat.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		// Unlike HatShot, this moves the hat to layer and sorting ids from Utility and gives it no
		// push.
		hat.gameObject.layer = Utility.LayerId_SplaterStuff;
		hat.BodySprite.GetComponent<SpriteRenderer> ().sortingLayerID = Utility.SortingLayerId_Piece;
	}

	private void EnablePhysics()
	{
		AudioManager.Instance.PlayTone (ToneId.man5yellpain4);
		// Invoke calls StandUp by name after 14.7 seconds, so renaming StandUp silently stops the
		// recovery.
		Invoke ("StandUp", 14.7f);
		// Each DownPose sets a fixed trunk rotation and a matching head joint range, and an
		// unlisted pose keeps the current ones.
		switch (downStyle)
		{
		case DownPose.FaceLeftUp:
			{
				trunk.transform.rotation = Quaternion.Euler (new Vector3 (-90.4f, -137f, 79.9f));
				JointAngleLimits2D limits = new JointAngleLimits2D ();
				limits.min = 69.2f;
				limits.max = -95.5f;
				headJoint.limits = limits;
			}
			break;
		case DownPose.FaceRightUp:
			{
				trunk.transform.rotation = Quaternion.Euler (new Vector3 (-29.2f, -99f, -105.3f));
				JointAngleLimits2D limits = new JointAngleLimits2D ();
				limits.min = -110.6f;
				limits.max = 112.2f;
				headJoint.limits = limits;
			}
			break;
		case DownPose.FaceLeftDown:
			{
				trunk.transform.rotation = Quaternion.Euler (new Vector3 (-26.5f, 109.5f, 111.2f));
				JointAngleLimits2D limits = new JointAngleLimits2D ();
				limits.min = -2.7f;
				limits.max = 38.1f;
				headJoint.limits = limits;
			}
			break;
		case DownPose.FaceRightDown:
			{
				trunk.transform.rotation = Quaternion.Euler (new Vector3 (-131.4f, -4.8f, 81.5f));
				JointAngleLimits2D limits = new JointAngleLimits2D ();
				limits.min = 106.9f;
				limits.max = -24.3f;
				headJoint.limits = limits;
			}
			break;
		}
	}

	public void ChangeGun(PlayerRole type, int gunId)
	{
		// This forwards to whichever arm is current, so after ChangeFrontArm the under-trunk arm
		// receives it.
		frontArmController.ChangeGun(type, gunId);
	}
}
