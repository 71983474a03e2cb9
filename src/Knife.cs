/*
 * Knife projectile that fetches its Rigidbody2D in Start and carries hit and fall-on-ground
 * callbacks.
 */
using UnityEngine;

public class Knife : Projectile {
    public System.Action hitCallback;
    public System.Action fallOnGroundCallback;

    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
    }
	void OnCollisionEnter2D(Collision2D collider)
	{
        Projectile projectile = collider.gameObject.GetComponent<Projectile>();

        if(projectile != null && projectile.projectileType != ProjectileType.Ground)
        {
        }
    }
}
