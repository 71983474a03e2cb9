/*
 * Bottle projectile that is made kinematic on each enable and becomes dynamic and unparented when
 * FallOnGround is called. Remove plays the broken-bottle particle effect where it stands and
 * destroys it. In ShotThrowBottleMode, Start turns on its child Trail object.
 */
using UnityEngine;

public class Bottle : Projectile {

    public System.Action brokenCallback;

    public bool isKinematic;

    void Update()
    {
        switch (DataCenter.CurentGameMode)
        {
            case GameMode.SwingBottleMode:
                {
                    break;
                }
        }
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        Projectile projectile = collider.gameObject.GetComponent<Projectile>();

        if (projectile != null && projectile.projectileType != ProjectileType.Ground)
        {
        }

    }

    public void FallOnGround()
    {
        isKinematic = false;
        rigidBody2D.isKinematic = false;
        // Detaching from the parent lets the now dynamic body move in world space on its own.
        transform.SetParent(null);
    }

    public override void Remove(Transform parent = null)
    {
        EffectManager.Instance.PlayEffect(EffectManager.EffectType.partical_bottle_broken, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void OnEnable()
    {
        isKinematic = true;
        // OnEnable runs before Start, so on the first enable rigidBody2D may not be fetched yet.
        // The check skips the body in that case.
        if (rigidBody2D != null)
        {
            rigidBody2D.isKinematic = true;
        }
    }

    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        if (DataCenter.CurentGameMode == GameMode.ShotThrowBottleMode)
        {
            // Requires a direct child named Trail, because Find returns null otherwise and
            // .gameObject would then throw.
            transform.Find("Trail").gameObject.SetActive(true);
        }
    }
}
