/*
 * Serializable gun entry extending PurchaseObject: name, type, bullet kind, firing stats, unlock
 * terms, sprite and prefab.
 */
using UnityEngine;

[System.Serializable]
public class GunInfo : PurchaseObject
{
    public string gunName;
    public GunType gunType;
    public BulletType bulletType;
    public float damage;
    public float fireRate;
    public float recoil;
    public float weight;
    public int capacity;
    public int bulletPerShoot;
    public int unlockAdsAmout;
    public bool forReward;
    public Sprite profileSprite;
    public GameObject gunPrefab;
}
