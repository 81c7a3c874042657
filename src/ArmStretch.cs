using UnityEngine;

public class ArmStretch : MonoBehaviour
{
    public Transform armTransform;
    public Transform handTransform;

    // evaluates to the amount of stretch the piece should have based on distance
    [Tooltip("The amount of stretch the last arm piece should have based on the distance of the hand from the arm base")]
    public AnimationCurve stretch;

    private Transform _transform;

    void Start()
    {
        _transform = transform;
    }

    void Update()
    {
        Vector3 newScale = _transform.localScale;
        // Only the x scale comes from the curve, keyed by the world distance from arm base to
        // hand. y and z stay unchanged.
        newScale.x = stretch.Evaluate(Vector2.Distance(armTransform.position, handTransform.position));
        _transform.localScale = newScale;
    }
}
