using UnityEngine;

/// <summary>
/// One character in the selection carousel: a lock mark while locked, and a larger scale while it
/// is the selected item.
/// </summary>
public class PlayerItemManager : MonoBehaviour
{
    public int index;
    public bool isLocked;

    public float selectedScale = 1.2f;
    public float unSelectedScale = 1f;

    public void Init(bool unlocked)
    {
        isLocked = !unlocked;
        Transform lockTransform = transform.Find("lock");
        if (lockTransform != null)
        {
            lockTransform.gameObject.SetActive(!unlocked);
        }
    }

    public void OnSelected()
    {
        transform.localScale = Vector3.one * selectedScale;
    }

    public void OnUnSelected()
    {
        transform.localScale = Vector3.one * unSelectedScale;
    }
}
