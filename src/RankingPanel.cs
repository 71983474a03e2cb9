/*
 * Ranking panel with no behaviour beyond the base UIBehaviour startup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class RankingPanel : UIBehaviour
{
    protected override void Start()
    {
        base.Start();
    }
}
