using UnityEngine;

/// <summary>
/// A fired bullet. It flies on its own in Update (straight, at Velocity) until it hits a body,
/// which removes it, or its lifetime runs out.
/// </summary>
public class Bullet : Projectile
{
    // World units per second.
    public float speed = 60f;

    // Seconds a bullet flies before it goes away.
    public float lifeTime = 2f;

    private bool fired;

    public void Fire(Vector3 direction)
    {
        if (rigidBody2D == null)
        {
            rigidBody2D = GetComponent<Rigidbody2D>();
        }

        Velocity = direction.normalized * speed;
        transform.rotation = Quaternion.FromToRotation(Vector3.right, direction);
        if (rigidBody2D != null)
        {
            rigidBody2D.velocity = new Vector2(velocityBase.x, velocityBase.y);
        }

        fired = true;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (fired)
        {
            transform.position += velocityBase * Time.deltaTime;
        }
    }

    /// <summary>
    /// A bullet that hit something is spent.
    /// </summary>
    public override void Remove(Transform parent = null)
    {
        fired = false;
        Destroy(gameObject);
    }
}
