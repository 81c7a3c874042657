/*
 * Sets this object's active state once at startup from the shared bool reference, so later changes
 * to that value are not picked up here.
 */
using UnityEngine;

public class ActiveFromReferenceBool : MonoBehaviour
{
    public BoolReference active;

    void Start()
    {
        gameObject.SetActive(active.Value);
    }
}
