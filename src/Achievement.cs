/*
 * Serializable pair of a sprite and a count.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public Sprite profile;
    public int count;
}
