/*
 * Sets up one ragdoll body part of a player. AddSpriteAndPhysics registers the part in the
 * PlayerController field named by bodyType and picks that skeleton's physics info for it from
 * DataCenter. AddJoint then adds HingeJoint2D components from this part to other registered parts,
 * with angle limits chosen by the controller's skeleton. SetPlayerController must come before
 * either method, and because AddJoint reads other parts' PhysicsBody through the controller, every
 * part needs AddSpriteAndPhysics before any part runs AddJoint. Start records the local transform
 * so BackToStartStatus can put the part back.
 */
using UnityEngine;

public class BodyPart : BodyComponent {

    private int woundLevel = 0;

    /// <summary>
    /// Decides both which PlayerController field this part fills and which joints AddJoint creates
    /// on it.
    /// </summary>
    public BodyPartType bodyType;
    private Rigidbody2D rgdbody2D;
    public Rigidbody2D Rigidbody
    {
        get { return rgdbody2D; }
    }

    private SpriteRenderer spriteRenderer;

    public SpriteRenderer Renderer
    {
        get { return spriteRenderer; }
    }

    private PlayerController playerController;

    /// <summary>
    /// Local position, rotation and scale captured in Start and restored by BackToStartStatus.
    /// </summary>
    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 startScale;

    void Start()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        startScale = transform.localScale;
    }

    /// <summary>
    /// The condition holds only for a Projectile whose type is not Ground, Bottle or Knife. A
    /// collider without a Projectile component fails it.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collider)
    {
        Projectile projectile = collider.gameObject.GetComponent<Projectile>();
        if (projectile != null && projectile.projectileType != ProjectileType.Ground 
            && projectile.projectileType != ProjectileType.Bottle 
            && projectile.projectileType != ProjectileType.Knife)
        {
        }

    }

    /// <summary>
    /// Returns early for the home scene, career, shot-throw-bottle and swing-bottle modes. Any
    /// other mode falls through the switch.
    /// </summary>
    private void BodyHitInDiffGameMode()
    {
        switch (DataCenter.CurentGameMode)
        {
            case GameMode.HomeScene:
            case GameMode.CareerMode:
            case GameMode.ShotThrowBottleMode:
            case GameMode.SwingBottleMode:
                return;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
    }

    /// <summary>
    /// The trunk gets five joints: head, both big arms and both thighs. Each big arm gets one to
    /// its forearm, each thigh one to its shank, and each shank one to its shoe. Forearms and shoes
    /// add none, and hat or head match no case. For every joint, the default case gives the same
    /// limits as man.
    /// </summary>
    public void AddJoint()
    {
        switch (bodyType)
        {
            case BodyPartType.trunk:
                {
                    // Each AddComponent call adds a separate joint, so the five can take different
                    // bodies and limits. A second AddJoint call adds five more.
                    HingeJoint2D headJoint = gameObject.AddComponent<HingeJoint2D>();
                    HingeJoint2D frontbigarmJoint = gameObject.AddComponent<HingeJoint2D>();
                    HingeJoint2D backbigarmJoint = gameObject.AddComponent<HingeJoint2D>();
                    HingeJoint2D frontThighJoint = gameObject.AddComponent<HingeJoint2D>();
                    HingeJoint2D backThighJoint = gameObject.AddComponent<HingeJoint2D>();

                    headJoint.connectedBody = playerController.head.PhysicsBody;
                    headJoint.useLimits = true;
                    // JointAngleLimits2D is a struct, so it is filled as a local and then assigned
                    // to headJoint.limits. Writing min or max through the limits property would
                    // only change a copy.
                    JointAngleLimits2D headJointLimit2D = new JointAngleLimits2D();
                    // The head range spans 30 degrees for man, woman and boy (15 to -15), 40 for
                    // monkey, 20 for penguin, 22 for trunkman and strickman, and 44 for gingerman.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                            {
                                headJointLimit2D.min = 15;
                                headJointLimit2D.max = -15;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                headJointLimit2D.min = 20;
                                headJointLimit2D.max = -20;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                // Penguin's head range is offset rather than centred on zero: 28
                                // down to 8.
                                headJointLimit2D.min = 28;
                                headJointLimit2D.max = 8;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                headJointLimit2D.min = 11;
                                headJointLimit2D.max = -11;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                // Strickman uses two negative bounds, -22 and -44, so its head
                                // range sits wholly on one side of zero.
                                headJointLimit2D.min = -22;
                                headJointLimit2D.max = -44;
                                break;
                            }
                        case SkeletonRig.gingerman:
                            {
                                headJointLimit2D.min = 22;
                                headJointLimit2D.max = -22;
                                break;
                            }
                        default:
                            {
                                headJointLimit2D.min = 15;
                                headJointLimit2D.max = -15;
                                break;
                            }

                    }
                    headJoint.limits = headJointLimit2D;

                    // The connected body is read from the front big arm's registered part, so that
                    // part must already be set on the controller.
                    frontbigarmJoint.connectedBody = playerController.frontBigarm.PhysicsBody;
                    frontbigarmJoint.useLimits = true;
                    JointAngleLimits2D frontbigarmJointLimits2D = new JointAngleLimits2D();
                    // Gingerman shares the human front-arm range of 120 to -10 here, though its
                    // head range differs. Strickman and default also use 120 to -10.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.gingerman:
                            {
                                frontbigarmJointLimits2D.min = 120;
                                frontbigarmJointLimits2D.max = -10;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                // Monkey's front arm runs from 0 down to -150, a 150 degree span.
                                frontbigarmJointLimits2D.min = 0;
                                frontbigarmJointLimits2D.max = -150;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                frontbigarmJointLimits2D.min = 120;
                                frontbigarmJointLimits2D.max = -10;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                // Trunkman's front arm spans 264 degrees, from 155 down to -109.
                                frontbigarmJointLimits2D.min = 155;
                                frontbigarmJointLimits2D.max = -109;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                frontbigarmJointLimits2D.min = 120;
                                frontbigarmJointLimits2D.max = -10;
                                break;
                            }
                        default:
                            {
                                frontbigarmJointLimits2D.min = 120;
                                frontbigarmJointLimits2D.max = -10;
                                break;
                            }
                    }
                    frontbigarmJoint.limits = frontbigarmJointLimits2D;

                    backbigarmJoint.connectedBody = playerController.backBigarm.PhysicsBody;
                    backbigarmJoint.useLimits = true;
                    // For man, woman, boy, gingerman, strickman and default, the back arm reuses
                    // the front-arm struct filled just above, so this switch has to stay after
                    // that one. Monkey, penguin and trunkman build their own values.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.gingerman:
                            {
                                backbigarmJoint.limits = frontbigarmJointLimits2D;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                JointAngleLimits2D tmpbackbigarmJointLimits2D = new JointAngleLimits2D();
                                // Monkey's back arm is the only arm range here with min below max:
                                // 25 to 50.
                                tmpbackbigarmJointLimits2D.min = 25;
                                tmpbackbigarmJointLimits2D.max = 50;
                                backbigarmJoint.limits = tmpbackbigarmJointLimits2D;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                JointAngleLimits2D tmpbackbigarmJointLimits2D = new JointAngleLimits2D();
                                tmpbackbigarmJointLimits2D.min = 100;
                                tmpbackbigarmJointLimits2D.max = -60;
                                backbigarmJoint.limits = tmpbackbigarmJointLimits2D;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                // Trunkman's back arm spans 200 degrees, from 123 down to -77.
                                JointAngleLimits2D tmpbackbigarmJointLimits2D = new JointAngleLimits2D();
                                tmpbackbigarmJointLimits2D.min = 123;
                                tmpbackbigarmJointLimits2D.max = -77;
                                backbigarmJoint.limits = tmpbackbigarmJointLimits2D;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                backbigarmJoint.limits = frontbigarmJointLimits2D;
                                break;
                            }
                        default:
                            {
                                backbigarmJoint.limits = frontbigarmJointLimits2D;
                                break;
                            }
                    }

                    frontThighJoint.connectedBody = playerController.frontThigh.PhysicsBody;
                    frontThighJoint.useLimits = true;
                    JointAngleLimits2D frontThighJointLimits2D = new JointAngleLimits2D();
                    // Man, woman, boy, penguin and default use -10 to 70 for the front thigh.
                    // Monkey uses -35 to 55, trunkman 85 to 35, strickman 85 to -35, and gingerman
                    // -90 to 50, a 140 degree span.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                            {
                                frontThighJointLimits2D.min = -10;
                                frontThighJointLimits2D.max = 70;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                frontThighJointLimits2D.min = -35;
                                frontThighJointLimits2D.max = 55;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                frontThighJointLimits2D.min = -10;
                                frontThighJointLimits2D.max = 70;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                frontThighJointLimits2D.min = 85;
                                frontThighJointLimits2D.max = 35;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                frontThighJointLimits2D.min = 85;
                                frontThighJointLimits2D.max = -35;
                                break;
                            }
                        case SkeletonRig.gingerman:
                            {
                                frontThighJointLimits2D.min = -90;
                                frontThighJointLimits2D.max = 50;
                                break;
                            }
                        default:
                            {
                                frontThighJointLimits2D.min = -10;
                                frontThighJointLimits2D.max = 70;
                                break;
                            }
                    }
                    frontThighJoint.limits = frontThighJointLimits2D;

                    backThighJoint.connectedBody = playerController.backThigh.PhysicsBody;
                    backThighJoint.useLimits = true;
                    JointAngleLimits2D backThighJointLimits2D = new JointAngleLimits2D();
                    // Every rig except trunkman uses -35 to 55 for the back thigh, a 90 degree
                    // span.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                // Trunkman's back thigh bounds, 265 and 95, lie past 180 degrees
                                // and are passed to the joint as given.
                                backThighJointLimits2D.min = 265;
                                backThighJointLimits2D.max = 95;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }
                        case SkeletonRig.gingerman:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }

                        default:
                            {
                                backThighJointLimits2D.min = -35;
                                backThighJointLimits2D.max = 55;
                                break;
                            }

                    }
                    backThighJoint.limits = backThighJointLimits2D;
                    break;
                }
            // A front big arm gets one joint to its forearm. Every case here, default included,
            // sets 145 to -35, so all rigs share that range.
            case BodyPartType.front_bigarm:
                {
                    HingeJoint2D frontforearmJoint = gameObject.AddComponent<HingeJoint2D>();

                    frontforearmJoint.connectedBody = playerController.frontForearm.PhysicsBody;
                    frontforearmJoint.useLimits = true;
                    JointAngleLimits2D frontforearmJointLimits2D = new JointAngleLimits2D();
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.gingerman:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                        default:
                            {
                                frontforearmJointLimits2D.min = 145;
                                frontforearmJointLimits2D.max = -35;
                                break;
                            }
                    }
                    frontforearmJoint.limits = frontforearmJointLimits2D;
                    break;
                }
            // The back forearm uses 80 to 30 for every rig except penguin. Penguin's -85 to -45 is
            // the only pair here with both bounds negative.
            case BodyPartType.back_bigarm:
                {
                    HingeJoint2D backforearmJoint = gameObject.AddComponent<HingeJoint2D>();

                    backforearmJoint.connectedBody = playerController.backForearm.PhysicsBody;
                    backforearmJoint.useLimits = true;
                    JointAngleLimits2D backforearmJointLimits2D = new JointAngleLimits2D();

                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.gingerman:
                            {
                                backforearmJointLimits2D.min = 80;
                                backforearmJointLimits2D.max = 30;
                                break;
                            }
                        case SkeletonRig.monkey:
                            {
                                backforearmJointLimits2D.min = 80;
                                backforearmJointLimits2D.max = 30;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                backforearmJointLimits2D.min = -85;
                                backforearmJointLimits2D.max = -45;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                backforearmJointLimits2D.min = 80;
                                backforearmJointLimits2D.max = 30;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                backforearmJointLimits2D.min = 80;
                                backforearmJointLimits2D.max = 30;
                                break;
                            }
                        default:
                            {
                                backforearmJointLimits2D.min = 80;
                                backforearmJointLimits2D.max = 30;
                                break;
                            }
                    }
                    backforearmJoint.limits = backforearmJointLimits2D;
                    break;
                }
            // These parts add no joint of their own. Forearms and shoes are only the connected
            // bodies of the big-arm and shank joints.
            case BodyPartType.front_forearm:
            case BodyPartType.back_forearm:
            case BodyPartType.front_shose:
            case BodyPartType.back_shose:
                break;
            case BodyPartType.front_thigh:
                {
                    HingeJoint2D frontshankJoint = gameObject.AddComponent<HingeJoint2D>();

                    frontshankJoint.connectedBody = playerController.frontShank.PhysicsBody;
                    frontshankJoint.useLimits = true;
                    // Front shank limits are preset to 7 and -51 before the switch. Every case
                    // except penguin, which uses 90 to 40, sets the same pair again.
                    JointAngleLimits2D frontshankJointLimit2D = new JointAngleLimits2D();
                    frontshankJointLimit2D.min = 7;
                    frontshankJointLimit2D.max = -51;
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.monkey:
                        case SkeletonRig.gingerman:
                            {
                                frontshankJointLimit2D.min = 7;
                                frontshankJointLimit2D.max = -51;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                frontshankJointLimit2D.min = 90;
                                frontshankJointLimit2D.max = 40;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                frontshankJointLimit2D.min = 7;
                                frontshankJointLimit2D.max = -51;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                frontshankJointLimit2D.min = 7;
                                frontshankJointLimit2D.max = -51;
                                break;
                            }
                        default:
                            {
                                frontshankJointLimit2D.min = 7;
                                frontshankJointLimit2D.max = -51;
                                break;
                            }
                    }
                    frontshankJoint.limits = frontshankJointLimit2D;
                    break;
                }
            case BodyPartType.front_shank:
                {
                    // The shoe joint sets neither useLimits nor limits, so it keeps the
                    // HingeJoint2D component's own settings.
                    HingeJoint2D frontShoeJoint = gameObject.AddComponent<HingeJoint2D>();

                    frontShoeJoint.connectedBody = playerController.frontShose.PhysicsBody;// set to shoes.
                    break;
                }
            case BodyPartType.back_thigh:
                {

                    HingeJoint2D backshankJoint = gameObject.AddComponent<HingeJoint2D>();

                    backshankJoint.connectedBody = playerController.backShank.PhysicsBody;
                    backshankJoint.useLimits = true;
                    JointAngleLimits2D backshankJointLimit2D = new JointAngleLimits2D();

                    // The back shank uses -60 to 60 for all rigs except trunkman, which uses 242
                    // to 118.
                    switch (playerController.skeleton)
                    {
                        case SkeletonRig.man:
                        case SkeletonRig.woman:
                        case SkeletonRig.boy:
                        case SkeletonRig.monkey:
                        case SkeletonRig.gingerman:
                            {
                                backshankJointLimit2D.min = -60;
                                backshankJointLimit2D.max = 60;
                                break;
                            }
                        case SkeletonRig.penguin:
                            {
                                backshankJointLimit2D.min = -60;
                                backshankJointLimit2D.max = 60;
                                break;
                            }
                        case SkeletonRig.trunkman:
                            {
                                backshankJointLimit2D.min = 242;
                                backshankJointLimit2D.max = 118;
                                break;
                            }
                        case SkeletonRig.strickman:
                            {
                                backshankJointLimit2D.min = -60;
                                backshankJointLimit2D.max = 60;
                                break;
                            }

                        default:
                            {
                                backshankJointLimit2D.min = -60;
                                backshankJointLimit2D.max = 60;
                                break;
                            }
                    }
                    backshankJoint.limits = backshankJointLimit2D;
                    break;
                }
            case BodyPartType.back_shank:
                {
                    // Like the front shoe, this joint only gets its connected body and no limits.
                    HingeJoint2D backshoeJoint = gameObject.AddComponent<HingeJoint2D>();
                    backshoeJoint.connectedBody = playerController.backShose.PhysicsBody;
                    break;
                }
        }
    }

    /// <summary>
    /// Restores the local transform captured in Start. If called before Start has run, the stored
    /// fields still hold their zero defaults.
    /// </summary>
    public void BackToStartStatus()
    {
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        transform.localScale = startScale;
    }

    /// <summary>
    /// Registers this part in the controller field matching bodyType. For example, a front_thigh
    /// part becomes playerController.frontThigh, which the trunk's AddJoint later reads as
    /// frontThigh.PhysicsBody. It also chooses the skeleton's physics entry for the part.
    /// </summary>
    public void AddSpriteAndPhysics()
    {
        GameData gameData = DataCenter.Instance.CurrentGameData;
        // The Renderer property returns null until this runs.
        spriteRenderer = GetComponent<SpriteRenderer>();

        PhysicsMaterial2D physicsMaterial2D = new PhysicsMaterial2D();
        // Starting choice, the man skeleton's trunk info, which is kept when bodyType matches no
        // case below.
        BodyComponentPhysicsInfo bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)SkeletonRig.man].trunkPhysicsInfo;
        switch (bodyType)
        {
            case BodyPartType.hat:
                {
                    playerController.hat = this;
                    // (int)playerController.skeleton indexes skeletonPhysicsInfoArray, so the
                    // array needs an entry for each rig value in use.
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].hatPhysicsInfo;
                    break;
                }
            case BodyPartType.head:
                {
                    playerController.head = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].headPhysicsInfo;
                    break;
                }
            case BodyPartType.trunk:
                {
                    playerController.trunk = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].trunkPhysicsInfo;
                    break;
                }
            case BodyPartType.front_bigarm:
                {
                    // Front and back big arms both read bigarmPhysicsInfo, and likewise for
                    // forearms, thighs, shanks and shoes. Only the controller field differs.
                    playerController.frontBigarm = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].bigarmPhysicsInfo;
                    break;
                }
            case BodyPartType.front_forearm:
                {
                    playerController.frontForearm = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].forearmPhysicsInfo;
                    break;
                }
            case BodyPartType.back_bigarm:
                {
                    playerController.backBigarm = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].bigarmPhysicsInfo;
                    break;
                }
            case BodyPartType.back_forearm:
                {
                    playerController.backForearm = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].forearmPhysicsInfo;
                    break;
                }
            case BodyPartType.front_thigh:
                {
                    playerController.frontThigh = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].thighPhysicsInfo;
                    break;
                }
            case BodyPartType.front_shank:
                {
                    playerController.frontShank = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].shankPhysicsInfo;
                    break;
                }
            case BodyPartType.front_shose:
                {
                    playerController.frontShose = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].shosePhysicsInfo;
                    break;
                }
            case BodyPartType.back_thigh:
                {
                    playerController.backThigh = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].thighPhysicsInfo;
                    break;
                }
            case BodyPartType.back_shank:
                {
                    playerController.backShank = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].shankPhysicsInfo;
                    break;
                }
            case BodyPartType.back_shose:
                {
                    playerController.backShose = this;
                    bodyComponentPhysicsInfo = gameData.skeletonPhysicsInfoArray[(int)playerController.skeleton].shosePhysicsInfo;
                    break;
                }
            
        }
    }

    /// <summary>
    /// Provides the controller that AddSpriteAndPhysics writes into and AddJoint reads from.
    /// </summary>
    public void SetPlayerController(PlayerController pController)
    {
        playerController = pController;
    }
}
