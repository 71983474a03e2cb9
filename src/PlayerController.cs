/*
 * Runs one fighter in a 2D duel. Create builds it from a prefab and Init configures it. Start then
 * wires up the body parts, picks a starting pose for the game mode and hooks the animation-event
 * callbacks. Each frame, Update aims the front arm, from the mouse for the player or from
 * GetShootPosition for the AI opponent, and bends the back limbs to follow the aim. The hit
 * handlers raise per-part wound counters and levels, spawn blood effects and start a hit clip.
 * When a clip ends, AnimationCallback either records a posture or hands the body to 2D physics,
 * and StandUp later restores it. The shared fields animationRunning and bodyStatus gate most
 * aiming and hit-reaction code.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Apart from hat, which HatOff sets to null, none of the BodyComponent or HingeJoint2D fields
/// below is assigned in this class, yet EnablePhysics, Flip, Dead and the wound code use them
/// directly, so they must be set before a hit or fall is handled.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Both hat handlers check for null and for a Static body, so the hat reacts to the first hit
	/// only. HatOff also sets this field to null afterwards.
	/// </summary>
	[HideInInspector]
	public BodyComponent hat;
	[HideInInspector]
	public BodyComponent head;
	[HideInInspector]
	public BodyComponent trunk;
	[HideInInspector]
	public BodyComponent frontThigh;
	[HideInInspector]
	public BodyComponent frontShank;
	[HideInInspector]
	public BodyComponent frontShose;
	[HideInInspector]
	public BodyComponent backThigh;
	[HideInInspector]
	public BodyComponent backShank;
	[HideInInspector]
	public BodyComponent backShose;
	[HideInInspector]
	public BodyComponent frontBigarm;
	[HideInInspector]
	public BodyComponent frontForearm;
	[HideInInspector]
	public BodyComponent backBigarm;
	[HideInInspector]
	public BodyComponent backForearm;
	[HideInInspector]
	public HingeJoint2D headJoint;
	[HideInInspector]
	public HingeJoint2D frontBigarmJoint;
	[HideInInspector]
	public HingeJoint2D frontForearmJoint;
	[HideInInspector]
	public HingeJoint2D backBigarmJoint;
	[HideInInspector]
	public HingeJoint2D backForearmJoint;
	[HideInInspector]
	public HingeJoint2D frontShankJoint;
	[HideInInspector]
	public HingeJoint2D backShankJoint;
	[HideInInspector]
	public HingeJoint2D frontThighJoint;
	[HideInInspector]
	public HingeJoint2D backThighJoint;
	[HideInInspector]
	public HingeJoint2D frontShoseJoint;
	[HideInInspector]
	public HingeJoint2D backShoseJoint;
	/// <summary>
	/// Index into playerInfoArray, read by Init to set female. ShootYell also uses it modulo 9 or 2
	/// to pick a voice.
	/// </summary>
	public int charactorId;
	private Camera mainCamera;
	public SkeletonRig skeleton;
	/// <summary>
	/// Each frame, Update moves the front arm to this point. On the opponent, it also supplies the
	/// x and the top of the y band for body shots in GetShootPosition.
	/// </summary>
	public Transform armPositionTransform;
	/// <summary>
	/// Replacement front arm used by ChangeFrontArm. After the swap, it also takes over
	/// frontBigarmRootTransform, so aiming and posing act on it.
	/// </summary>
	public Transform frontBigarmUnderTrunk;
	public Transform frontForearmUnderTrunk;
	public ArmController frontArmController;
	/// <summary>
	/// Its localScale holds the left/right mirror: FLIP_SCALER when facing left and NO_FLIP_SCALER
	/// when facing right. Flip moves that mirror down onto each part.
	/// </summary>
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
	/// Starts at Utility.FullBlood. Throughout the class, a value at or below zero is treated as
	/// dead: the fighter stops aiming, does not stand up and gets forced wound steps.
	/// </summary>
	private float bloodCount = Utility.FullBlood;
	/// <summary>
	/// True while an Animator clip drives the body. While set, it blocks SetFaceDirection,
	/// BodyMoveDuringGunMove, StandUp and new hit reactions. AnimationCallback clears it when a
	/// clip ends.
	/// </summary>
	private bool animationRunning;
	/// <summary>
	/// HeadWoundDeal indexes this array at 0 to 3, so it needs at least four sprites.
	/// </summary>
	public Sprite[] headWoundBaseSprite;
	private Direction faceDirection;
	/// <summary>
	/// Posture state. NoShot is the only state in which the back limbs follow the aim, and
	/// PhysicsEnable means the body is ragdolled and waiting for StandUp.
	/// </summary>
	private BodyState bodyStatus;
	/// <summary>
	/// Chosen by AnimationCallback, then read by EnablePhysics for the fallen trunk angle and by
	/// StandUp for which clip to play and whether to re-mirror.
	/// </summary>
	private DownPose downStyle;
	public WoundConfigObject woundConfig;
	public ExtraSplaterObject[] headExtraSplaterArray;
	public ExtraSplaterObject[] trunkExtraSplaterArray;
	private static Vector3 FLIP_SCALER = new Vector3(-1f, 1f, 1f);
	private static Vector3 FLIP_SCALER_ARM = new Vector3(1f, -1f, 1f);
	private static Vector3 NO_FLIP_SCALER = Vector3.one;
	/// <summary>
	/// Flip sets this on each part once the root mirror is removed. Its negative x keeps each
	/// sprite drawn mirrored.
	/// </summary>
	private static Vector3 SPRITE_FLIP_SCALER = new Vector3(-100f, 100f, 100f);
	private Animator animator;
	private float stamina;
	private GameData gameData;
	private AiSettings aiConfig;
	/// <summary>
	/// Percentage from aiConfig.accuracy, compared against a roll of 0 to 99 in GetShootPosition.
	/// </summary>
	private int headShootChance;
	/// <summary>
	/// Height of the band above the head aim point that a head shot may land in. For example,
	/// accuracy 70 gives (1 - 0.7) * 3 = 0.9 units.
	/// </summary>
	private float headShootShift;
	private static float MAX_HEAD_BLANK = 3f;
	/// <summary>
	/// How far below the midpoint of the opponent's feet a body shot may land. It uses the same
	/// formula as headShootShift, so accuracy 100 gives 0.
	/// </summary>
	private float bodyShootShift;
	private static float MAX_BODY_BLANK = 3f;
	/// <summary>
	/// Distance along z from camera to fighter. ScreenToWorld puts it into the screen point so the
	/// converted point lies in the fighter's plane.
	/// </summary>
	private float cameraDistance;
	private BodyComponent[] bodyComponentArray;
	private PlayerRole playerType;
	/// <summary>
	/// Recorded at the end of Start. StandUp tweens the fighter back here, undoing the slides that
	/// the hit reactions add.
	/// </summary>
	private Vector3 startPosition;
	/// <summary>
	/// Wound stage of the head, from 0 to 5. Each stage adds more damage art, and 5 means the head
	/// has burst.
	/// </summary>
	private int headWoundLevel;
	/// <summary>
	/// Hits left before the head advances a stage. It starts at 0, so the first hit takes it to -1
	/// and advances at once. After that it resets to woundConfig.HeadShootBullet: with 2, three
	/// more hits are needed (2, 1, 0, -1).
	/// </summary>
	private int headShotBulletNeed;
	/// <summary>
	/// Trunk wound stage from 0 to 4, where 4 means the trunk has burst. trunkShotBulletNeed counts
	/// down the same way as the head counter.
	/// </summary>
	private int trunkWoundLevel;
	private int trunkShotBulletNeed;
	/// <summary>
	/// Limb stages run from 0 to 3. Each limb counter also starts at 0, so the first hit on a limb
	/// shows limb0 right away.
	/// </summary>
	private int frontThighWoundLevel;
	private int frontThighShotBulletNeed;
	private int backThighWoundLevel;
	private int backThighShotBulletNeed;
	private int frontShankWoundLevel;
	private int frontShankShotBulletNeed;
	private int backShankWoundLevel;
	private int backShankShotBulletNeed;
	/// <summary>
	/// Target for GetShootPosition. In the duel modes, Update calls GetShootPosition for both
	/// roles, so this must be set before the first frame.
	/// </summary>
	private PlayerController opponent;
	private int gunId;
	private bool female;
	private DataCenter dataCenter;
	private WoundObjectUnion woundObjectUnion;
	/// <summary>
	/// Invoked on every BloodCount assignment, before the death check.
	/// </summary>
	public Action shootDelegate;
	/// <summary>
	/// Called by ThrowAnimationCallback without a null check, so both throw delegates must be set
	/// before the throw clip raises its events.
	/// </summary>
	public Action throwWeapenStartDelegate;
	public Action throwWeapenOutDelegate;
	/// <summary>
	/// Makes Dead run only once.
	/// </summary>
	private bool isDead;
	[HideInInspector]
	public bool allowShoot;
	/// <summary>
	/// Rest orientations used by BodyMoveDuringGunMove to measure how far the front arm is aimed
	/// away from its start pose. SetBodyStartStatus sets both.
	/// </summary>
	private Quaternion rotationBaseLeft;
	private Quaternion rotationBaseRight;
	public bool AnimationRunning
	{
		get
		{
			return animationRunning;
		}
		set
		{
			animationRunning = value;
		}
	}
	public Direction FaceDirection
	{
		get
		{
			return faceDirection;
		}
	}
	public float BloodCount
	{
		get
		{
			return bloodCount;
		}
		set
		{
			// The delegate is called first and the death check second, even when the value has not
			// changed.
			bloodCount = value;
			if (shootDelegate != null)
			{
				shootDelegate();
			}
			if (allowShoot && bloodCount <= 0f)
			{
				Dead();
			}
		}
	}
	/// <summary>
	/// Update calls this on the frame the left button goes down. It passes dataCenter.allowFire to
	/// DrawGun, whereas OnMouseMove always passes false.
	/// </summary>
	private void OnMouseDown()
	{
		Vector3 touchPoint = ScreenToWorld(Input.mousePosition);
		SetFaceDirection(touchPoint);
		frontArmController.DrawGun(touchPoint, dataCenter.allowFire);
	}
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
	public PlayerRole PlayerType
	{
		get
		{
			return playerType;
		}
	}
	public PlayerController Opponent
	{
		get
		{
			return opponent;
		}
		set
		{
			opponent = value;
		}
	}
	/// <summary>
	/// Picks the AI's aim point on the opponent. It aims at a vertical band near the head with
	/// probability headShootChance percent, and otherwise at a band spanning the body.
	/// </summary>
	public Vector3 GetShootPosition()
	{
		// Random.Range with ints excludes the upper bound, so roll is 0..99. An accuracy of 100
		// always aims at the head and 0 never does.
		int roll = UnityEngine.Random.Range(0, 100);
		if (roll < headShootChance)
		{
			Vector3 headPosition = opponent.head.transform.position;
			// The head band starts 0.5 units below the head's centre and extends up by
			// headShootShift. At accuracy 100 the shift is 0, so the aim is exactly that point.
			headPosition -= new Vector3(0f, 0.5f, 0f);
			return new Vector3(headPosition.x, UnityEngine.Random.Range(headPosition.y, headPosition.y + headShootShift), 0f);
		}
		Vector3 armPosition = opponent.armPositionTransform.position;
		Vector3 frontShosePosition = opponent.frontShose.transform.position;
		Vector3 backShosePosition = opponent.backShose.transform.position;
		// The x is always the opponent's arm x. The y runs from the midpoint of the two foot parts
		// minus bodyShootShift up to 0.3 above the arm point.
		return new Vector3(armPosition.x, UnityEngine.Random.Range((frontShosePosition.y + backShosePosition.y) / 2f - bodyShootShift, armPosition.y + 0.3f), 0f);
	}
	/// <summary>
	/// Loads the character prefab on first use, caching it in playerInfoArray, then instantiates it
	/// and runs Init right away. Init therefore runs before this object's Start. The object has no
	/// parent, so its localPosition is its world position.
	/// </summary>
	public static PlayerController Create(int charactorId, Vector3 position, bool opponent, Direction direction, int gunId, AiSettings aiConfig = null)
	{
		GameObject prefab = DataCenter.Instance.CurrentGameData.playerInfoArray[charactorId].playerPrefab;
		if (prefab == null)
		{
			// Fallback path built from the character index, used only when no prefab has been
			// cached yet.
			prefab = (Resources.Load("Prefab/Player/player" + charactorId) as GameObject);
			DataCenter.Instance.CurrentGameData.playerInfoArray[charactorId].playerPrefab = prefab;
		}
		GameObject playerObject = UnityEngine.Object.Instantiate(prefab);
		PlayerController player = playerObject.GetComponent<PlayerController>();
		player.transform.localPosition = position;
		player.Init(opponent, direction, aiConfig, charactorId, gunId);
		return player;
	}
	/// <summary>
	/// Stores role and facing, and for opponents copies the AI settings. Start reads
	/// aiConfig.drawGunTime for an opponent in Fast, Career and Challenge modes, so opponents in
	/// those modes need a non-null AiSettings.
	/// </summary>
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
				// accuracy is an int but is divided by 100f, so this is float division. For
				// example, accuracy 40 gives (1 - 0.4) * 3 = 1.8 units of spread.
				headShootShift = (1f - aiConfig.accuracy / 100f) * MAX_HEAD_BLANK;
				bodyShootShift = (1f - aiConfig.accuracy / 100f) * MAX_BODY_BLANK;
				// Set only from AI settings. Player fighters keep stamina at 0 unless the Stamina
				// setter is used.
				stamina = ai.stamina;
			}
		}
		else
		{
			faceDirection = direction;
			playerType = PlayerRole.Player;
		}
		if (opponent)
		{
			// SetLayerId changes only objects still on the Default layer, so children that already
			// have their own layer keep it.
			SetLayerId(base.transform, LayerMask.NameToLayer("body_enemy"));
		}
		else
		{
			SetLayerId(base.transform, LayerMask.NameToLayer("body_player"));
		}
		dataCenter = DataCenter.Instance;
		gameData = dataCenter.CurrentGameData;
		// woundConfig.woundType picks which set of wound sprites and organ splatters this fighter
		// uses.
		woundObjectUnion = gameData.woundObjectUnionArray[(int)woundConfig.woundType];
		woundConfig.skullBaseSpriteRender.sprite = woundObjectUnion.skullBase;
		woundConfig.eyeballSpriteRender.sprite = woundObjectUnion.eyeball;
		gunId = gid;
		// A global blood colour other than red replaces this fighter's blood colour. With red, the
		// value already in woundConfig is kept.
		if (Utility.Instance.bloodColour != Color.red)
		{
			woundConfig.bloodColor = Utility.Instance.bloodColour;
		}
		female = dataCenter.CurrentGameData.playerInfoArray[charactorId].female;
	}
	private void Start()
	{
		mainCamera = Camera.main;
		// Uses localPosition z for both objects, which equals their world z only while each sits
		// at the root or under unmoved parents.
		cameraDistance = Mathf.Abs(mainCamera.transform.localPosition.z - base.transform.localPosition.z);
		if (DataCenter.CurentGameMode != GameMode.HomeSceneMode)
		{
			// Two passes: every part runs AddSpriteAndPhysics before any part runs AddJoint.
			// Merging the loops would let a part's AddJoint run before later parts had finished
			// their first step.
			bodyComponentArray = base.GetComponentsInChildren<BodyComponent>();
			for (int i = 0; i < bodyComponentArray.Length; i++)
			{
				bodyComponentArray[i].SetPlayerController(this);
				bodyComponentArray[i].AddSpriteAndPhysics();
			}
			for (int j = 0; j < bodyComponentArray.Length; j++)
			{
				bodyComponentArray[j].AddJoint();
			}
		}
		// The Animator lives on a child named "player", which the home scene branch below also
		// moves.
		animator = base.transform.Find("player").GetComponent<Animator>();
		switch (DataCenter.CurentGameMode)
		{
		// Duel modes: the fighter starts in the fixed pose with the animator off and the gun
		// drawn. Only the opponent gets a draw delay from its AI settings.
		case GameMode.FastMode:
		case GameMode.CareerMode:
		case GameMode.ChallengeMode:
			SetBodyStartStatus();
			animator.enabled = false;
			if (playerType == PlayerRole.Opponent)
			{
				frontArmController.InitWithGun(gunId, playerType, faceDirection, aiConfig.drawGunTime);
			}
			else
			{
				frontArmController.InitWithGun(gunId, playerType, faceDirection, 0f);
			}
			break;
		// A SwingBottle opponent plays the bottle_shot clip with animationRunning set, which
		// blocks aiming and hit reactions for as long as it stays set.
		case GameMode.SwingBottleMode:
			if (playerType == PlayerRole.Opponent)
			{
				ChangeFrontArm();
				animator.Play("bottle_shot");
				animationRunning = true;
			}
			else
			{
				SetBodyStartStatus();
				frontArmController.InitWithGun(gunId, playerType, faceDirection, 0f);
				animator.enabled = false;
			}
			break;
		// In these modes, the opponent plays the start clip on the under-trunk arm instead of
		// holding a gun. AnimationCallback and StandUp both return early for such an opponent.
		case GameMode.ShotAppleMode:
		case GameMode.ShotBirdMode:
		case GameMode.ShotKnifeMode:
		case GameMode.ShotThrowBottleMode:
			if (playerType == PlayerRole.Opponent)
			{
				SetBodyStartStatus();
				ChangeFrontArm();
				animator.Play("start");
			}
			else
			{
				SetBodyStartStatus();
				frontArmController.InitWithGun(gunId, playerType, faceDirection, 0f);
				animator.enabled = false;
			}
			break;
		// The home scene runs the animator with the under-trunk arm. Update's home branch then
		// fires only while dataCenter.allowFire is true.
		case GameMode.HomeSceneMode:
			ChangeFrontArm();
			base.transform.Find("player").gameObject.transform.localPosition = new Vector3(0f, 202f, 0f);
			animationRunning = true;
			break;
		default:
			animator.enabled = false;
			break;
		}
		// Left-facing fighters are mirrored through the body root, and Flip and StandUp rely on
		// this.
		if (faceDirection == Direction.Left)
		{
			bodyRootTransform.localScale = FLIP_SCALER;
		}
		// bodyRootTransform must carry a PlayerAnimatorRoot, which forwards the clips' animation
		// events to these three handlers.
		PlayerAnimatorRoot animatorRoot = bodyRootTransform.GetComponent<PlayerAnimatorRoot>();
		animatorRoot.animationCallback = AnimationCallback;
		animatorRoot.throwWeapenCallback = ThrowAnimationCallback;
		animatorRoot.shootInHomeSceneCallabck = ShootInHomeSceneCallback;
		startPosition = base.transform.position;
		// Set last, so deaths can only be triggered once the fighter is fully set up.
		allowShoot = true;
	}
	/// <summary>
	/// Knocks the hat loose with a force five times the projectile's velocity. Unlike HatOff, it
	/// keeps the hat reference and layer. The hat's Dynamic body type is what stops it reacting
	/// again.
	/// </summary>
	public void HatShot(Projectile proj)
	{
		if (hat != null && hat.PhysicsBody.bodyType == RigidbodyType2D.Static)
		{
			hat.transform.SetParent(null);
			hat.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
			hat.BodySprite.GetComponent<SpriteRenderer>().sortingLayerName = "piece";
			hat.PhysicsBody.AddForce(proj.Velocity * 5f);
			// The force is applied at the world origin, so the resulting spin depends on how far
			// the hat is from that origin.
			hat.PhysicsBody.AddForceAtPosition(proj.Velocity, Vector3.zero);
		}
	}
	/// <summary>
	/// Update calls this on each frame the left button is held after the press frame. Aiming
	/// follows the cursor without firing.
	/// </summary>
	private void OnMouseMove()
	{
		Vector3 touchPoint = ScreenToWorld(Input.mousePosition);
		SetFaceDirection(touchPoint);
		frontArmController.DrawGun(touchPoint, false);
	}
	private Vector3 ScreenToWorld(Vector3 screenPoint)
	{
		// A screen point has no depth of its own. Without this z, ScreenToWorldPoint would return
		// a point at the camera's position instead of on the fighter's plane.
		screenPoint.z = cameraDistance;
		return mainCamera.ScreenToWorldPoint(screenPoint);
	}
	/// <summary>
	/// Walks the whole hierarchy depth-first. It descends into children even when the parent itself
	/// was not on Default.
	/// </summary>
	public void SetLayerId(Transform tf, int layerId)
	{
		if (tf.gameObject.layer == Utility.LayerId_Default)
		{
			tf.gameObject.layer = layerId;
		}
		foreach (Transform child in tf)
		{
			SetLayerId(child, layerId);
		}
	}
	public void SetFaceDirection(Vector3 shootPoint)
	{
		// Facing is locked while a clip runs or the body is ragdolled. A shot point with exactly
		// the fighter's x counts as right.
		if (!animationRunning && bodyStatus != BodyState.PhysicsEnable)
		{
			if (shootPoint.x < base.transform.position.x)
			{
				faceDirection = Direction.Left;
				bodyRootTransform.localScale = FLIP_SCALER;
			}
			else
			{
				faceDirection = Direction.Right;
				bodyRootTransform.localScale = NO_FLIP_SCALER;
			}
			frontArmController.SetDirection(faceDirection);
		}
	}
	/// <summary>
	/// Turns the fallen fighter into a ragdoll in the pose chosen by AnimationCallback. While blood
	/// remains, it schedules StandUp in 3 seconds, and StandUp checks again whether standing is
	/// allowed.
	/// </summary>
	private void EnablePhysics()
	{
		AudioManager.Instance.PlayTone(ToneId.bodydown);
		if (bloodCount > 0f)
		{
			base.Invoke("StandUp", 3f);
		}
		switch (downStyle)
		{
		case DownPose.FaceLeftUp:
			trunk.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 290f));
			// Setting min equal to max locks the head at that angle relative to the trunk while
			// the body is down. Dead later widens this lock to a range.
			headJoint.limits = new JointAngleLimits2D
			{
				min = 40f,
				max = 40f
			};
			break;
		case DownPose.FaceRightUp:
			trunk.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 70f));
			headJoint.limits = new JointAngleLimits2D
			{
				min = -40f,
				max = -40f
			};
			break;
		case DownPose.FaceLeftDown:
			trunk.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
			headJoint.limits = new JointAngleLimits2D
			{
				min = -40f,
				max = -40f
			};
			break;
		case DownPose.FaceRightDown:
			trunk.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 315f));
			headJoint.limits = new JointAngleLimits2D
			{
				min = 40f,
				max = 40f
			};
			break;
		}
		// While alive, the trunk cannot slide sideways or rotate, so only the limbs flop. Dead
		// clears these constraints.
		trunk.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		if (bloodCount > 0f)
		{
			trunk.PhysicsBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
		}
		head.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		// Only these parts become dynamic. The front arm parts are not included, here or in
		// DisablePhysics.
		backBigarm.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		backForearm.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		frontThigh.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		frontShank.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		frontShose.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		backThigh.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		backShank.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
		backShose.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
	}
	/// <summary>
	/// Used only for left-facing fighters before they ragdoll. It removes the root mirror and
	/// rebuilds the same pose unmirrored, so physics runs on an unflipped hierarchy.
	/// </summary>
	private void Flip()
	{
		if (faceDirection != Direction.Left)
		{
			return;
		}
		bodyRootTransform.localScale = NO_FLIP_SCALER;
		// Each root angle is reflected about its base angle as 2 * base - current. For example,
		// with a base of 90 and a current angle of 120, the result is 60.
		bodyRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.BodyBaseAngle - bodyRootTransform.localRotation.eulerAngles.z));
		headRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.HeadBaseAngle - headRootTransform.localRotation.eulerAngles.z));
		backBigarmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.BigarmBaseAngle - backBigarmRootTransform.localRotation.eulerAngles.z));
		backForearmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ForearmBaseAngle - backForearmRootTransform.localRotation.eulerAngles.z));
		frontThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ThighBaseAngle - frontThighRootTransform.localRotation.eulerAngles.z));
		frontShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ShankBaseAngle - frontShankRootTransform.localRotation.eulerAngles.z));
		frontShoseRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ShoseBaseAngle - frontShoseRootTransform.localRotation.eulerAngles.z));
		backThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ThighBaseAngle - backThighRootTransform.localRotation.eulerAngles.z));
		backShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ShankBaseAngle - backShankRootTransform.localRotation.eulerAngles.z));
		backShoseRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 2f * Utility.ShoseBaseAngle - backShoseRootTransform.localRotation.eulerAngles.z));
		trunk.transform.localScale = SPRITE_FLIP_SCALER;
		head.transform.localScale = SPRITE_FLIP_SCALER;
		backBigarm.transform.localScale = SPRITE_FLIP_SCALER;
		backForearm.transform.localScale = SPRITE_FLIP_SCALER;
		frontThigh.transform.localScale = SPRITE_FLIP_SCALER;
		frontShank.transform.localScale = SPRITE_FLIP_SCALER;
		frontShose.transform.localScale = SPRITE_FLIP_SCALER;
		backThigh.transform.localScale = SPRITE_FLIP_SCALER;
		backShank.transform.localScale = SPRITE_FLIP_SCALER;
		backShose.transform.localScale = SPRITE_FLIP_SCALER;
		Vector3 frontShosePosition = frontShose.transform.localPosition;
		Vector3 backShosePosition = backShose.transform.localPosition;
		// Foot offsets are negated in both x and y to sit correctly under the reflected shank
		// angles.
		frontShose.transform.localPosition = new Vector3(-frontShosePosition.x, -frontShosePosition.y, frontShosePosition.z);
		backShose.transform.localPosition = new Vector3(-backShosePosition.x, -backShosePosition.y, backShosePosition.z);
		// Mirrors a joint range from [min, max] to [-max, -min]; for example, [10, 120] becomes
		// [-120, -10]. Both forearm joints take the front one's mirrored range, and the shank
		// joints do the same below.
		JointAngleLimits2D forearmLimits = frontForearmJoint.limits;
		float min = forearmLimits.min;
		forearmLimits.min = -forearmLimits.max;
		forearmLimits.max = -min;
		frontForearmJoint.limits = forearmLimits;
		backForearmJoint.limits = forearmLimits;
		JointAngleLimits2D shankLimits = frontShankJoint.limits;
		min = shankLimits.min;
		shankLimits.min = -shankLimits.max;
		shankLimits.max = -min;
		frontShankJoint.limits = shankLimits;
		backShankJoint.limits = shankLimits;
	}
	/// <summary>
	/// Forwards throw-clip events to the delegates, which must both be non-null when those events
	/// fire.
	/// </summary>
	private void ThrowAnimationCallback(AnimationEventType eventType)
	{
		switch (eventType)
		{
		case AnimationEventType.ThrowWeapenStart:
			throwWeapenStartDelegate();
			break;
		case AnimationEventType.ThrowWeapenOut:
			throwWeapenOutDelegate();
			break;
		}
	}
	/// <summary>
	/// Sets the fixed standing pose of the limb roots. BodyMoveDuringGunMove adjusts the back limbs
	/// and legs away from these same angles.
	/// </summary>
	private void SetBodyStartStatus()
	{
		if (faceDirection == Direction.Left)
		{
			frontBigarmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 321f));
		}
		else
		{
			frontBigarmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 219f));
		}
		// The right-facing base equals the right-facing start angle, and the left-facing base lies
		// 180° from the left-facing start angle, so the aim offset is 0 at rest either way.
		rotationBaseLeft = Quaternion.Euler(new Vector3(0f, 0f, 141f));
		rotationBaseRight = Quaternion.Euler(new Vector3(0f, 0f, 219f));
		frontForearmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		backBigarmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 176f));
		backForearmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 75f));
		frontThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 212.5f));
		frontShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 327.84f));
		frontShoseRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 74.23f));
		backThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 163.93f));
		backShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 327.46f));
		backShoseRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 98.99f));
	}
	/// <summary>
	/// Bends the back arm and legs as the front arm aims, only while standing unhit and with no
	/// clip running. aimOffset is the angle of the front arm from its rest pose.
	/// </summary>
	private void BodyMoveDuringGunMove()
	{
		if (animationRunning || bodyStatus != BodyState.NoShot)
		{
			return;
		}
		float aimOffset = 0f;
		if (faceDirection == Direction.Left)
		{
			// Quaternion.Angle is unsigned and at most 180. Facing left at rest (321 against base
			// 141), it returns 180, so the offset is 0.
			aimOffset = Quaternion.Angle(rotationBaseLeft, frontBigarmRootTransform.localRotation);
			aimOffset = 180f - aimOffset;
		}
		else
		{
			aimOffset = Quaternion.Angle(rotationBaseRight, frontBigarmRootTransform.localRotation);
		}
		// For example, facing right and aimed 30 degrees from rest: back arm 176 - 18.4 = 157.6,
		// back thigh 166.43, back shank 323.80, back foot part 97.32, front thigh 214.17 and front
		// shank 324.84. Aiming 30 degrees the other way gives the same pose.
		float backBigarmAngle = 176f - aimOffset / 1.63f;
		backBigarmRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, backBigarmAngle));
		float backThighAngle = 163.93f + aimOffset / 12f;
		backThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, backThighAngle));
		float backShankAngle = 327.46f - aimOffset / 8.2f;
		backShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, backShankAngle));
		float backShoseAngle = 98.99f - aimOffset / 18f;
		backShoseRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, backShoseAngle));
		float frontThighAngle = 212.5f + aimOffset / 18f;
		frontThighRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, frontThighAngle));
		float frontShankAngle = 327.84f - aimOffset / 10f;
		frontShankRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, frontShankAngle));
	}
	/// <summary>
	/// Sends the hat flying with a fixed force. A rightward bullet sends it up and to the left, and
	/// a leftward bullet up and to the right. Clearing the field afterwards keeps later hits from
	/// touching the hat.
	/// </summary>
	private void HatOff(bool bulletFaceRight)
	{
		if (hat != null && hat.PhysicsBody.bodyType == RigidbodyType2D.Static)
		{
			hat.transform.SetParent(null);
			hat.PhysicsBody.bodyType = RigidbodyType2D.Dynamic;
			hat.gameObject.layer = Utility.LayerId_SplaterStuff;
			hat.BodySprite.GetComponent<SpriteRenderer>().sortingLayerID = Utility.SortingLayerId_Piece;
			Vector3 forceDirection;
			if (bulletFaceRight)
			{
				forceDirection = new Vector3(-1f, 1f, 0f).normalized;
			}
			else
			{
				forceDirection = new Vector3(1f, 1f, 0f).normalized;
			}
			hat.PhysicsBody.AddForce(forceDirection * 3f);
			hat.PhysicsBody.AddForceAtPosition(forceDirection, Vector3.zero);
			hat = null;
		}
	}
	/// <summary>
	/// Runs when a clip raises an end event. It hands control back from the animator, then either
	/// records the posture or sends the fighter down into ragdoll. For an opponent in the prop
	/// modes it returns at once, leaving the animator running.
	/// </summary>
	public void AnimationCallback(AnimationEventType animationType)
	{
		if (playerType == PlayerRole.Opponent && (DataCenter.CurentGameMode == GameMode.ShotAppleMode || DataCenter.CurentGameMode == GameMode.SwingBottleMode || DataCenter.CurentGameMode == GameMode.ShotThrowBottleMode || DataCenter.CurentGameMode == GameMode.ShotKnifeMode))
		{
			return;
		}
		animator.enabled = false;
		animationRunning = false;
		// Default pose for events that do not set one. StandUp reads this value even after a
		// posture-only event.
		downStyle = DownPose.FaceLeftDown;
		switch (animationType)
		{
		// For these events the fighter ends face up. For the next group the fighter ends face
		// down, and the trunk root is turned 180° when left-facing, because Flip has removed the
		// mirroring.
		case AnimationEventType.HeadShot:
		case AnimationEventType.TrunkShotDown:
		case AnimationEventType.ShankShotBack:
		case AnimationEventType.KneelShot:
			bodyStatus = BodyState.PhysicsEnable;
			if (faceDirection == Direction.Left)
			{
				Flip();
				// Left-facing fighters are flipped first, so the unmirrored body root matches the
				// face-up pose.
				trunkRootTransform.localRotation = Quaternion.identity;
				downStyle = DownPose.FaceLeftUp;
			}
			else
			{
				downStyle = DownPose.FaceRightUp;
			}
			EnablePhysics();
			break;
		case AnimationEventType.HeadShotBack:
		case AnimationEventType.TrunkShotDownBack:
		case AnimationEventType.ShankShot:
		case AnimationEventType.KneelShotBack:
			bodyStatus = BodyState.PhysicsEnable;
			if (faceDirection == Direction.Left)
			{
				Flip();
				trunkRootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				downStyle = DownPose.FaceLeftDown;
			}
			else
			{
				downStyle = DownPose.FaceRightDown;
			}
			EnablePhysics();
			break;
		case AnimationEventType.TrunkUpShot:
			bodyStatus = BodyState.TrunkUpShot;
			break;
		case AnimationEventType.TrunkDownShot:
			bodyStatus = BodyState.TrunkDownShot;
			break;
		case AnimationEventType.ThighShot:
			bodyStatus = BodyState.ThighShot;
			break;
		// Back on its feet after StandUp's clip. Resetting the trunk root offset lets
		// BodyMoveDuringGunMove take over again.
		case AnimationEventType.StandUp:
			bodyStatus = BodyState.NoShot;
			trunkRootTransform.localPosition = Vector3.zero;
			break;
		}
	}
	private void Update()
	{
		// Home scene: no aiming or damage, just the home shooting loop while
		// ShootInHomeSceneCallback has opened the firing window.
		if (SceneLoader.Instance.CurrentSceneType == SceneName.home_scene)
		{
			if (dataCenter.allowFire)
			{
				frontArmController.ShootInHomeScene();
			}
			return;
		}
		// Runs before the death check, so the arm keeps following its anchor on a dead fighter.
		frontArmController.UpdatePosition(armPositionTransform.position);
		if (bloodCount <= 0f || dataCenter.playerTouchDisable)
		{
			return;
		}
		BodyMoveDuringGunMove();
		// While a clip runs in duel modes, the arm is pointed 13 units above an AI-style aim
		// point. SetFaceDirection is blocked during clips, so only the DrawGun call with false
		// takes effect.
		if (animationRunning)
		{
			switch (DataCenter.CurentGameMode)
			{
			case GameMode.CareerMode:
			case GameMode.ChallengeMode:
			case GameMode.FastMode:
			{
				Vector3 aimPoint = GetShootPosition();
				aimPoint += new Vector3(0f, 13f, 0f);
				SetFaceDirection(aimPoint);
				frontArmController.DrawGun(aimPoint, false);
				break;
			}
			}
		}
		// A press frame and a held frame are exclusive, so each frame makes exactly one call.
		if (playerType == PlayerRole.Player)
		{
			if (Input.GetMouseButtonDown(0))
			{
				OnMouseDown();
			}
			else if (Input.GetMouseButton(0))
			{
				OnMouseMove();
			}
		}
		else if (dataCenter.allowFire)
		{
			switch (DataCenter.CurentGameMode)
			{
			case GameMode.CareerMode:
			case GameMode.ChallengeMode:
			case GameMode.FastMode:
			{
				Vector3 aimPoint = GetShootPosition();
				SetFaceDirection(aimPoint);
				frontArmController.DrawGun(aimPoint, true);
				break;
			}
			}
		}
	}
	/// <summary>
	/// Reverses EnablePhysics for the same parts and clears the trunk constraints before the
	/// stand-up clip takes over.
	/// </summary>
	private void DisablePhysics()
	{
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
	/// <summary>
	/// Counts down the head's hit counter, marks where the hit landed and advances the head's
	/// damage stage when the counter runs out. The hit point is the projectile's position pushed
	/// ahead by 0.1 s of its velocity, then moved into head space.
	/// </summary>
	private void HeadShotWoundDeal(Projectile proj)
	{
		headShotBulletNeed--;
		Vector3 localHitPoint = head.transform.InverseTransformPoint(proj.transform.position + proj.Velocity * 0.1f);
		// Gives the counter-clockwise angle from the head's local up, from 0 to 360. For example,
		// a local point (-1, 0) gives 90 and falls in the second bucket, while (1, 0) gives 270
		// and falls in the last.
		float hitAngle = Quaternion.FromToRotation(Vector3.up, localHitPoint).eulerAngles.z;
		if (headWoundLevel < 3)
		{
			if (hitAngle >= 0f && hitAngle < 90f)
			{
				woundConfig.headSpriteRender0.sprite = woundObjectUnion.bloodCharlet0;
			}
			else if (hitAngle >= 90f && hitAngle < 180f)
			{
				woundConfig.headSpriteRender1.sprite = woundObjectUnion.bloodCharlet1;
			}
			else if (hitAngle >= 180f && hitAngle < 250f)
			{
				woundConfig.headSpriteRender2.sprite = woundObjectUnion.bloodCharlet2;
			}
			else
			{
				woundConfig.headSpriteRender3.sprite = woundObjectUnion.bloodCharlet3;
			}
		}
		// At death, the head jumps straight to stage 4 and the counter to -1, so this same hit
		// runs the stage 4 burst step below.
		if (bloodCount <= 0f && headWoundLevel < 4)
		{
			headWoundLevel = 4;
			headShotBulletNeed = -1;
		}
		if (headShotBulletNeed < 0)
		{
			// The extra splatter for the stage being left plays only if the array has an entry at
			// that index.
			if (headExtraSplaterArray.Length > headWoundLevel)
			{
				headExtraSplaterArray[headWoundLevel].Splater(woundConfig.headBaseSpriteRender.transform);
			}
			switch (headWoundLevel)
			{
			case 0:
				headWoundLevel = 1;
				break;
			case 1:
				if (hitAngle >= 0f && hitAngle < 180f)
				{
					woundConfig.headBaseSpriteRender.sprite = headWoundBaseSprite[2];
					woundConfig.headSpriteRender0.enabled = false;
					woundConfig.headSpriteRender1.enabled = false;
				}
				else if (hitAngle >= 180f && hitAngle < 250f)
				{
					woundConfig.headBaseSpriteRender.sprite = headWoundBaseSprite[1];
					woundConfig.headSpriteRender2.enabled = false;
				}
				else
				{
					woundConfig.headBaseSpriteRender.sprite = headWoundBaseSprite[0];
					woundConfig.headSpriteRender3.enabled = false;
				}
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				headWoundLevel = 2;
				break;
			case 2:
				woundConfig.headBaseSpriteRender.sprite = headWoundBaseSprite[3];
				woundConfig.headSpriteRender0.enabled = false;
				woundConfig.headSpriteRender1.enabled = false;
				woundConfig.headSpriteRender2.enabled = false;
				woundConfig.headSpriteRender3.enabled = false;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				headWoundLevel = 3;
				break;
			case 3:
				head.GetComponent<SpriteRenderer>().enabled = false;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, woundConfig.headBaseSpriteRender.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				headWoundLevel = 4;
				break;
			case 4:
				// While still alive, the stage drops back to 3, so later triggers alternate
				// between the stage 3 and stage 4 steps instead of bursting.
				if (bloodCount > 0f)
				{
					headWoundLevel = 3;
					headShotBulletNeed = woundConfig.HeadShootBullet;
				}
				else
				{
					woundConfig.headRootTransform.gameObject.SetActive(false);
					woundObjectUnion.skullExplodeSplaters.OrganSplater(head.transform, woundConfig.bloodColor);
					headWoundLevel = 5;
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodExplode, woundConfig.headBaseSpriteRender.transform.position, Quaternion.identity, woundConfig.bloodColor);
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSpray1, trunk.transform.TransformPoint(new Vector3(0f, 1.3f, 0f)), Quaternion.Euler(new Vector3(0f, 0f, 60f)), woundConfig.bloodColor, trunk.transform);
				}
				break;
			}
			// Every stage step, including the burst, refills the counter, so the next stage needs
			// HeadShootBullet + 1 further hits.
			headShotBulletNeed = woundConfig.HeadShootBullet;
		}
	}
	/// <summary>
	/// Wound damage is applied on every hit. A full hit reaction plays only when no clip is running
	/// and the body is not ragdolled; otherwise only a small splatter plays, pointing back against
	/// the bullet.
	/// </summary>
	public void HeadShot(Projectile proj)
	{
		bool bulletFaceRight = Vector3.Dot(proj.Velocity, Vector3.right) > 0f;
		HeadShotWoundDeal(proj);
		if (animationRunning || bodyStatus == BodyState.PhysicsEnable)
		{
			Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, proj.transform.position, rotation, woundConfig.bloodColor);
			return;
		}
		if (faceDirection == Direction.Left)
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterHigh, proj.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterHigh, proj.transform.position, Quaternion.identity, woundConfig.bloodColor);
		}
		animationRunning = true;
		HatOff(bulletFaceRight);
		animator.enabled = true;
		switch (bodyStatus)
		{
		case BodyState.ThighShot:
		{
			float kneelSlideDistance;
			if (bulletFaceRight)
			{
				kneelSlideDistance = 2f;
			}
			else
			{
				kneelSlideDistance = -2f;
			}
			// Kneeling fighter: a 2-unit slide over 2/3 s in the bullet's direction.
			// DOBlendableMoveBy lets it add to any other move tween on the same transform.
			transform.DOBlendableMoveBy(new Vector3(kneelSlideDistance, 0f, 0f), 0.6666667f, false);
			if (faceDirection == Direction.Left)
			{
				// The plain clip plays when the bullet travels against the facing direction (a hit
				// from the front). The _back clip plays when the bullet travels with the facing
				// direction.
				if (bulletFaceRight)
				{
					animator.Play("kneelshot");
				}
				else
				{
					animator.Play("kneelshot_back");
				}
			}
			else if (bulletFaceRight)
			{
				animator.Play("kneelshot_back");
			}
			else
			{
				animator.Play("kneelshot");
			}
			break;
		}
		default:
		{
			float joltDistance;
			float slideDistance;
			if (bulletFaceRight)
			{
				joltDistance = 0.3f;
				slideDistance = 1.71f;
			}
			else
			{
				joltDistance = -0.3f;
				slideDistance = -1.71f;
			}
			// A 0.3-unit jolt over 1/30 s, then a 1.71-unit slide over 1/3 s that starts as the
			// jolt ends, for 2.01 units in the bullet's direction in all.
			DOTween.Sequence().Append(base.transform.DOBlendableMoveBy(new Vector3(joltDistance, 0f, 0f), 0.033333335f, false)).Insert(0.033333335f, base.transform.DOBlendableMoveBy(new Vector3(slideDistance, 0f, 0f), 0.33333334f, false));
			if (faceDirection == Direction.Left)
			{
				if (bulletFaceRight)
				{
					animator.Play("headshot");
				}
				else
				{
					animator.Play("headshot_back");
				}
			}
			else if (bulletFaceRight)
			{
				animator.Play("headshot_back");
			}
			else
			{
				animator.Play("headshot");
			}
			break;
		}
		}
	}
	/// <summary>
	/// Same counter and stage scheme as the head. Before stage 2 the quadrant marks use blood art,
	/// and at stage 2 they switch to trunk art. The quadrants split evenly at 90, 180 and 270.
	/// </summary>
	private void TrunkShotWoundDeal(Projectile proj)
	{
		trunkShotBulletNeed--;
		Vector3 localHitPoint = trunk.transform.InverseTransformPoint(proj.transform.position + proj.Velocity * 0.1f);
		float hitAngle = Quaternion.FromToRotation(Vector3.up, localHitPoint).eulerAngles.z;
		if (trunkWoundLevel < 3)
		{
			if (hitAngle >= 0f && hitAngle < 90f)
			{
				if (trunkWoundLevel < 2)
				{
					woundConfig.trunkSpriteRender0.sprite = woundObjectUnion.bloodCharlet0;
				}
				else
				{
					woundConfig.trunkSpriteRender0.sprite = woundObjectUnion.trunkCharlet0;
				}
			}
			else if (hitAngle >= 90f && hitAngle < 180f)
			{
				if (trunkWoundLevel < 2)
				{
					woundConfig.trunkSpriteRender1.sprite = woundObjectUnion.bloodCharlet1;
				}
				else
				{
					woundConfig.trunkSpriteRender1.sprite = woundObjectUnion.trunkCharlet1;
				}
			}
			else if (hitAngle >= 180f && hitAngle < 270f)
			{
				if (trunkWoundLevel < 2)
				{
					woundConfig.trunkSpriteRender2.sprite = woundObjectUnion.bloodCharlet2;
				}
				else
				{
					woundConfig.trunkSpriteRender2.sprite = woundObjectUnion.trunkCharlet2;
				}
			}
			else if (trunkWoundLevel < 2)
			{
				woundConfig.trunkSpriteRender3.sprite = woundObjectUnion.bloodCharlet3;
			}
			else
			{
				woundConfig.trunkSpriteRender3.sprite = woundObjectUnion.trunkCharlet3;
			}
		}
		// At death, the trunk is forced to stage 3 with the counter at -1, so this hit bursts the
		// trunk in the stage 3 step.
		if (bloodCount <= 0f && trunkWoundLevel < 3)
		{
			trunkWoundLevel = 3;
			trunkShotBulletNeed = -1;
		}
		if (trunkShotBulletNeed < 0)
		{
			if (trunkExtraSplaterArray.Length > trunkWoundLevel)
			{
				trunkExtraSplaterArray[trunkWoundLevel].Splater(trunk.transform);
			}
			switch (trunkWoundLevel)
			{
			case 0:
				trunkWoundLevel = 1;
				break;
			case 1:
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, trunk.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, trunk.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				trunkWoundLevel = 2;
				break;
			case 2:
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, trunk.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, trunk.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				trunkWoundLevel = 3;
				woundConfig.trunkSpriteRender0.gameObject.SetActive(false);
				woundConfig.trunkSpriteRender1.gameObject.SetActive(false);
				woundConfig.trunkSpriteRender2.gameObject.SetActive(false);
				woundConfig.trunkSpriteRender3.gameObject.SetActive(false);
				woundConfig.trunkSpriteRender4.sprite = woundObjectUnion.trunkCharlet4;
				break;
			case 3:
				if (bloodCount > 0f)
				{
					trunkWoundLevel = 3;
					trunkShotBulletNeed = woundConfig.TrunkShootBullet;
				}
				else
				{
					woundObjectUnion.trunkExplodeSplaters.OrganSplater(trunk.transform, woundConfig.bloodColor);
					trunkWoundLevel = 4;
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodExplode, trunk.transform.position, Quaternion.identity, woundConfig.bloodColor);
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSpray1, trunk.transform.position, Quaternion.Euler(new Vector3(0f, 0f, 90f)), woundConfig.bloodColor, trunk.transform);
					woundConfig.trunkSpriteRender0.gameObject.SetActive(false);
					woundConfig.trunkSpriteRender1.gameObject.SetActive(false);
					woundConfig.trunkSpriteRender2.gameObject.SetActive(false);
					woundConfig.trunkSpriteRender3.gameObject.SetActive(false);
					woundConfig.trunkSpriteRender4.sprite = woundObjectUnion.trunkCharlet4;
				}
				break;
			}
			trunkShotBulletNeed = woundConfig.TrunkShootBullet;
		}
	}
	/// <summary>
	/// Applies trunk damage, then picks a clip and slide from the hit's angle in trunk space. If
	/// AnimationCallback has already recorded TrunkUpShot or TrunkDownShot, or the fighter is dead,
	/// a hit from the side knocks the fighter down instead.
	/// </summary>
	public void TrunkShot(Projectile proj)
	{
		bool bulletFaceRight = Vector3.Dot(proj.Velocity, Vector3.right) > 0f;
		TrunkShotWoundDeal(proj);
		if (animationRunning || bodyStatus == BodyState.PhysicsEnable)
		{
			Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, proj.transform.position, rotation, woundConfig.bloodColor);
			return;
		}
		if (faceDirection == Direction.Left)
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterMedium, proj.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterMedium, proj.transform.position, Quaternion.identity, woundConfig.bloodColor);
		}
		animationRunning = true;
		Vector3 localHitPoint = trunk.transform.InverseTransformPoint(proj.transform.position + proj.Velocity * 0.1f);
		float hitAngle = Quaternion.FromToRotation(Vector3.up, localHitPoint).eulerAngles.z;
		HatOff(bulletFaceRight);
		animator.enabled = true;
		float joltDistance = 0f;
		float slideDistance = 0f;
		float slideTime = 0f;
		switch (bodyStatus)
		{
		default:
		{
			string stateName;
			// Angles in (0, 180] play trunkshotdown_back with 1.76 units over 1 s. An angle of
			// exactly 0 falls through to the last branch.
			if (hitAngle > 0f && hitAngle <= 180f)
			{
				stateName = "trunkshotdown_back";
				if (bulletFaceRight)
				{
					joltDistance = 0.3f;
					slideDistance = 1.76f;
				}
				else
				{
					joltDistance = -0.3f;
					slideDistance = -1.76f;
				}
				slideTime = 1f;
			}
			else if (hitAngle > 180f && hitAngle <= 270f)
			{
				// Knock-down clips slide 2.96 units over 1 s. The posture clips trunkdownshot and
				// trunkupshot slide 2.11 units over 4/9 s.
				if (bodyStatus == BodyState.TrunkUpShot || bodyStatus == BodyState.TrunkDownShot || bloodCount <= 0f)
				{
					stateName = "trunkshotdown";
					if (bulletFaceRight)
					{
						joltDistance = 0.3f;
						slideDistance = 2.96f;
					}
					else
					{
						joltDistance = -0.3f;
						slideDistance = -2.96f;
					}
					slideTime = 1f;
				}
				else
				{
					stateName = "trunkdownshot";
					if (bulletFaceRight)
					{
						joltDistance = 0.3f;
						slideDistance = 2.11f;
					}
					else
					{
						joltDistance = -0.3f;
						slideDistance = -2.11f;
					}
					slideTime = 0.44444445f;
				}
			}
			else if (bodyStatus == BodyState.TrunkUpShot || bodyStatus == BodyState.TrunkDownShot || bloodCount <= 0f)
			{
				stateName = "trunkshotdown";
				if (bulletFaceRight)
				{
					joltDistance = 0.3f;
					slideDistance = 2.96f;
				}
				else
				{
					joltDistance = -0.3f;
					slideDistance = -2.96f;
				}
				slideTime = 1f;
			}
			else
			{
				stateName = "trunkupshot";
				if (bulletFaceRight)
				{
					joltDistance = 0.3f;
					slideDistance = 2.11f;
				}
				else
				{
					joltDistance = -0.3f;
					slideDistance = -2.11f;
				}
				slideTime = 0.44444445f;
			}
			DOTween.Sequence().Append(base.transform.DOBlendableMoveBy(new Vector3(joltDistance, 0f, 0f), 0.033333335f, false)).Insert(0.033333335f, base.transform.DOBlendableMoveBy(new Vector3(slideDistance, 0f, 0f), slideTime, false));
			animator.Play(stateName);
			break;
		}
		case BodyState.ThighShot:
		{
			float kneelSlideDistance;
			if (bulletFaceRight)
			{
				kneelSlideDistance = 2f;
			}
			else
			{
				kneelSlideDistance = -2f;
			}
			transform.DOBlendableMoveBy(new Vector3(kneelSlideDistance, 0f, 0f), 0.6666667f, false);
			if (faceDirection == Direction.Left)
			{
				if (bulletFaceRight)
				{
					animator.Play("kneelshot");
				}
				else
				{
					animator.Play("kneelshot_back");
				}
			}
			else if (bulletFaceRight)
			{
				animator.Play("kneelshot_back");
			}
			else
			{
				animator.Play("kneelshot");
			}
			break;
		}
		}
	}
	/// <summary>
	/// Advances the front thigh's limb stage when its counter runs out, with a large splatter.
	/// Otherwise it plays a small one. Once the stage reaches 3, the counter still refills but no
	/// art or effect plays on advance.
	/// </summary>
	public void FrontThighShot(Projectile proj)
	{
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
		frontThighShotBulletNeed--;
		if (frontThighShotBulletNeed < 0)
		{
			switch (frontThighWoundLevel)
			{
			case 0:
				woundConfig.frontThighWoundSpriteRender.sprite = woundObjectUnion.limb0;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontThighWoundLevel = 1;
				break;
			case 1:
				woundConfig.frontThighWoundSpriteRender.sprite = woundObjectUnion.limb1;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontThighWoundLevel = 2;
				break;
			case 2:
				woundConfig.frontThighWoundSpriteRender.sprite = woundObjectUnion.limb2;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontThighWoundLevel = 3;
				break;
			}
			frontThighShotBulletNeed = woundConfig.ThighShootBullet;
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, frontThigh.transform.position, rotation, woundConfig.bloodColor);
		}
		// The posture reaction is handled by ThighShot, which has its own checks.
		ThighShot(proj);
	}
	/// <summary>
	/// Same scheme as FrontThighShot, for the back thigh, with its own counter and stage.
	/// </summary>
	public void BackThighShot(Projectile proj)
	{
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
		backThighShotBulletNeed--;
		if (backThighShotBulletNeed < 0)
		{
			switch (backThighWoundLevel)
			{
			case 0:
				woundConfig.backThighWoundSpriteRender.sprite = woundObjectUnion.limb0;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backThighWoundLevel = 1;
				break;
			case 1:
				woundConfig.backThighWoundSpriteRender.sprite = woundObjectUnion.limb1;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backThighWoundLevel = 2;
				break;
			case 2:
				woundConfig.backThighWoundSpriteRender.sprite = woundObjectUnion.limb2;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backThigh.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backThighWoundLevel = 3;
				break;
			}
			backThighShotBulletNeed = woundConfig.ThighShootBullet;
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, backThigh.transform.position, rotation, woundConfig.bloodColor);
		}
		ThighShot(proj);
	}
	/// <summary>
	/// Same scheme for the front shank. ShankShot always adds its own small splatter, so an
	/// advancing hit shows both sizes.
	/// </summary>
	public void FrontShankShot(Projectile proj)
	{
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
		frontShankShotBulletNeed--;
		if (frontShankShotBulletNeed < 0)
		{
			switch (frontShankWoundLevel)
			{
			case 0:
				woundConfig.frontShankWoundSpriteRender.sprite = woundObjectUnion.limb0;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontShankWoundLevel = 1;
				break;
			case 1:
				woundConfig.frontShankWoundSpriteRender.sprite = woundObjectUnion.limb1;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontShankWoundLevel = 2;
				break;
			case 2:
				woundConfig.frontShankWoundSpriteRender.sprite = woundObjectUnion.limb2;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, frontShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				frontShankWoundLevel = 3;
				break;
			}
			frontShankShotBulletNeed = woundConfig.ShankShootBullet;
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, frontShank.transform.position, rotation, woundConfig.bloodColor);
		}
		ShankShot(proj);
	}
	/// <summary>
	/// Same scheme as FrontShankShot, for the back shank.
	/// </summary>
	public void BackShankShot(Projectile proj)
	{
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
		backShankShotBulletNeed--;
		if (backShankShotBulletNeed < 0)
		{
			switch (backShankWoundLevel)
			{
			case 0:
				woundConfig.backShankWoundSpriteRender.sprite = woundObjectUnion.limb0;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backShankWoundLevel = 1;
				break;
			case 1:
				woundConfig.backShankWoundSpriteRender.sprite = woundObjectUnion.limb1;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backShankWoundLevel = 2;
				break;
			case 2:
				woundConfig.backShankWoundSpriteRender.sprite = woundObjectUnion.limb2;
				if (faceDirection == Direction.Left)
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.Euler(0f, 0f, 180f), woundConfig.bloodColor);
				}
				else
				{
					EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterSuperHigh, backShank.transform.position, Quaternion.identity, woundConfig.bloodColor);
				}
				backShankWoundLevel = 3;
				break;
			}
			backShankShotBulletNeed = woundConfig.ShankShootBullet;
		}
		else
		{
			EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, backShank.transform.position, rotation, woundConfig.bloodColor);
		}
		ShankShot(proj);
	}
	/// <summary>
	/// A standing fighter plays thighshot. A kneeling fighter (the ThighShot state that
	/// AnimationCallback records) or a dead one is pushed back 2 units and plays a kneel clip,
	/// chosen front or back the same way as in HeadShot.
	/// </summary>
	public void ThighShot(Projectile proj)
	{
		if (animationRunning || bodyStatus == BodyState.PhysicsEnable)
		{
			return;
		}
		animationRunning = true;
		animator.enabled = true;
		if (bloodCount <= 0f)
		{
			bodyStatus = BodyState.ThighShot;
		}
		switch (bodyStatus)
		{
		case BodyState.ThighShot:
		{
			bool bulletFaceRight = Vector3.Dot(proj.Velocity, Vector3.right) > 0f;
			HatOff(bulletFaceRight);
			float kneelSlideDistance;
			if (bulletFaceRight)
			{
				kneelSlideDistance = 2f;
			}
			else
			{
				kneelSlideDistance = -2f;
			}
			transform.DOBlendableMoveBy(new Vector3(kneelSlideDistance, 0f, 0f), 0.6666667f, false);
			if (faceDirection == Direction.Left)
			{
				if (bulletFaceRight)
				{
					animator.Play("kneelshot");
				}
				else
				{
					animator.Play("kneelshot_back");
				}
			}
			else if (bulletFaceRight)
			{
				animator.Play("kneelshot_back");
			}
			else
			{
				animator.Play("kneelshot");
			}
			break;
		}
		default:
			animator.Play("thighshot");
			break;
		}
	}
	/// <summary>
	/// Always splatters, but only reacts when no clip is running and the body is not ragdolled. The
	/// move is just a 0.3-unit jolt over 1/30 s, and AnimationCallback then ragdolls on the clip's
	/// end event.
	/// </summary>
	public void ShankShot(Projectile proj)
	{
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, proj.Velocity * -1f);
		EffectManager.Instance.PlayBloodEffect(EffectManager.EffectType.BloodSplaterLow, proj.transform.position, rotation, woundConfig.bloodColor);
		if (animationRunning || bodyStatus == BodyState.PhysicsEnable)
		{
			return;
		}
		animationRunning = true;
		bool bulletFaceRight = Vector3.Dot(proj.Velocity, Vector3.right) > 0f;
		HatOff(bulletFaceRight);
		animator.enabled = true;
		float joltDistance;
		if (bulletFaceRight)
		{
			joltDistance = 0.3f;
		}
		else
		{
			joltDistance = -0.3f;
		}
		transform.DOBlendableMoveBy(new Vector3(joltDistance, 0f, 0f), 0.033333335f, false);
		if (faceDirection == Direction.Left)
		{
			if (bulletFaceRight)
			{
				animator.Play("shankshot");
			}
			else
			{
				animator.Play("shankshot_back");
			}
		}
		else if (bulletFaceRight)
		{
			animator.Play("shankshot_back");
		}
		else
		{
			animator.Play("shankshot");
		}
	}
	/// <summary>
	/// Runs only once, triggered from the BloodCount setter. It loosens the head to swing within
	/// ±40 degrees, frees the trunk to drift and rotate, and zooms the camera on the body.
	/// </summary>
	private void Dead()
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		headJoint.limits = new JointAngleLimits2D
		{
			min = -40f,
			max = 40f
		};
		trunk.PhysicsBody.constraints = RigidbodyConstraints2D.None;
		CameraMove.Instance.StartZoom(base.transform.position);
	}
	/// <summary>
	/// Scheduled by EnablePhysics. A call stopped by these checks is not retried here, so the
	/// fighter stays down.
	/// </summary>
	public void StandUp()
	{
		if (animationRunning || bodyStatus != BodyState.PhysicsEnable || bloodCount <= 0f)
		{
			return;
		}
		if (playerType == PlayerRole.Opponent && (DataCenter.CurentGameMode == GameMode.ShotAppleMode || DataCenter.CurentGameMode == GameMode.SwingBottleMode || DataCenter.CurentGameMode == GameMode.ShotThrowBottleMode || DataCenter.CurentGameMode == GameMode.ShotKnifeMode))
		{
			return;
		}
		animationRunning = true;
		animator.enabled = true;
		switch (downStyle)
		{
		case DownPose.FaceLeftDown:
			DisablePhysics();
			// Left-facing poses put the root mirror back, since Flip removed it before the fall.
			bodyRootTransform.localScale = FLIP_SCALER;
			animator.Play("standup_facedown");
			break;
		case DownPose.FaceLeftUp:
			DisablePhysics();
			bodyRootTransform.localScale = FLIP_SCALER;
			animator.Play("standup_faceup");
			break;
		case DownPose.FaceRightDown:
			DisablePhysics();
			animator.Play("standup_facedown");
			break;
		case DownPose.FaceRightUp:
			DisablePhysics();
			animator.Play("standup_faceup");
			break;
		}
		// After 1/15 s, the fighter tweens back to startPosition over 0.1 s while the stand-up
		// clip plays.
		DOTween.Sequence().Insert(0.06666667f, base.transform.DOLocalMove(startPosition, 0.1f, false));
		BackToStartStatus();
	}
	/// <summary>
	/// Swaps to the arm mounted under the trunk and rebinds the two front arm roots, so
	/// SetBodyStartStatus and aiming act on the new arm. Calling it again leaves that arm active.
	/// </summary>
	public void ChangeFrontArm()
	{
		frontArmController.gameObject.SetActive(false);
		frontArmController = frontBigarmUnderTrunk.GetComponent<ArmController>();
		frontArmController.gameObject.SetActive(true);
		frontBigarmRootTransform = frontBigarmUnderTrunk;
		frontForearmRootTransform = frontForearmUnderTrunk;
	}
	public void StartThrowWeapen()
	{
		ChangeFrontArm();
		// The animator is looked up here if Start has not yet done so.
		if (animator == null)
		{
			animator = base.transform.Find("player").GetComponent<Animator>();
		}
		// The clip is driven by an Animator bool, "throw_apple" in ShotAppleMode and
		// "throw_weapen" elsewhere. StopThrowWeapen clears the same one.
		if (DataCenter.CurentGameMode == GameMode.ShotAppleMode)
		{
			animator.SetBool("throw_apple", true);
		}
		else
		{
			animator.SetBool("throw_weapen", true);
		}
	}
	public void StopThrowWeapen()
	{
		if (animator == null)
		{
			animator = base.transform.Find("player").GetComponent<Animator>();
		}
		if (DataCenter.CurentGameMode == GameMode.ShotAppleMode)
		{
			animator.SetBool("throw_apple", false);
		}
		else
		{
			animator.SetBool("throw_weapen", false);
		}
	}
	public void ChangeGun(PlayerRole type, int gunId)
	{
		frontArmController.ChangeGun(type, gunId);
	}
	public void ShootYell()
	{
		int voice = 0;
		// The tones are grouped four per voice. For example, a male with charactorId 12 uses voice
		// 3 and plays male_yell_1 + 12 + variant, where variant is from 0 to 3.
		int variant = UnityEngine.Random.Range(0, 4);
		if (!female)
		{
			voice = charactorId % 9;
			AudioManager.Instance.PlayTone(ToneId.male_yell_1 + voice * 4 + variant);
		}
		else
		{
			voice = charactorId % 2;
			AudioManager.Instance.PlayTone(ToneId.female_yell_1 + voice * 4 + variant);
		}
	}
	/// <summary>
	/// Resets every part Flip and EnablePhysics touched. For left-facing fighters it mirrors the
	/// joint ranges again, and since [min, max] to [-max, -min] undoes itself, [-120, -10] returns
	/// to [10, 120].
	/// </summary>
	private void BackToStartStatus()
	{
		trunk.BackToStartStatus();
		head.BackToStartStatus();
		backBigarm.BackToStartStatus();
		backForearm.BackToStartStatus();
		frontThigh.BackToStartStatus();
		frontShank.BackToStartStatus();
		frontShose.BackToStartStatus();
		backThigh.BackToStartStatus();
		backShank.BackToStartStatus();
		backShose.BackToStartStatus();
		if (faceDirection == Direction.Left)
		{
			JointAngleLimits2D forearmLimits = frontForearmJoint.limits;
			float min = forearmLimits.min;
			forearmLimits.min = -forearmLimits.max;
			forearmLimits.max = -min;
			frontForearmJoint.limits = forearmLimits;
			backForearmJoint.limits = forearmLimits;
			JointAngleLimits2D shankLimits = frontShankJoint.limits;
			min = shankLimits.min;
			shankLimits.min = -shankLimits.max;
			shankLimits.max = -min;
			frontShankJoint.limits = shankLimits;
			backShankJoint.limits = shankLimits;
		}
	}
	/// <summary>
	/// The home-scene shoot events open (true) and close (false) the stretch of the clip in which
	/// Update fires home shots.
	/// </summary>
	private void ShootInHomeSceneCallback(bool allowFire)
	{
		// The same flag also gates AI firing in Update and is passed to DrawGun on a mouse press.
		dataCenter.allowFire = allowFire;
	}
}
