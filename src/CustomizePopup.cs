/*
 * Popup whose Start only runs PopupBase's Start, adding nothing.
 */
using UnityEngine;

public class CustomizePopup : PopupBase {
    protected override void Start()
    {
        base.Start();
    }
}
