using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the small home panels: they open with a short scale-in to their own scale.
/// </summary>
public class BasicPanelAnimationManager : MonoBehaviour
{
    public float openDuration = 0.25f;

    protected virtual void Start()
    {
        Vector3 endScale = transform.localScale;
        transform.localScale = endScale * 0.5f;
        transform.DOScale(endScale, openDuration);
    }
}
