/*
 * Base for fired objects, holding a type, a Rigidbody2D reference, a stored velocity and damage.
 * Velocity only stores and returns a vector and is not applied to the body here; Remove does
 * nothing unless overridden.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public ProjectileType projectileType;

    protected Rigidbody2D rigidBody2D;

    protected Vector3 velocityBase;

    public float damage;

    public Rigidbody2D RigidBody
    {
        get
        {
            return rigidBody2D;
        }
    }

    public Vector3 Velocity
    {
        get
        {
            return velocityBase;
        }
        set
        {
            velocityBase = value;
        }
    }

    public float Damage
    {
        get
        {
            return damage;
        }
    }

    public virtual void Remove(Transform parent = null)
    {
    }
}
