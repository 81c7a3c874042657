/*
 * Pushes the Rigidbody2D each physics step with one stick of a player's pad, scaled by _speed.
 * Start looks the pad up once; FixedUpdate skips while _allowControl or Controllers.AreOn is off.
 */
using Rewired;
using UnityEngine;

public enum MovingJoystick { Left, Right }

/// <summary>
/// Pushes the body with one stick of the player's pad, so one pad can drive two things.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class JoystickMovement : MonoBehaviour
{
    public IntReference playerNumber;
    public MovingJoystick _movingJoystick;
    public float _speed = 10f;
    public bool _allowControl = true;

    private Rigidbody2D _rigidbody2D;
    private Player _rewiredPlayer;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // playerNumber is read only here, so later changes to it are ignored.
        _rewiredPlayer = Controllers.GetPlayerController(playerNumber.Value);
    }

    void FixedUpdate()
    {
        if (!_allowControl || !Controllers.AreOn)
        {
            return;
        }

        Vector2 stick = _movingJoystick == MovingJoystick.Left
            ? _rewiredPlayer.GetAxis2D("LeftStickHorizontal", "LeftStickVertical")
            : _rewiredPlayer.GetAxis2D("RightStickHorizontal", "RightStickVertical");
        // This adds force rather than setting velocity, so a held stick keeps accelerating the
        // body. For example, stick (0.5, 0) at speed 10 adds (5, 0) every step.
        _rigidbody2D.AddForce(stick * _speed);
    }
}
