/*
 * Forwards animation events to the owner's callbacks. Most methods pass a fixed AnimationEventType
 * to animationCallback, the two throw events go to throwWeapenCallback, and the home-scene shoot
 * start and end pass true and false to shootInHomeSceneCallabck. No callback is null-checked, so
 * each must be set before a clip fires its event.
 */
using UnityEngine;

public class PlayerAnimatorRoot : MonoBehaviour
{
    public System.Action<AnimationEventType> animationCallback;
    public System.Action<AnimationEventType> throwWeapenCallback;
    public System.Action<bool> shootInHomeSceneCallabck;

    /// <summary>
    /// Private but still reachable, because Unity animation events look up methods by name on the
    /// animated object's components.
    /// </summary>
    private void HeadShotOver()
    {
        animationCallback(AnimationEventType.HeadShot);
    }

    private void HeadShotBackOver()
    {
        animationCallback(AnimationEventType.HeadShotBack);
    }

    private void TrunkDownShot()
    {
        animationCallback(AnimationEventType.TrunkDownShot);
    }

    private void TrunkShotDown()
    {
        animationCallback(AnimationEventType.TrunkShotDown);
    }

    private void TrunkShotDown_back()
    {
        animationCallback(AnimationEventType.TrunkShotDownBack);
    }

    /// <summary>
    /// Passes true at the start of the home-scene shot, and HomeSceneShootEnd passes false, so the
    /// receiver can track when the shot is in progress.
    /// </summary>
    private void HomeSceneShootStart()
    {
        shootInHomeSceneCallabck(true);
    }

    private void KneelShotBack()
    {
        animationCallback(AnimationEventType.KneelShotBack);
    }

    private void KneelShot()
    {
        animationCallback(AnimationEventType.KneelShot);
    }

    private void ThrowWeapenOut()
    {
        throwWeapenCallback(AnimationEventType.ThrowWeapenOut);
    }

    private void ShankShot()
    {
        animationCallback(AnimationEventType.ShankShot);
    }

    private void HomeSceneShootEnd()
    {
        shootInHomeSceneCallabck(false);
    }

    private void TrunkUpShot()
    {
        animationCallback(AnimationEventType.TrunkUpShot);
    }

    private void StandUp()
    {
        animationCallback(AnimationEventType.StandUp);
    }

    private void ShankShot_back()
    {
        animationCallback(AnimationEventType.ShankShotBack);
    }

    private void ThighShot()
    {
        animationCallback(AnimationEventType.ThighShot);
    }

    private void ThrowWeapenStart()
    {
        throwWeapenCallback(AnimationEventType.ThrowWeapenStart);
    }
}
