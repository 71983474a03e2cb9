/*
 * Startup panel with no behaviour beyond the base UIBehaviour startup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class StartupPanel : UIBehaviour
{
    protected override void Start()
    {
        base.Start();
    }
}
