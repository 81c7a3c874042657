/*
 * Lets a player dash. When the dash is ready and controllers are on, a right bumper or trigger
 * press pushes the body with an impulse along the right stick and fires the animation, particles
 * and sound. A cooldown coroutine then blocks dashing for dashCooldown seconds and plays the ready
 * particles when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

[RequireComponent(typeof(Rigidbody2D))]
public class ChopCropDash : MonoBehaviour
{
    public IntReference playerNumber;

    public float dashCooldown = 1.0f;
    public float dashSpeed = 10f;
    public Animator animator;

    public ParticleSystem dashParticles;
    public List<ParticleSystem> dashReadyParticles;
    public SoundEffectRandomizer dashSoundEffect;

    private Rigidbody2D _rigidbody2D;
    private Player _rewiredPlayer;
    private bool _canDash;

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _rewiredPlayer = ReInput.players.GetPlayer(playerNumber.Value);
        _canDash = true;
    }

    void Update()
    {
        if(_canDash && Controllers.AreOn)
        {
            if (_rewiredPlayer.GetButtonDown("RightBumper") || _rewiredPlayer.GetButtonDown("RightTrigger"))
            {
                Dash();
            }
        }
    }

    IEnumerator DashCooldownCoroutine()
    {
        // StartCoroutine runs this line before returning, so the flag is already false before the
        // next Update can see another press.
        _canDash = false;
        yield return new WaitForSeconds(dashCooldown);
        _canDash = true;

        foreach(ParticleSystem p in dashReadyParticles)
        {
            p.Play();
        }
    }

    void Dash()
    {
        Vector2 rightStick = _rewiredPlayer.GetAxis2D("RightStickHorizontal", "RightStickVertical");
        // With the right stick at rest the normalized vector is zero, so no force is applied, yet
        // the effects and cooldown still run.
        _rigidbody2D.AddForce(rightStick.normalized * dashSpeed, ForceMode2D.Impulse);
        animator.SetTrigger("Dash");
        dashParticles.Play();
        dashSoundEffect.Play();
        StartCoroutine(DashCooldownCoroutine());
    }
}
