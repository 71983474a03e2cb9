/*
 * Serializable tip: an icon and the localization key of its text.
 */
using UnityEngine;

[System.Serializable]
public class FightTipsObject
{
    public Sprite icon;
    // Localization key.
    public string textTips;
}
