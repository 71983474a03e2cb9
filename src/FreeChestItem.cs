/*
 * Serializable free-chest entry: type, id, coin count, sprite and tag.
 */
using UnityEngine;

[System.Serializable]
public class FreeChestItem
{
    public FreeChestItemType type;
    public int id;
    public int coinCount;
    public Sprite profile;
    public string tag;
}
