/*
 * Drives a farmer's run animation and facing from its Rigidbody2D velocity and lets one Rewired
 * player trigger a pluck. Animation and facing update every frame. Trigger or bumper input on the
 * configured side is read only while Controllers.AreOn, and a pluck stops the body and fires the
 * animation.
 */
using Rewired;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class FarmerLogic : MonoBehaviour
{
    public enum Side { Left, Right }

    public IntReference playerNumber;
    public Animator farmerAnimator;

    /// <summary>
    /// Chooses which trigger and bumper pair, left or right, this farmer answers to.
    /// </summary>
    public Side side;

    Rigidbody2D _rigidbody2D;
    Player _rewiredPlayer;
    Transform _transform;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // The Rewired player id is taken straight from playerNumber.
        _rewiredPlayer = ReInput.players.GetPlayer(playerNumber.Value);
        _transform = transform;
    }

    void Update()
    {
        // This is squared speed, not speed; Abs changes nothing because the value is never
        // negative.
        var runSpeed = Mathf.Abs(_rigidbody2D.velocity.SqrMagnitude());
        farmerAnimator.SetFloat("RunSpeed", runSpeed);
        // Lerp clamps its fraction, so the multiplier runs from 0.3 at rest to 1 once squared
        // speed reaches 15; at 7.5 it is 0.65.
        farmerAnimator.SetFloat("SpeedMultiplier", Mathf.Lerp(0.3f, 1, runSpeed / 15));

        // Horizontal speed within plus or minus 0.5 keeps the last facing, so small drift does not
        // flip the sprite.
        if (_rigidbody2D.velocity.x > 0.5f)
        {
            var scale = _transform.localScale;
            scale.x = Mathf.Abs(scale.x);
            _transform.localScale = scale;
        }
        else if (_rigidbody2D.velocity.x < -0.5f)
        {
            var scale = _transform.localScale;
            scale.x = -Mathf.Abs(scale.x);
            _transform.localScale = scale;
        }

        // Animation and facing still update when controllers are off; only plucking is skipped.
        if (!Controllers.AreOn)
        {
            return;
        }

        if (side == Side.Left)
        {
            if (_rewiredPlayer.GetButtonDown("LeftTrigger") || _rewiredPlayer.GetButtonDown("LeftBumper"))
            {
                Pluck();
            }
        }
        else
        {
            if (_rewiredPlayer.GetButtonDown("RightTrigger") || _rewiredPlayer.GetButtonDown("RightBumper"))
            {
                Pluck();
            }
        }
    }

    void Pluck()
    {
        // Zeroes the velocity so the pluck begins from a standstill.
        _rigidbody2D.velocity = Vector2.zero;
        farmerAnimator.SetTrigger("Pluck");
    }
}
