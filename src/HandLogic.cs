/*
 * Moves a player's hand by force and carries the food it holds. Triggers keep a list of food in
 * range and pulse each new one. Grab closes the hand and takes the nearest grabbable food; Release
 * opens it and lets the food try to enter a mouth before letting it go.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class HandLogic : MonoBehaviour
{
    public float _speed;

    public Sprite _handOpenSprite;
    public Sprite _handClosedSprite;

    public AudioSource _playerAudioSource;
    public AudioClip _grabSound;
    public AudioClip _releaseSound;

    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer _spriteRenderer;

    private List<FoodLogic> _foodInRange;

    private FoodLogic _grabbedFood;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        _foodInRange = new List<FoodLogic>();

        _grabbedFood = null;
    }

    public void MoveHand(Vector2 force)
    {
        // Inputs under 0.1 are ignored and those over 0.8 become full length, so 0.5 moves at half
        // speed and 0.9 at full speed.
        if (force.magnitude < 0.1)
        {
            return;
        }
        if (force.magnitude > 0.8)
        {
            force.Normalize();
        }

        Vector2 relForce = force * _speed;

        if(_grabbedFood != null)
        {
            // Held food scales the force by its reduction value, and the same force is applied to
            // the food so both move together.
            relForce *= _grabbedFood.GetHandSpeedReductionPercent();
        }

        _rigidbody2D.AddForce(relForce);

        if(_grabbedFood != null)
        {
            _grabbedFood.Move(relForce);
        }

        if(_rigidbody2D.velocity.sqrMagnitude > Mathf.Epsilon)
        {
            // Turns the hand so its up direction points along its velocity.
            transform.eulerAngles = new Vector3(0f, 0f, Vector2.SignedAngle(Vector2.up, _rigidbody2D.velocity));
        }
    }

    public void Grab()
    {
        _spriteRenderer.sprite = _handClosedSprite;

        FoodLogic targetFood = null;

        foreach(FoodLogic food in _foodInRange)
        {
            if(food.CanBeGrabbed())
            {
                // Takes the closest grabbable food; food already in a mouth is skipped.
                if (targetFood == null || Vector2.Distance(food.transform.position, transform.position) < Vector2.Distance(targetFood.transform.position, transform.position))
                {
                    targetFood = food;
                }
            }
        }

        _grabbedFood = targetFood;

        if(_grabbedFood != null)
        {
            _playerAudioSource.PlayOneShot(_grabSound);
            _grabbedFood.Grab();
        }
    }

    public void Release()
    {
        _spriteRenderer.sprite = _handOpenSprite;

        if(_grabbedFood != null)
        {
            // OnRelease lets the food drop into a touching empty mouth; Release then restores its
            // heavy mass.
            _grabbedFood.OnRelease();
            _grabbedFood.Release();
            _grabbedFood = null;
            _playerAudioSource.PlayOneShot(_releaseSound);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        FoodLogic foodLogic = collision.GetComponent<FoodLogic>();

        if(foodLogic && !_foodInRange.Contains(foodLogic))
        {
            foodLogic.Pulse();
            _foodInRange.Add(foodLogic);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        FoodLogic foodLogic = collision.GetComponent<FoodLogic>();

        if (foodLogic)
        {
            _foodInRange.Remove(foodLogic);
        }

        // Food that leaves range while held is dropped without OnRelease and without the open-hand
        // sprite, so it does not enter a mouth here.
        if(foodLogic == _grabbedFood && _grabbedFood != null)
        {
            _grabbedFood.Release();
            _grabbedFood = null;
        }
    }
}
