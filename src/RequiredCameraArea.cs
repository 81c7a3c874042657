/*
 * Centres an orthographic camera on requiredArea at startup and enlarges its size until the whole
 * rectangle is visible, checking height first and then width. It only ever grows the size. It also
 * draws the area as a gizmo when selected in the editor.
 */
using UnityEngine;

public class RequiredCameraArea : MonoBehaviour
{
    public Rect requiredArea = new Rect(-1, -1, 2, 2);
    public Camera viewCamera;

    // Use this for initialization
    void Start()
    {
        // Falls back to Camera.main when no camera is assigned.
        if (viewCamera == null)
            viewCamera = Camera.main;

        if (!viewCamera.orthographic)
        {
            Debug.LogWarning("Can only constrain orthographic cameras");
            return;
        }

        Vector3 newCameraPosition = requiredArea.center;
        // Keeps the camera's depth, which the Vector2 centre would otherwise set to zero.
        newCameraPosition.z = viewCamera.transform.position.z;
        viewCamera.transform.position = newCameraPosition;

        if (viewCamera.orthographicSize < requiredArea.height / 2)
        {
            viewCamera.orthographicSize = requiredArea.height / 2;
        }

        // Width fits once size times aspect reaches half the width. Example: an 8-by-2 area at
        // aspect 2 gives size 1 after the height step; 1 x 2 < 4, so the size becomes 2.
        if (viewCamera.orthographicSize * viewCamera.aspect < requiredArea.width / 2)
        {
            viewCamera.orthographicSize = (requiredArea.width / 2) * (1 / viewCamera.aspect);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 1, 1, 0.5f);
        // Half-transparent white box over the required area.
        Gizmos.DrawCube(requiredArea.center, requiredArea.size);
    }
}
