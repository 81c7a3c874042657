/*
 * Lets one player swing a cutter. A trigger or bumper press on the chosen side fires the swing
 * animation and an impulse along that side's stick, then blocks further swings for cutCooldown
 * seconds. Any WheatLogic that enters this object's trigger is cut and credited to playerNumber.
 */
using System.Collections;
using Prime31.MessageKit;
using UnityEngine;
using Rewired;

public class WheatCutController : MonoBehaviour
{
    public enum Joystick { Left, Right }

    public IntReference playerNumber;
    public Joystick joystick;

    public Animator attackAnimator;

    [Space]
    public Rigidbody2D rb2d;
    public float cutForce;
    public float cutCooldown = 1;

    Player _playerController;
    /// <summary>
    /// False from a swing until its cooldown ends.
    /// </summary>
    bool _canCut;

    void Start()
    {
        // The player is fetched through Controllers rather than from ReInput directly.
        _playerController = Controllers.GetPlayerController(playerNumber.Value);
        _canCut = true;
    }

    void Update()
    {
        // Input is ignored while controllers are off or a cooldown is running.
        if (!Controllers.AreOn || !_canCut)
        {
            return;
        }

        if (joystick == Joystick.Left)
        {
            if (_playerController.GetButtonDown("LeftTrigger") || _playerController.GetButtonDown("LeftBumper"))
            {
                Swing(_playerController.GetAxis2D("LeftStickHorizontal", "LeftStickVertical"));
            }
        }
        else if (joystick == Joystick.Right)
        {
            if (_playerController.GetButtonDown("RightTrigger") || _playerController.GetButtonDown("RightBumper"))
            {
                Swing(_playerController.GetAxis2D("RightStickHorizontal", "RightStickVertical"));
            }
        }
    }

    void Swing(Vector2 direction)
    {
        _canCut = false;
        attackAnimator.SetTrigger("Swing");
        // A centred stick normalizes to zero, so the swing then adds no force; Impulse applies the
        // whole push at once.
        rb2d.AddForce(cutForce * direction.normalized, ForceMode2D.Impulse);
        StartCoroutine(CutCooldownCoroutine());
    }

    /// <summary>
    /// Cutting on contact is not gated by _canCut or by a swing, so any overlap cuts ready wheat.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        var wheat = collision.GetComponent<WheatLogic>();
        // Unity's bool conversion treats a missing or destroyed component as false.
        if (wheat)
        {
            wheat.CutWheat(playerNumber.Value);
        }
    }

    IEnumerator CutCooldownCoroutine()
    {
        yield return new WaitForSeconds(cutCooldown);
        _canCut = true;
    }
}
