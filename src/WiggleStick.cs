/*
 * Shifts this object from its starting local position toward where the two sticks point together,
 * as the player wiggles them.
 */
using UnityEngine;
using Rewired;
using Prime31;

public class WiggleStick : MonoBehaviour
{
    public IntReference playerNumber;

    public float wiggleDistance = 1f;


    Player _rewiredController;
    Vector3 _originalPosition;

    void Start()
    {
        _rewiredController = Controllers.GetPlayerController(playerNumber.Value);
        _originalPosition = transform.localPosition;
    }

    void Update()
    {
        Vector2 left = _rewiredController.GetAxis2D("LeftStickHorizontal", "LeftStickVertical");
        Vector2 right = _rewiredController.GetAxis2D("RightStickHorizontal", "RightStickVertical");

        Vector3 combined = left + right;
        // Normalizing makes any deflection move the full wiggleDistance. Sticks at rest or
        // pointing opposite ways give zero and bring the object back home.
        combined.Normalize();

        transform.localPosition = _originalPosition + (combined * wiggleDistance);
    }
}
