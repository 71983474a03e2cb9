/*
 * Serializable character entry extending PurchaseObject: name, description, unlock terms, sprite
 * and prefab.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfo : PurchaseObject
{
    public string name;
    public string destription;
    public bool female;
    public bool forReward;
    public int unlockAdsAmout;
    public int fundRequirement;
    public Sprite profileSprite;
    public GameObject playerPrefab;
}
