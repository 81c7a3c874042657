/*
 * Feeds the body's squared speed to the animator and flips the images horizontally to face the
 * direction of travel.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CropChopCropAnimation : MonoBehaviour
{
    public Animator animator;
    public Transform imagesTransform;

    private Rigidbody2D _rigidbody2D;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        animator.SetFloat("Velocity", _rigidbody2D.velocity.sqrMagnitude);

        Vector3 newScale = imagesTransform.localScale;
        // Only a clearly positive x velocity faces right; standing still or moving left faces
        // left.
        if (_rigidbody2D.velocity.x > Mathf.Epsilon)
        {
            newScale.x = 1;
        }
        else
        {
            newScale.x = -1;
        }
        imagesTransform.localScale = newScale;
    }
}
