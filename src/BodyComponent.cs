/*
 * Drives one body part of a 2D ragdoll fighter. After SetPlayerController, AddSpriteAndPhysics
 * registers the part on its PlayerController and gives it a static Rigidbody2D and a friction and
 * bounce material taken from the current game data. AddJoint then hinges the part to neighbouring
 * parts fetched from that controller, so every connected part must have run AddSpriteAndPhysics
 * before AddJoint is called. In play, OnCollisionEnter2D turns projectile hits into blood loss
 * scaled by body region, a sound and a controller reaction, and for opponents in some game modes a
 * reward. Start caches the local transform so BackToStartStatus can put the part back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 身体部件
/// </summary>
public class BodyComponent : MonoBehaviour
{
    private int woundLevel = 0;

    /// <summary>
    /// body类型
    /// </summary>
    public BodyPartType bodyType;

    /// <summary>
    /// Created only by AddSpriteAndPhysics and null before it, so PhysicsBody, AddJoint on
    /// neighbouring parts and the hit handler all rely on that call having run.
    /// </summary>
    private Rigidbody2D rgdbody2D = null;

    private SpriteRenderer spriteRenderer = null;

    /// <summary>
    /// Set through SetPlayerController; AddJoint, AddSpriteAndPhysics and both hit handlers
    /// dereference it, so it must be assigned before any of them run.
    /// </summary>
    private PlayerController playerController = null;

    /// <summary>
    /// Read by the AddJoint of the trunk and limb parts to use as the connected body of their
    /// hinges.
    /// </summary>
    public Rigidbody2D PhysicsBody
    {
        get { return rgdbody2D; }
    }

    public SpriteRenderer BodySprite
    {
        get { return spriteRenderer; }
    }

    private Vector3 startPosition;//缓存开始位置，用于重置

    private Quaternion startRotation;//缓存开始旋转，用于重置

    /// <summary>
    /// Cached with the position and rotation so a reset also undoes any scaling applied during
    /// play.
    /// </summary>
    private Vector3 startScale;

    /// <summary>
    /// Captures local values, relative to the parent, so the reset still fits if the whole fighter
    /// has been moved.
    /// </summary>
    void Start()
    {
        startPosition = this.transform.localPosition;
        startRotation = this.transform.localRotation;
        startScale = this.transform.localScale;
    }

    /// <summary>
    /// 重置当前尸体的刚体位置等信息
    /// </summary>
    public void BackToStartStatus()
    {
        // Restores only the local transform; the Rigidbody2D's velocity and body type are left as
        // they are. If this runs before Start, the cached fields still hold their default zero
        // values.
        this.transform.localPosition = startPosition;
        this.transform.localRotation = startRotation;
        this.transform.localScale = startScale;
    }

    /// <summary>
    /// Must come first, since both setup methods register on and read from this controller.
    /// </summary>
    public void SetPlayerController(PlayerController pController)
    {
        playerController = pController;
    }

    /// <summary>
    /// 添加关节
    /// </summary>
    public void AddJoint()
    {
        // Reused across cases; each case that sets new limits assigns a fresh struct, so values
        // from an earlier case cannot carry over.
        JointAngleLimits2D limits = new JointAngleLimits2D();
        // Only the trunk, thighs, shanks and upper arms create joints, each linking to its next
        // part outward; head, hat, forearms and shoes get none of their own and are hinged from
        // the parent side.
        switch (bodyType)
        {
            case BodyPartType.trunk:
                   
                // The trunk holds five hinges at once, one each for the head, both upper arms and
                // both thighs; all are added first and configured below.
                HingeJoint2D headJointInTrunk = this.gameObject.AddComponent<HingeJoint2D>();
                HingeJoint2D frontBigarmJoint = this.gameObject.AddComponent<HingeJoint2D>();
                HingeJoint2D backBigarmJoint = this.gameObject.AddComponent<HingeJoint2D>();
                HingeJoint2D frontThighJoint = this.gameObject.AddComponent<HingeJoint2D>();
                HingeJoint2D backThighJoint = this.gameObject.AddComponent<HingeJoint2D>();
                headJointInTrunk.connectedBody = playerController.head.PhysicsBody;
                headJointInTrunk.useLimits = true;
                switch (playerController.skeleton)
                {
                    // Only the Hayley rig sets an anchor; any other rig keeps the hinge's default
                    // anchor at the part's own pivot.
                    case SkeletonRig.Hayley: headJointInTrunk.anchor = new Vector2(0, 1.09f); break;
                }
                // The head may turn 40 degrees either way from its rest angle.
                limits.min = -40;
                limits.max = 40;
                headJointInTrunk.limits = limits;
                headJointInTrunk.autoConfigureConnectedAnchor = false;


                frontBigarmJoint.connectedBody = playerController.frontBigarm.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: frontBigarmJoint.anchor = new Vector2(0, 0.44f); break;
                }
                // The front upper arm hinge has no angle limit and starts disabled, whereas the
                // back upper arm hinge below stays enabled.
                frontBigarmJoint.useLimits = false;
                frontBigarmJoint.enabled = false;
                frontBigarmJoint.autoConfigureConnectedAnchor = false;


                backBigarmJoint.connectedBody = playerController.backBigarm.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: backBigarmJoint.anchor = new Vector2(0, 0.44f); break;
                }
                backBigarmJoint.useLimits = false;
                backBigarmJoint.autoConfigureConnectedAnchor = false;


                // A fresh struct here leaves the head's limits untouched; because
                // JointAngleLimits2D is a struct, assigning it to both thigh joints gives each its
                // own copy of the ±110 degree range.
                limits = new JointAngleLimits2D();
                limits.min = -110;
                limits.max = 110;
                frontThighJoint.connectedBody = playerController.frontThigh.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: frontThighJoint.anchor = new Vector2(0, -1.16f); break;
                }
                frontThighJoint.useLimits = true;
                frontThighJoint.limits = limits;
                frontThighJoint.autoConfigureConnectedAnchor = false;


                backThighJoint.connectedBody = playerController.backThigh.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: backThighJoint.anchor = new Vector2(0, -1.16f); break;
                }
                backThighJoint.useLimits = true;
                backThighJoint.limits = limits;
                backThighJoint.autoConfigureConnectedAnchor = false;

                // The controller keeps these joint references; this is the only place they are
                // handed over for the trunk's hinges.
                playerController.headJoint = headJointInTrunk;
                playerController.frontBigarmJoint = frontBigarmJoint;
                playerController.backBigarmJoint = backBigarmJoint;
                playerController.frontThighJoint = frontThighJoint;
                playerController.backThighJoint = backThighJoint;
                break;

            case BodyPartType.front_thigh:
                // The thigh hinges the shank of the same side at an anchor 0.47 units below the
                // thigh's pivot on the Hayley rig.
                HingeJoint2D frontShankJoint = this.gameObject.AddComponent<HingeJoint2D>();
                frontShankJoint.connectedBody = playerController.frontShank.PhysicsBody;
                frontShankJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = 0;
                limits.max = -130;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: frontShankJoint.anchor = new Vector2(0, -0.47f); break;
                }
                frontShankJoint.limits = limits;
                playerController.frontShankJoint = frontShankJoint;
                frontShankJoint.autoConfigureConnectedAnchor = false;
                break;
            case BodyPartType.front_shank:
                // The shoe hinge is set up like the shank hinge but is not handed to the
                // controller; it exists only as a component on this object.
                HingeJoint2D frontShoseJoint = this.gameObject.AddComponent<HingeJoint2D>();
                frontShoseJoint.connectedBody = playerController.frontShose.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: frontShoseJoint.anchor = new Vector2(0, -0.54f); break;
                }
                frontShoseJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = -50;
                limits.max = 50;
                frontShoseJoint.limits = limits;
                frontShoseJoint.autoConfigureConnectedAnchor = false;
                break;
                    
            case BodyPartType.back_thigh:
                HingeJoint2D backShankJoint = this.gameObject.AddComponent<HingeJoint2D>();
                backShankJoint.connectedBody = playerController.backShank.PhysicsBody;
                backShankJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = 0;
                limits.max = -130;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: backShankJoint.anchor = new Vector2(0, -0.47f); break;
                }
                backShankJoint.limits = limits;
                playerController.backShankJoint = backShankJoint;
                backShankJoint.autoConfigureConnectedAnchor = false;
                break;


                    
            case BodyPartType.back_shank:
                HingeJoint2D backShoseJoint = this.gameObject.AddComponent<HingeJoint2D>();
                backShoseJoint.connectedBody = playerController.backShose.PhysicsBody;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: backShoseJoint.anchor = new Vector2(0, -0.54f); break;
                }
                backShoseJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = -50;
                limits.max = 50;
                backShoseJoint.limits = limits;
                backShoseJoint.autoConfigureConnectedAnchor = false;
                break;
                    
            // Forearms may bend from 5 degrees one way to 130 degrees the other relative to the
            // upper arm.
            case BodyPartType.front_bigarm:
                HingeJoint2D frontForearmJoint = this.gameObject.AddComponent<HingeJoint2D>();
                frontForearmJoint.connectedBody = playerController.frontForearm.PhysicsBody;
                frontForearmJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = -5;
                limits.max = 130;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: frontForearmJoint.anchor = new Vector2(0, -0.49f); break;
                }
                frontForearmJoint.limits = limits;
                frontForearmJoint.autoConfigureConnectedAnchor = false;
                playerController.frontForearmJoint = frontForearmJoint;
                break;
                    
            case BodyPartType.back_bigarm:
                HingeJoint2D backForearmJoint = this.gameObject.AddComponent<HingeJoint2D>();
                backForearmJoint.connectedBody = playerController.backForearm.PhysicsBody;
                backForearmJoint.useLimits = true;
                limits = new JointAngleLimits2D();
                limits.min = -5;
                limits.max = 130;
                switch (playerController.skeleton)
                {
                    case SkeletonRig.Hayley: backForearmJoint.anchor = new Vector2(0, -0.49f); break;
                }
                backForearmJoint.limits = limits;
                backForearmJoint.autoConfigureConnectedAnchor = false;
                playerController.backForearmJoint = backForearmJoint;
                break;
        }

    }

    public void AddSpriteAndPhysics()
    {
        // Physics values come from the game data that is current when this runs.
        GameData data = DataCenter.Instance.CurrentGameData;

        spriteRenderer = this.GetComponent<SpriteRenderer>();
        PhysicsMaterial2D physicsMaterial = new PhysicsMaterial2D();
        // Default used when bodyType matches none of the cases below; it is always the Hayley
        // trunk entry, whatever rig the controller uses.
        BodyComponentPhysicsInfo physicsInfo = data.skeletonPhysicsInfoArray[(int)SkeletonRig.Hayley].trunkPhysicsInfo;

        // Besides choosing physics values, each case stores this part in the controller's matching
        // field, and AddJoint on other parts later reads those fields.
        switch (bodyType)
        {
            case BodyPartType.hat:
                playerController.hat = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].hatPhysicsInfo;
                break;
            case BodyPartType.head:
                playerController.head = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].headPhysicsInfo;
                break;
            case BodyPartType.trunk:
                playerController.trunk = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].trunkPhysicsInfo;
                break;
            case BodyPartType.front_bigarm:
                playerController.frontBigarm = this;
                // Front and back parts of the same limb share one entry per rig, so both sides get
                // identical physics.
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].bigarmPhysicsInfo;
                break;
            case BodyPartType.back_bigarm:
                playerController.backBigarm = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].bigarmPhysicsInfo;
                break;
            case BodyPartType.front_forearm:
                playerController.frontForearm = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].forearmPhysicsInfo;
                break;
            case BodyPartType.back_forearm:
                playerController.backForearm = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].forearmPhysicsInfo;
                break;
            case BodyPartType.front_thigh:
                playerController.frontThigh = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].thighPhysicsInfo;
                break;
            case BodyPartType.back_thigh:
                playerController.backThigh = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].thighPhysicsInfo;
                break;
            case BodyPartType.front_shank:
                playerController.frontShank = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].shankPhysicsInfo;
                break;
            case BodyPartType.back_shank:
                playerController.backShank = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].shankPhysicsInfo;
                break;
            case BodyPartType.front_shose:
                playerController.frontShose = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].shosePhysicsInfo;
                break;
            case BodyPartType.back_shose:
                playerController.backShose = this;
                physicsInfo = data.skeletonPhysicsInfoArray[(int)playerController.skeleton].shosePhysicsInfo;
                break;
        }

        // Applies the chosen physics values to a new body, static while the fighter stands (the
        // fall makes it dynamic). Mass, drag and gravity all come from physicsInfo.
        if (physicsMaterial != null)
        {
            // The friction and bounciness set here reach the part only through a
            // PolygonCollider2D.
            physicsMaterial.friction = physicsInfo.friction;
            physicsMaterial.bounciness = physicsInfo.bounciness;
            rgdbody2D = this.gameObject.AddComponent<Rigidbody2D>();
            // Continuous detection lets fast projectiles hit thin parts instead of passing through
            // them between physics steps.
            rgdbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            // The collider is optional; without one, no material is applied.
            PolygonCollider2D polygonCollider2D = this.gameObject.GetComponent<PolygonCollider2D>();
            if (polygonCollider2D != null)
            {
                polygonCollider2D.sharedMaterial = physicsMaterial;
            }
            rgdbody2D.bodyType = RigidbodyType2D.Static;
            // Extrapolate predicts the rendered pose from velocity, which smooths motion once the
            // body is no longer static.
            rgdbody2D.interpolation = RigidbodyInterpolation2D.Extrapolate;
            rgdbody2D.mass = physicsInfo.mass;
            rgdbody2D.drag = physicsInfo.linearDrag;
            rgdbody2D.angularDrag = physicsInfo.angularDrag;
            rgdbody2D.gravityScale = physicsInfo.gravityScale;
        }
    }



    void OnTriggerEnter2D(Collider2D collider)
    {
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        // Only collisions with an object carrying a Projectile react here; anything else is
        // ignored.
        Projectile projectile = collider.gameObject.GetComponent<Projectile>();
        if (projectile != null)
        {
            // Only bullets, bottles and knives do damage; other projectile types skip straight to
            // the yell and removal below.
            switch (projectile.projectileType)
            {
                case ProjectileType.Bullet:
                case ProjectileType.Bottle:
                case ProjectileType.Knife:
                    switch (bodyType)
                    {
                        case BodyPartType.hat:
                            // A hat counts as hit only once its body is dynamic; while it is
                            // static the projectile is removed and the method returns early,
                            // skipping ShootYell. Hat hits never call BodyHitInDiffGameMode.
                            if (rgdbody2D.bodyType == RigidbodyType2D.Dynamic)
                            {
                                // Damage grows with projectile damage and shrinks with stamina:
                                // with Damage 10 and Stamina 0.25 the loss is (1 + 1) *
                                // HeadShotDamage * 0.75, which is 1.5 times HeadShotDamage.
                                playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.HeadShotDamage * (1 - playerController.Stamina);
                                if (playerController.allowShoot)
                                {
                                    playerController.HeadShot(projectile);
                                }
                            }
                            else
                            {
                                projectile.Remove(transform);
                                return;
                            }
                            break;
                        case BodyPartType.head:
                            // Integer Random.Range excludes the upper bound, so one of three head
                            // sounds, offsets 0 to 2, is played.
                            AudioManager.Instance.PlayTone(ToneId.spurt_head_1 + Random.Range(0, 3));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.HeadShotDamage * (1 - playerController.Stamina);
                            if (playerController.allowShoot)
                            {
                                playerController.HeadShot(projectile);
                            }

                            BodyHitInDiffGameMode();
                            break;
                        case BodyPartType.trunk:
                            // Picks one of nine chest sounds, offsets 0 to 8; limb hits below
                            // reuse this same set.
                            AudioManager.Instance.PlayTone(ToneId.spurt_chest_1 + Random.Range(0, 9));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.ChestShotDamage * (1 - playerController.Stamina);
                            if (playerController.allowShoot)
                            {
                                playerController.TrunkShot(projectile);
                            }

                            BodyHitInDiffGameMode();
                            break;
                        case BodyPartType.back_thigh:
                            AudioManager.Instance.PlayTone(ToneId.spurt_chest_1 + Random.Range(0, 9));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.LimbShotDamage * (1 - playerController.Stamina);
                            // Unlike head and trunk hits, limb reactions run without checking
                            // allowShoot.
                            playerController.BackThighShot(projectile);
                            BodyHitInDiffGameMode();
                            break;
                        case BodyPartType.front_thigh:
                            AudioManager.Instance.PlayTone(ToneId.spurt_chest_1 + Random.Range(0, 9));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.LimbShotDamage * (1 - playerController.Stamina);
                            playerController.FrontThighShot(projectile);
                            BodyHitInDiffGameMode();
                            break;
                        case BodyPartType.back_shank:
                        // A hit on a shoe counts as a hit on the shank of the same side.
                        case BodyPartType.back_shose:
                            AudioManager.Instance.PlayTone(ToneId.spurt_chest_1 + Random.Range(0, 9));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.LimbShotDamage * (1 - playerController.Stamina);
                            playerController.BackShankShot(projectile);
                            BodyHitInDiffGameMode();
                            break;
                        case BodyPartType.front_shank:
                        case BodyPartType.front_shose:
                            AudioManager.Instance.PlayTone(ToneId.spurt_chest_1 + Random.Range(0, 9));
                            playerController.BloodCount -= (1 + 0.1f * projectile.Damage) * Utility.LimbShotDamage * (1 - playerController.Stamina);
                            playerController.FrontShankShot(projectile);
                            BodyHitInDiffGameMode();
                            break;
                    }
                    break;
            }

            // Runs for every projectile hit that did not return early, including hits on upper
            // arms and forearms and on projectile types that did no damage.
            playerController.ShootYell();

            // Removing the projectile after handling stops it from hitting further parts.
            projectile.Remove(this.transform);
        }
    }

    /// <summary>
    /// 如果你打身体，有给值
    /// </summary>
    void BodyHitInDiffGameMode()
    {
        // Reward for this hit; stays 0 unless an opponent is hit in FastMode or CareerMode.
        int createValue = 0;
        GameData gData = DataCenter.Instance.CurrentGameData;

        // Game modes not listed here give nothing for a hit.
        switch (DataCenter.CurentGameMode)
        {
            case GameMode.ShotThrowBottleMode:
            case GameMode.SwingBottleMode:
                // In the bottle modes, any scoring hit on the opponent triggers the assistant
                // call, whatever part was hit.
                if (playerController.PlayerType == PlayerRole.Opponent)
                {
                    FightSceneUIManager.Instance.BottleAssistantShot();
                }
                break;
            case GameMode.FastMode:
            case GameMode.CareerMode:
                if (playerController.PlayerType == PlayerRole.Opponent)
                {
                    switch (bodyType)
                    {
                        case BodyPartType.head:
                            createValue = gData.valueInfoWrapper.HeadShotValue;
                            // With DoubleCoin the profile gets twice the value, while the tip
                            // still shows the single value: HeadShotValue 5 adds 10 but displays
                            // 5.
                            DataCenter.Instance.CurrentProfile.totalValue += DataCenter.Instance.DoubleCoin ? 2 * createValue : createValue;
                            FightTipView.Create(FightTipsType.HeadShot, createValue);
                            // Each head hit on an opponent adds one to the head-shot achievement
                            // count.
                            DataCenter.Instance.AddAchievement(AchievementType.HeadShot, 1);
                            break;
                        case BodyPartType.trunk:
                            createValue = gData.valueInfoWrapper.ChestShotValue;
                            DataCenter.Instance.CurrentProfile.totalValue += DataCenter.Instance.DoubleCoin ? 2 * createValue : createValue;
                            FightTipView.Create(FightTipsType.ChestShot, createValue);
                            break;
                        case BodyPartType.front_thigh:
                        case BodyPartType.front_shank:
                        case BodyPartType.front_shose:
                        case BodyPartType.back_thigh:
                        case BodyPartType.back_shank:
                        case BodyPartType.back_shose:
                            // Hits on any leg part score LimbShotValue but show no tip.
                            createValue = gData.valueInfoWrapper.LimbShotValue;
                            DataCenter.Instance.CurrentProfile.totalValue += DataCenter.Instance.DoubleCoin ? 2 * createValue : createValue;
                            break;
                    }
                }
                break;
        }
    }

}
