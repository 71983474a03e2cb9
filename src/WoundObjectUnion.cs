/*
 * Serializable set of wound sprites: skull base, eyeball, four blood and five trunk pieces, three
 * limbs, plus the skullExplodeSplaters and trunkExplodeSplaters OrganSplaterObject sets.
 */
using UnityEngine;

/// <summary>
/// Wound art for one WoundType (index into GameData.woundObjectUnionArray).
/// </summary>
[System.Serializable]
public class WoundObjectUnion
{
    public Sprite skullBase;
    public Sprite eyeball;
    public Sprite bloodCharlet0;
    public Sprite bloodCharlet1;
    public Sprite bloodCharlet2;
    public Sprite bloodCharlet3;
    public Sprite trunkCharlet0;
    public Sprite trunkCharlet1;
    public Sprite trunkCharlet2;
    public Sprite trunkCharlet3;
    public Sprite trunkCharlet4;
    public Sprite limb0;
    public Sprite limb1;
    public Sprite limb2;
    public OrganSplaterObject skullExplodeSplaters;
    public OrganSplaterObject trunkExplodeSplaters;
}
