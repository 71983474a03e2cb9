/*
 * Drives one gun's firing cycle. Init loads the gun's stats from the current game data by id,
 * places the gun by its handle and adds the cartridge and bullet managers it uses. Shoot checks
 * cooldown and reload state, takes ammunition, plays the shoot animation, ejects cartridges and
 * calls ShootBullet. ShootBullet spawns bullets along the rear-to-muzzle line and plays the muzzle
 * effect and a tone chosen per gun. When the magazine runs low, status turns RELOADING, Reload
 * plays its animation after fireRate seconds, and GunReady refills it. Init must run before any
 * shot, since the animator and both managers are only set there.
 */
using UnityEngine;

public class GunManager : MonoBehaviour
{
    public enum GunStatus
    {
        READY,
        RELOADING
    }

    public Sprite cartridgeSprite;
    /// <summary>
    /// Ejected cartridges start at this transform's world position.
    /// </summary>
    public Transform cartridgeTransform;
    /// <summary>
    /// Template for ejected clips; ClipOff copies it and starts the copy at the template's own
    /// position.
    /// </summary>
    public GameObject clipGameObject;
    /// <summary>
    /// Muzzle point; together with gunTrailTransform it fixes the firing direction, from trail to
    /// point, and bullets and the muzzle effect start here.
    /// </summary>
    public Transform gunPointTransform;
    public Transform gunTrailTransform;

    //총 쥐는 핸들 트렌스폼
    public Transform handleTransform;

    //Gun  정보==============================
    public GunType gunType;
    protected float damage;
    protected float fireRate;
    protected int capacity;
    protected float weight;
    protected float recoil;
    protected int bulletPerShoot;
    protected Animator animator;
    /// <summary>
    /// READY allows shots; RELOADING makes Shoot and ShootInHomeScene return at once until GunReady
    /// runs.
    /// </summary>
    protected GunStatus gunStatus;
    
    protected int gunId;
    
    /// <summary>
    /// Time.time of the last call that passed the cooldown check; the next shot needs fireRate
    /// seconds to have passed since then.
    /// </summary>
    protected float lastFireTime;
    /// <summary>
    /// Rounds left in the magazine; each shot removes bulletPerShoot of them.
    /// </summary>
    protected int bulletCount;
    //========================================

    protected Direction faceDirection;
    protected CartridgeManager cartridgeManager;
    protected BulletManager bulletManager;
    protected PlayerRole playerType;

    ToneId gunShootSound;
    private EffectManager.EffectType shootParticle;

    //Getter
    public GunStatus CurrentGunStatus
    {
        get
        {
            return gunStatus;
        }
    }
    public float Recoil
    {
        get
        {
            return recoil;
        }
    }
    public float Weight
    {
        get
        {
            return weight;
        }
    }

    #region 카트리지  / 클립 배출

