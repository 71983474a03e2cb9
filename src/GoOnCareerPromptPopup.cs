/*
 * Empty popup component whose Init accepts but ignores its arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoOnCareerPromptPopup : MonoBehaviour
{
    public void Init(int playerid, int gunid, int difficulty)
    {
    }
}
