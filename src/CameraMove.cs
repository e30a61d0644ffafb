/*
 * Keeps the main camera's x on the player's x, clamped to per-place limits, and leaves y and z
 * alone. While the fixed flag is set the camera does not move. SetCameraByPlace supplies the
 * limits and the flag.
 */
using UnityEngine;

/// <summary>
/// 主摄像机：不固定时跟随主角，限制在地点的范围内
/// </summary>
public class CameraMove : MonoBehaviour
{
    bool isCameraFix = true;
    float cameraMaxX, cameraMinX;

    public void SetCameraByPlace(bool isCameraFix, float cameraMaxX, float cameraMinX)
    {
        this.isCameraFix = isCameraFix;
        this.cameraMaxX = cameraMaxX;
        this.cameraMinX = cameraMinX;
    }

    private void Update()
    {
        if (!isCameraFix)
        {
            float x = Player.Instance.transform.position.x;
            // Example: with max 10 and min -10, a player at x 14 puts the camera at 10.
            if (x > cameraMaxX)
            {
                x = cameraMaxX;
            }
            if (x < cameraMinX)
            {
                x = cameraMinX;
            }
            transform.position = new Vector3(x, transform.position.y, transform.position.z);
        }
    }
}
