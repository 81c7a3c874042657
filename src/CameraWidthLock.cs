/*
 * Sets an orthographic camera's size at startup so that exactly _width world units fit across the
 * screen, whatever its aspect ratio.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraWidthLock : MonoBehaviour
{
    public float _width = 16;

    void Start()
    {
        var camera = GetComponent<Camera>();

        if (camera.orthographic)
        {
            // Size is half the height, which is half the width times height over width. Example:
            // 16 wide on 1920x1080 gives 8 x 0.5625 = 4.5. The float cast avoids integer division.
            camera.orthographicSize = (_width / 2) * ((float)Screen.height / Screen.width);
        }
        else
        {
            Debug.Log("Camera isn't orthographic, can't change its orthographic size");
        }
    }
}
