/*
 * Swings a player's hammer. Start must run first, because it fetches the pad's Rewired player that
 * Update reads. While Controllers.AreOn and no cooldown runs, a button-down on A or either trigger
 * sets the Swing trigger and starts a coroutine that blocks swings for swingCooldown seconds.
 * HammersCollided is called from outside on a clash; it sets Clash and rumbles the pad, whatever
 * the cooldown.
 */
using System.Collections;
using UnityEngine;
using Rewired;

public class MochiSwingHammer : MonoBehaviour
{
    public IntReference playerNumber;
    public Animator hammerAnimator;

    [Space]
    public float swingCooldown = 0.6f;

    private Player _rewiredPlayer;
    private bool _canSwing;

    void Start()
    {
        _rewiredPlayer = Controllers.GetPlayerController(playerNumber.Value);
        _canSwing = true;
    }

    void Update()
    {
        // One swing per press, then swings are blocked for swingCooldown seconds.
        if (Controllers.AreOn && _canSwing)
        {
            if (_rewiredPlayer.GetButtonDown("A") ||
                _rewiredPlayer.GetButtonDown("RightTrigger") ||
                _rewiredPlayer.GetButtonDown("LeftTrigger"))
            {
                hammerAnimator.SetTrigger("Swing");
                StartCoroutine(SwingCooldownCoroutine());
            }
        }
    }

    IEnumerator SwingCooldownCoroutine()
    {
        // _canSwing stays false from the press until the wait ends, so extra presses in between
        // are ignored rather than queued.
        _canSwing = false;
        yield return new WaitForSeconds(swingCooldown);
        _canSwing = true;
    }

    /// <summary>
    /// Called by MochiHammerCollide when this hammer meets another.
    /// </summary>
    public void HammersCollided()
    {
        hammerAnimator.SetTrigger("Clash");
        Controllers.RumbleController(playerNumber.Value, 0.5f, 0.2f);
    }
}
