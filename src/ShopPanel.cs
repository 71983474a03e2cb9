/*
 * Shop panel with no behaviour beyond the base UIBehaviour startup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopPanel : UIBehaviour
{
    protected override void Start()
    {
        base.Start();
    }
}
