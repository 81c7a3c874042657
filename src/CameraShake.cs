/*
 * Jitters or nudges this object's local position for camera-shake effects and returns it to where
 * it stood at Start. Shake sets a flag and an amplitude that Update reads each frame to place the
 * object at a random offset inside a circle, until a timed coroutine clears the flag. SingleShake
 * instead pushes once along a direction and snaps back after a short wait.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    Transform _transform;

    Vector3 _initialPosition;

    bool _isShaking;
    float _amplitude;

    void Start()
    {
        _transform = transform;
        // Every shake ends by returning here, so moving this object after Start is undone when the
        // next shake finishes.
        _initialPosition = _transform.localPosition;
    }

    void Update()
    {
        if (_isShaking)
        {
            // A random point inside a unit circle, scaled by amplitude, offsets x and y only; z
            // keeps its starting value.
            _transform.localPosition = _initialPosition + (Vector3)(UnityEngine.Random.insideUnitCircle * _amplitude);
        }
    }

    public void Shake(float amplitude, float duration)
    {
        StartCoroutine(ShakeCoroutine(amplitude, duration));
    }

    IEnumerator ShakeCoroutine(float amplitude, float duration)
    {
        _amplitude = amplitude;
        _isShaking = true;

        yield return new WaitForSeconds(duration);

        _isShaking = false;
        _transform.localPosition = _initialPosition;
    }

    public void SingleShake(Vector3 direction, float amplitude)
    {
        // Holds the offset for a fixed 0.06 s before snapping back.
        StartCoroutine(SingleShakeCoroutine(direction, amplitude, 0.06f));
    }

    IEnumerator SingleShakeCoroutine(Vector3 direction, float amplitude, float duration)
    {
        // The offset is added to the current position, which may already include a shake offset.
        _transform.localPosition = _transform.localPosition + direction * amplitude;

        yield return new WaitForSeconds(duration);

        _transform.localPosition = _initialPosition;
    }
}