    protected void CartridgeOff()
    {
        // Each case pushes cartridges out with a random velocity whose spread grows with the gun
        // class; a sniper, for example, gets x in -200..200 and y in 250..500.
        switch (gunType)
        {
            case GunType.OTHER:
                // Integer Random.Range leaves out its upper bound, so each of these five
                // cartridges gets x in -100..99 and y in 100..149.
                if (gunId == 0 || gunId == 1)
                {
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(100, 150)));
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(100, 150)));
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(100, 150)));
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(100, 150)));
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(100, 150)));
                }
                else
                {
                    cartridgeManager.AddCartridge(cartridgeTransform.position
                    , new Vector2(UnityEngine.Random.Range(-1f, 1f)*20,UnityEngine.Random.Range(1f, 2f)*100));
                }
                break;
            case GunType.SMG:
            case GunType.ARLMG:
            case GunType.GATLIN:
                cartridgeManager.AddCartridge(cartridgeTransform.position
                , new Vector2(UnityEngine.Random.Range(-1f, 1f) * 100, UnityEngine.Random.Range(1f, 2f) * 150));
                break;
            case GunType.SHOTGUN:
                cartridgeManager.AddCartridge(cartridgeTransform.position
                , new Vector2(UnityEngine.Random.Range(-1f, 1f) * 150, UnityEngine.Random.Range(1f, 2f) * 200));
                break;
            case GunType.SNIPER:
                cartridgeManager.AddCartridge(cartridgeTransform.position
                , new Vector2(UnityEngine.Random.Range(-1f, 1f) * 200, UnityEngine.Random.Range(1f, 2f) * 250));
                break;
        }
        
    }
    protected void ClipOff()
    {
        // The copy is a separate object with its own Rigidbody2D, so it moves free of the gun; it
        // is destroyed five seconds later.
        GameObject clipTemp = Instantiate(clipGameObject);

        clipTemp.transform.position = clipGameObject.transform.position;
        // faceDirection, set through SetFaceDirection, mirrors the clip for a gun facing left.
        if (faceDirection == Direction.Left)
        {
            clipTemp.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            clipTemp.transform.localScale = Vector3.one;
        }
        Rigidbody2D rigidBody2D = clipTemp.AddComponent<Rigidbody2D>();

        // The push is applied at a point 10 units left of and below the clip, so besides moving it
        // the force also makes it spin.
        float speedX = 0;
        float speedY = 0;
        // Types not listed here, such as MAGICGUN, keep both speeds at 0 and get no push.
        switch (gunType)
        {
            case GunType.OTHER:
                speedX = 10;
                speedY = 10;
                break;
            case GunType.SMG:
            case GunType.SNIPER:
            case GunType.SHOTGUN:
            case GunType.ARLMG:
            case GunType.GATLIN:
                speedX = 100;
                speedY = 10;
                break;
        }

        // Random.Range on ints leaves out the upper bound, so each factor is -1, 0 or 1; the clip
        // is pushed either way along each axis, or not at all.
        rigidBody2D.AddForceAtPosition(
            new Vector2(UnityEngine.Random.Range(-1, 2) * speedX, UnityEngine.Random.Range(-1, 2) * speedY),
            clipTemp.transform.position - new Vector3(10, 10, 0));

        // The copy is activated explicitly, so a template kept inactive still yields a visible
        // clip.
        clipTemp.SetActive(true);
        Destroy(clipTemp, 5.0F);
    }

    #endregion

    #region 초기화

    public void Init(PlayerRole pType, int id)
    {
        gunId = id;

        GameData gameData = DataCenter.Instance.CurrentGameData;
        // gunId indexes gunInfoArray directly and must be within its bounds.
        GunInfo gunInfo = gameData.gunInfoArray[gunId];

        gunType = gunInfo.gunType;
        if (gunType == GunType.SHOTGUN)
        {
            // Every shotgun pellet carries this fiftieth of the table damage; table damage 100
            // gives 2 per pellet, 14 if all seven pellets hit.
            damage = gunInfo.damage / 50f;
        }
        else
        {
            damage = gunInfo.damage;
        }
        fireRate = gunInfo.fireRate;
        capacity = gunInfo.capacity;
        weight = gunInfo.weight;
        recoil = gunInfo.recoil;
        bulletPerShoot = gunInfo.bulletPerShoot;

        playerType = pType;

        //초기 총 각도 핸들러 정보 받아옴
        transform.localPosition = new Vector3(-handleTransform.localPosition.x, -handleTransform.localPosition.y, 0);
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        // The gun is offset by the negated handle position and the parent takes the handle's
        // rotation, so the hold position and angle follow the handle rather than the gun's own
        // pivot.
        transform.parent.localRotation = handleTransform.localRotation;

        animator = GetComponent<Animator>();

        gunStatus = GunStatus.READY;

        // Each Init call adds new CartridgeManager and BulletManager components to this object.
        cartridgeManager = gameObject.AddComponent<CartridgeManager>();
        cartridgeManager.Init(cartridgeSprite);

        bulletManager = gameObject.AddComponent<BulletManager>();
        // The bullet manager receives the damage after the shotgun scaling above.
        bulletManager.Init(playerType, gunType, gunInfo.bulletType, damage);

        // The magazine starts full.
        bulletCount = capacity;

        // A gun type missing from this switch leaves shootParticle at its previous value.
        switch (gunType)
        {
            case GunType.OTHER:
                shootParticle = EffectManager.EffectType.PistolFire;
                break;
            case GunType.SHOTGUN:
                shootParticle = EffectManager.EffectType.ShotgunFire;
                break;
            case GunType.ARLMG:
                shootParticle = EffectManager.EffectType.SideAutoFire;
                break;
            case GunType.SNIPER:
                shootParticle = EffectManager.EffectType.SniperFire;
                break;
            case GunType.SMG:
                shootParticle = EffectManager.EffectType.SMGAutoFire;
                break;
            case GunType.GATLIN:
                shootParticle = EffectManager.EffectType.MachineGunAutoFire;
                break;
            case GunType.MAGICGUN:
                shootParticle = EffectManager.EffectType.SmokyFire;
                break;
        }
    }

    #endregion

    #region 총 격발

    //슈팅 액션, 격발 시 불리는 함수들
    public virtual bool Shoot()
    {
        // With fireRate 0.2, after a shot at time 3.0 a call at 3.1 is refused and one at 3.2
        // passes.
        if (Time.time - lastFireTime < fireRate || gunStatus == GunStatus.RELOADING)
            return false;

        lastFireTime = Time.time;

        // Ammunition is taken before the check, so a shot that would go below zero is refused but
        // still leaves bulletCount negative; a shot that leaves less than one more shot starts a
        // reload.
        bulletCount -= bulletPerShoot;
        // With capacity 30 and bulletPerShoot 1 the thirtieth shot brings the count to 0, fires,
        // and starts the reload; with 4 per shot the seventh leaves 2, fires, and reloads.
        if (bulletCount >= 0)
        {
            animator.Play("shoot");
            // Shotguns eject no cartridge here, and neither do OTHER guns with id 0 or 1.
            switch (gunType)
            {
                case GunType.OTHER:
                    if (gunId != 0 && gunId != 1)
                        CartridgeOff();
                    break;
                case GunType.SMG:
                case GunType.SNIPER:
                case GunType.ARLMG:
                    CartridgeOff();
                    break;
                case GunType.SHOTGUN:
                    break;
                case GunType.GATLIN:
                    CartridgeOff();
                    break;
            }

            // ShootBullet runs only after bulletCount passed the check, so a refused shot spawns
            // no bullet and plays no sound.
            ShootBullet();

            //총알 수가 0이면   총알을 재장전함
            if (bulletCount < bulletPerShoot)
            {
                // Setting RELOADING first makes every Shoot during the wait return false; the
                // Invoke delay reuses fireRate, and since Reload only plays the animation, the
                // magazine is refilled later by GunReady.
                gunStatus = GunStatus.RELOADING;

                AudioManager.Instance.PlayTone(ToneId.reload);
                Invoke("Reload", fireRate); //FireRate 랑 Reload랑 같음
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Uses the same cooldown, animation, cartridges and bullets as Shoot, but takes no ammunition
    /// and starts no reload, so it can fire without limit.
    /// </summary>
    public void ShootInHomeScene()
    {
        if (Time.time - lastFireTime < fireRate || gunStatus == GunStatus.RELOADING)
            return;

        lastFireTime = Time.time;

        animator.Play("shoot");
        switch (gunType)
        {
            case GunType.OTHER:
                if (gunId != 0 && gunId != 1)
                    CartridgeOff();
                break;
            case GunType.SMG:
            case GunType.SNIPER:
            case GunType.ARLMG:
                CartridgeOff();
                break;
            case GunType.SHOTGUN:
                break;
            case GunType.GATLIN:
                CartridgeOff();
                break;
        }

        ShootBullet();
    }
    
    protected void ShootBullet()
    {
        // barrelRotation turns world right onto the rear-to-muzzle line; its z angle also sets the
        // muzzle effect rotation.
        var barrelRotation = Quaternion.FromToRotation(Vector3.right, gunPointTransform.position - gunTrailTransform.position);
        var direction = (gunPointTransform.transform.position - gunTrailTransform.position).normalized;

        EffectManager.Instance.PlayEffect(shootParticle,
            gunPointTransform.position, Quaternion.Euler(new Vector3(-barrelRotation.eulerAngles.z, 90, 0f)),
            transform);


        Bullet bullet;
        switch (gunType)
        {
            case GunType.SHOTGUN:
                // The seven pellets, -3 to 3 times 2 degrees, fan from -6 to +6 degrees about the
                // barrel line; each also starts up to 0.5 units ahead of or behind the muzzle
                // along that line.
                for (int pellet = -3; pellet <= 3; pellet++)
                {
                    bullet = bulletManager.GetBullet();
                    // Clearing the parent keeps the bullet from moving with whatever it was
                    // attached to once fired.
                    bullet.transform.SetParent(null);
                    bullet.transform.position = gunPointTransform.position + direction * Random.Range(-0.5f, 0.5f);
                    bullet.transform.localScale = Vector3.one;
                    bullet.Fire(Quaternion.Euler(new Vector3(0, 0, pellet * 2)) * direction);
                }
                break;
            case GunType.GATLIN:
                bullet = bulletManager.GetBullet();
                bullet.transform.SetParent(null);
                // Turning the direction 90 degrees about z gives the line across the barrel, so
                // gatling rounds start up to 0.5 units to either side of the muzzle.
                bullet.transform.position = gunPointTransform.position +
                                            (Quaternion.Euler(new Vector3(0, 0, 90))) * direction *
                                            Random.Range(-0.5f, 0.5f);
                bullet.transform.localScale = Vector3.one;
                bullet.transform.localRotation = barrelRotation;
                bullet.Fire(direction);
                // BulletWhiz is called by name, so renaming it silently stops the delayed sound;
                // shotgun pellets get no whiz.
                Invoke("BulletWhiz", Random.Range(0.5f, 0.9f));
                break;
            default:
                bullet = bulletManager.GetBullet();
                bullet.transform.SetParent(null);
                bullet.transform.position = gunPointTransform.position;
                bullet.transform.localScale = Vector3.one;
                bullet.transform.localRotation = barrelRotation;
                bullet.Fire(direction);
                Invoke("BulletWhiz", Random.Range(0.5f, 0.9f));
                break;
        }



        //총 사운드   
        switch (gunType)
        {
            case GunType.SHOTGUN:
                // The tone comes from a fixed base plus gunId modulo a count per type; for example
                // shotgun gunId 7 gives shotgun_shot_0 + 7 % 3, that is shotgun_shot_1.
                AudioManager.Instance.PlayTone(ToneId.shotgun_shot_0 + gunId % 3);
                break;
            // These offsets rely on the ToneId values of one type being consecutive from its _0
            // member; MAGICGUN gets no tone at all.
            case GunType.GATLIN:
                AudioManager.Instance.PlayTone(ToneId.gatling_shot_0 + gunId % 2);
                break;
            case GunType.ARLMG:
                AudioManager.Instance.PlayTone(ToneId.arlmg_shot_0 + gunId % 6);
                break;
            case GunType.OTHER:
                AudioManager.Instance.PlayTone(ToneId.other_shot_0 + gunId % 16);
                break;
            case GunType.SMG:
                AudioManager.Instance.PlayTone(ToneId.smg_shot_0 + gunId % 4);
                break;
            case GunType.SNIPER:
                AudioManager.Instance.PlayTone(ToneId.sniper_shot_0 + gunId % 6);
                break;
        }
        //===============================================
    }

    private void BulletWhiz()
    {
        AudioManager.Instance.PlayRandomTone(ToneId.bullet1, 10);
    }

    public virtual void Reload()
    {
        // Reached by name from Shoot's Invoke; status stays RELOADING until GunReady refills the
        // magazine.
        animator.Play("reload");
    }
    
    /// <summary>
    /// Ends a reload: ready again with a full magazine. It runs as the reload animation's event.
    /// </summary>
    protected void GunReady()
    {
        gunStatus = GunStatus.READY;
        bulletCount = capacity;
    }

    #endregion
    

    #region 기타
    //플레이어 오른쪽 왼쪽  바라보는 방향 먼저
    public void SetFaceDirection(Direction direction)
    {
        // Only ClipOff reads this, to mirror the ejected clip.
        faceDirection = direction;
    }
    #endregion
}
