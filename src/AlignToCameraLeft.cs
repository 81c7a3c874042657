/*
 * Places this object at the main camera's left-edge midpoint once, at start.
 */
using UnityEngine;

public class AlignToCameraLeft : MonoBehaviour
{
    void Start()
    {
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0,0.5f));
    }
}
