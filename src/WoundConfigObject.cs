using UnityEngine;

/// <summary>
/// A character's wound setup: the renderers that show wounds, the shots each part takes before it
/// breaks, the blood colour and which WoundObjectUnion supplies the art.
/// </summary>
[System.Serializable]
public class WoundConfigObject
{
    public WoundType woundType;
    public Color bloodColor = Color.red;
    public int HeadShootBullet;
    public int TrunkShootBullet;
    public int ThighShootBullet;
    public int ShankShootBullet;
    public Transform headRootTransform;
    public SpriteRenderer headBaseSpriteRender;
    public SpriteRenderer skullBaseSpriteRender;
    public SpriteRenderer eyeballSpriteRender;
    public SpriteRenderer headSpriteRender0;
    public SpriteRenderer headSpriteRender1;
    public SpriteRenderer headSpriteRender2;
    public SpriteRenderer headSpriteRender3;
    public SpriteRenderer trunkSpriteRender0;
    public SpriteRenderer trunkSpriteRender1;
    public SpriteRenderer trunkSpriteRender2;
    public SpriteRenderer trunkSpriteRender3;
    public SpriteRenderer trunkSpriteRender4;
    public SpriteRenderer frontThighWoundSpriteRender;
    public SpriteRenderer backThighWoundSpriteRender;
    public SpriteRenderer frontShankWoundSpriteRender;
    public SpriteRenderer backShankWoundSpriteRender;
}
