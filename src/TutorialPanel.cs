/*
 * Tutorial panel with no behaviour beyond the base UIBehaviour startup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialPanel : UIBehaviour
{

    protected override void Start()
    {
        base.Start();
    }
}
