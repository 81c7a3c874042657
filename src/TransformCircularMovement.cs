using UnityEngine;

/// <summary>
/// Moves this transform round a circle about where it started; the angle grows by speed each frame.
/// </summary>
public class TransformCircularMovement : MonoBehaviour
{
    public float radius = 0.2f;
    public float speed = 0.02f;

    private Vector3 _center;
    private float _angle;

    void Start()
    {
        _center = transform.localPosition;
    }

    void Update()
    {
        _angle += speed;
        transform.localPosition = _center + new Vector3(Mathf.Cos(_angle), Mathf.Sin(_angle)) * radius;
    }
}
