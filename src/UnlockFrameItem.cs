/*
 * Frame cell that switches to its unlocked sprite and shows a check mark when Init gets true;
 * false leaves the frame as it is.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnlockFrameItem : MonoBehaviour
{
    public Sprite frameSpriteUnlock;
    public Sprite frameSpriteLock;
    public GameObject checkMark;
    public Image frameImg;
    public void Init(bool unlock)
    {
        if (unlock)
        {
            frameImg.sprite = frameSpriteUnlock;
            checkMark.SetActive(true);
        }
    }
}
