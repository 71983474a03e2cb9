using UnityEngine;

/// <summary>
/// Makes the bullets of one gun, from the prefab Prefab/Bullet/&lt;bulletType&gt; or a blank object
/// where no art is there.
/// </summary>
public class BulletManager : MonoBehaviour
{
    private PlayerRole playerType;
    private GunType gunType;
    private BulletType bulletType;
    private float damage;
    private GameObject bulletPrefab;

    public void Init(PlayerRole playerType, GunType gunType, BulletType bulletType, float damage)
    {
        this.playerType = playerType;
        this.gunType = gunType;
        this.bulletType = bulletType;
        this.damage = damage;
        bulletPrefab = Resources.Load("Prefab/Bullet/" + bulletType) as GameObject;
    }

    public Bullet GetBullet()
    {
        GameObject bulletObject;
        if (bulletPrefab != null)
        {
            bulletObject = Instantiate(bulletPrefab);
        }
        else
        {
            bulletObject = new GameObject("Bullet");
        }
        bulletObject.name = playerType + "_" + gunType + "_Bullet";

        // Both sides' bullets fly on the bullet layer; the fighters' bodies sit on their own
        // layers (body_player, body_enemy).
        bulletObject.layer = LayerMask.NameToLayer("bullet");

        // The body goes on before the Bullet, so the Bullet finds it.
        Rigidbody2D body = bulletObject.GetComponent<Rigidbody2D>();
        if (body == null)
        {
            body = bulletObject.AddComponent<Rigidbody2D>();
        }
        body.gravityScale = 0f;
        body.isKinematic = true;

        Bullet bullet = bulletObject.GetComponent<Bullet>();
        if (bullet == null)
        {
            bullet = bulletObject.AddComponent<Bullet>();
        }
        bullet.projectileType = ProjectileType.Bullet;
        bullet.damage = damage;
        return bullet;
    }
}
