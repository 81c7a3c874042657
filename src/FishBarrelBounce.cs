/*
 * Pushes two touching barrel bodies apart and plays a short scale pulse on each one that is hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Toolbox;

public class FishBarrelBounce: MonoBehaviour {

    public float bounceForce = 10f;

    private Rigidbody2D _rigidbody2D;
    /// <summary>
    /// Captured in Start, so each pulse scales from the resting size and never from a mid-pulse
    /// size.
    /// </summary>
    private Vector3 _originalScale;

    public Transform imageTransform;
    public AnimationCurve pulseCurve;
    public float pulseTime = 0.35f;

// MonoBehaviour methods

	void Start () {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _originalScale = transform.localScale;
	}

    void OnCollisionEnter2D(Collision2D collision) {
        FishBarrelBounce otherBounce = collision.gameObject.GetComponent<FishBarrelBounce>();
        if (_rigidbody2D && otherBounce != null) {
            // Impulse along the line from the other body's center to this one; each side of the
            // contact gets its own callback and pushes itself away.
            _rigidbody2D.AddForce((transform.position - collision.transform.position).normalized * bounceForce, ForceMode2D.Impulse);

            // start bounce in animation
            StopAllCoroutines();
            StartCoroutine(PulseCoroutine());
        }
    }

// Private methods

    System.Collections.IEnumerator PulseCoroutine() {
        float timer = 0f;
        while (timer < pulseTime) {
            // The curve is sampled from 0 toward 1 over pulseTime, once per physics step.
            transform.localScale = _originalScale * pulseCurve.Evaluate(timer / pulseTime);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        // The loop exits before sampling the curve at 1, so the resting scale is restored
        // explicitly.
        transform.localScale = _originalScale;
    }

}
