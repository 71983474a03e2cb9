using UnityEngine;

/// <summary>
/// A fired bullet. Update alone moves it (straight, at Velocity); its body gets no velocity, which
/// the engine would add a second time. It flies until it hits a body, which removes it, or its
/// lifetime runs out.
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
