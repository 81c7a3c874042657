/*
 * Handles one food item's life. It pulses when a hand comes near, turns light while grabbed and
 * heavy when let go, and drops into a touching mouth once that mouth is empty. Inside the mouth it
 * turns static, loses its collider and draws only inside the mask. Each Chew spawns tinted
 * particles and uses up one chew, and the last one hands the stomach points to the mouth and
 * destroys the food.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
[SelectionBase]
public class FoodLogic : MonoBehaviour
{
    [Header("Food properties")]
    [Range(1, 100)]
    public int _stomachPoints = 1;
    [Range(0.3f, 1f)]
    public float _handSpeedReduction;
    [Range(1, 15)]
    public int _chews = 5;
    [SerializeField]
    private GameObject _chewParticles;
    [SerializeField]
    private Color _chewParticleColor;

    [Header("Animation")]
    public float _pulseTime = 0.3f;
    public AnimationCurve _pulseScale;
    public Transform imageTransform;

    public SpriteRenderer _foodSpriteRenderer;

    private Rigidbody2D _rigidbody2D;
    private Collider2D _collider2D;
    private Vector3 _originalImageScale;

    /// <summary>
    /// _touchingMouth follows the trigger overlap; _insideMouth is set once the food has been
    /// placed in a mouth and is what Chew reports to.
    /// </summary>
    private MouthLogic _touchingMouth;
    private MouthLogic _insideMouth;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _collider2D = GetComponent<Collider2D>();
        _originalImageScale = imageTransform.localScale;
        _touchingMouth = null;
        _insideMouth = null;
    }

    public int GetStomachPointWorth()
    {
        return _stomachPoints;
    }

    public float GetHandSpeedReductionPercent()
    {
        return _handSpeedReduction;
    }

    public void Move(Vector2 force)
    {
        _rigidbody2D.AddForce(force);
    }

    public void Pulse()
    {
        StopAllCoroutines();
        StartCoroutine(PulseCoroutine());
    }

    IEnumerator PulseCoroutine()
    {
        // Restarting from the original scale keeps a pulse cut short by Pulse from leaving the
        // image stretched.
        imageTransform.localScale = _originalImageScale;
        float timer = 0;

        while (timer < _pulseTime)
        {
            // With _pulseTime 0.3 and timer 0.15, the curve is read at 0.5, and that value
            // multiplies the original scale.
            imageTransform.localScale = _originalImageScale * _pulseScale.Evaluate(timer / _pulseTime);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        imageTransform.localScale = _originalImageScale;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Mouth"))
        {
            _touchingMouth = collision.GetComponent<MouthLogic>();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.CompareTag("Mouth"))
        {
            _touchingMouth = null;
        }
    }

    // Called when the hand stops being held
    public void OnRelease()
    {
        PutInMouth();
    }

    void Update()
    {
        // Checking every frame lets food resting on a mouth drop in as soon as that mouth becomes
        // empty.
        PutInMouth();
    }

    void PutInMouth()
    {
        if (_touchingMouth != null && _touchingMouth.IsEmpty())
        {
            _insideMouth = _touchingMouth;

            transform.position = _touchingMouth.transform.position;
            _touchingMouth.PutFoodInMouth(this);
            _foodSpriteRenderer.sortingLayerName = "Action";
            _foodSpriteRenderer.sortingOrder = 3;
            _foodSpriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            // A static body and a disabled collider pin the food in the mouth and stop it from
            // taking part in triggers.
            _rigidbody2D.bodyType = RigidbodyType2D.Static;
            _collider2D.enabled = false;
        }
    }

    public void Grab()
    {
        _rigidbody2D.mass = 1;
    }

    public void Release()
    {
        _rigidbody2D.mass = 10f;
    }

    public bool CanBeGrabbed()
    {
        // Food already in a mouth cannot be picked up again.
        return !_insideMouth;
    }

    public void Chew()
    {
        GameObject chewParticles = Instantiate(_chewParticles, transform.position, Quaternion.identity);
        ParticleSystem ps = chewParticles.GetComponent<ParticleSystem>();
        if(ps)
        {
            var main = ps.main;
            main.startColor = _chewParticleColor;
        }
        _chews--;

        if (_chews <= 0)
        {
            // With _chews at 5, the fifth Chew reaches zero and finishes eating.
            _insideMouth.FinishEating(_stomachPoints);
            Destroy(gameObject);
        }
    }
}
