using UnityEngine;

/// <summary>
/// Plays effects by type. Each effect is the prefab Prefab/Effect/&lt;type&gt;; where none is there,
/// a blank object named after the type stands in for the missing art.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public enum EffectType
    {
        PistolFire,
        ShotgunFire,
        SideAutoFire,
        SniperFire,
        SMGAutoFire,
        MachineGunAutoFire,
        SmokyFire,
        BloodSplaterLow,
        BloodSplaterMedium,
        BloodSplaterHigh,
        BloodSplaterSuperHigh,
        BloodExplode,
        BloodSpray1,
        Paticle_bodyBlood,
        partical_bottle_broken,
        AddCoin,
        Claim,
        OnClick,
        ItemChose,
        unlockPlayer,
        UI_Victory_Firework,
        VictoryFirework
    }

    public static EffectManager Instance;

    // Seconds an auto-destroyed effect stays.
    public float effectLifeTime = 2f;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public GameObject PlayEffect(EffectType type, Vector3 position)
    {
        return PlayEffect(type, position, Quaternion.identity, null, true);
    }

    public GameObject PlayEffect(EffectType type, Vector3 position, Quaternion rotation, Transform parent = null, bool autoDestroy = true)
    {
        GameObject prefab = Resources.Load("Prefab/Effect/" + type) as GameObject;
        GameObject effect;
        if (prefab != null)
        {
            effect = Instantiate(prefab);
        }
        else
        {
            effect = new GameObject(type.ToString());
        }

        if (parent != null)
        {
            effect.transform.SetParent(parent);
        }
        effect.transform.position = position;
        effect.transform.rotation = rotation;

        if (autoDestroy)
        {
            Destroy(effect, effectLifeTime);
        }
        return effect;
    }

    /// <summary>
    /// Same as PlayEffect, with every sprite of the effect tinted in the blood colour.
    /// </summary>
    public GameObject PlayBloodEffect(EffectType type, Vector3 position, Quaternion rotation, Color color, Transform parent = null)
    {
        GameObject effect = PlayEffect(type, position, rotation, parent, true);
        SpriteRenderer[] renderers = effect.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].color = color;
        }
        return effect;
    }
}
