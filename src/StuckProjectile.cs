/*
 * Projectile that sticks into a target. Start caches its body, sprite and polygon collider and
 * plays a random tone from eat_0 upward. Remove destroys the collider and rigidbody so physics
 * stops acting on it, parents it to the given transform, points it at that parent and hides its
 * trail.
 */
using UnityEngine;

public class StuckProjectile : Projectile
{
    public System.Action hitCallback;
    public GameObject trailObject;

    private SpriteRenderer spriteRenderer;
    private PolygonCollider2D pCollider;

    private bool deActive;

    private static float[] positionYArray = { -2.42f, -2.24f, -2.0f };

    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();

        spriteRenderer = GetComponent<SpriteRenderer>();
        pCollider = GetComponent<PolygonCollider2D>();

        // With AudioManager2 this plays eat_0 plus Random.Range(0, 4), so one of four consecutive
        // tones.
        AudioManager.Instance.PlayRandomTone(ToneId.eat_0, 4);
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        Projectile projectile = collider.gameObject.GetComponent<Projectile>();

        if (projectile != null && projectile.projectileType != ProjectileType.Ground)
        {
        }
    }

    public SpriteRenderer Sprite
    {
        get { return spriteRenderer; }
    }

    /// <summary>
    /// parent must not be null despite its default, since its position is read below.
    /// </summary>
    public override void Remove(Transform parent = null)
    {
        Destroy(pCollider);
        Destroy(rigidBody2D);

        transform.SetParent(parent);
        // Turns the object's up axis toward the parent's origin in world space, before its
        // position changes.
        transform.rotation = Quaternion.FromToRotation(Vector3.up, parent.position - transform.position);
        // Sets the local position to 0.7 times the world offset. For example, an offset of (1, 0,
        // 0) becomes a local (0.7, 0, 0), which is 30% nearer the parent's origin when the parent
        // has unit scale and no rotation.
        transform.localPosition = (transform.position - parent.position) * 0.7f;
        transform.localScale = Vector3.one;
        trailObject.SetActive(false);
    }
}
