/*
 * Copies the shared color reference onto this object's camera background once at startup.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraColorFromColorReference : MonoBehaviour
{
    public ColorReference color;

    void Start()
    {
        GetComponent<Camera>().backgroundColor = color.Value;
    }
}
