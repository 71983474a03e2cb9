/*
 * Eases the camera's x toward the player's x plus an offset each frame and keeps y and z. Lerp by
 * deltaTime closes that fraction of the remaining gap.
 */
using UnityEngine;

/// <summary>
/// 相机局部坐标，跟随玩家前进
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public float playerToCenterDistance;

    void Update()
    {
        var playerPos = PlayerRoleController.Instance.playerTransform.position;

        this.transform.position = Vector3.Lerp(this.transform.position,
            new Vector3(playerPos.x + playerToCenterDistance, this.transform.position.y, this.transform.position.z),
            Time.deltaTime);
    }

    void Start()
    {

    }


}
