/*
 * Applies the shared colour reference to this object's SpriteRenderer once, when it starts.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ColorFromReference : MonoBehaviour
{
    public ColorReference colorReference;

    void Start()
    {
        GetComponent<SpriteRenderer>().color = colorReference.Value;
    }
}
