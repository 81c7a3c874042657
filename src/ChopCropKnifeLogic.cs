/*
 * Drives a player's knife chop. A left trigger or bumper press starts the chop animation and a
 * cooldown, and the animation's contact event plays effects and briefly enables the hitbox. The
 * cooldown counts from the press, not from contact, and ends by playing the ready particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class ChopCropKnifeLogic : MonoBehaviour
{
    public IntReference playerNumber;

    public float chopCooldown = 2f;
    public ParticleSystem chopParticles;
    public ParticleSystem knifeReadyParticles;
    public AudioSource chopAudioSource;

    public GameObject chopHitbox;
    public Animator knifeChopAnimator;
    public CameraShake cameraShake;

    private Player _rewiredPlayer;
    private bool _canChop;

    void Start()
    {
        _rewiredPlayer = ReInput.players.GetPlayer(playerNumber.Value);
        _canChop = true;
    }

    void Update()
    {
        if(_canChop && Controllers.AreOn)
        {
            if(_rewiredPlayer.GetButtonDown("LeftTrigger") || _rewiredPlayer.GetButtonDown("LeftBumper"))
            {
                StartChop();
            }
        }
    }

    void StartChop()
    {
        // Clearing the flag here ignores further presses until the cooldown coroutine sets it
        // again.
        _canChop = false;
        knifeChopAnimator.SetTrigger("Chop");

        StartCoroutine(ChopCooldownCoroutine());
    }

    IEnumerator ChopCooldownCoroutine()
    {
        yield return new WaitForSeconds(chopCooldown);
        _canChop = true;
        knifeReadyParticles.Play();
    }

    // Function used by animation event
    public void OnChopContact()
    {
        chopParticles.Play();
        chopAudioSource.Play();
        cameraShake.Shake(0.1f, 0.1f);
        Controllers.RumbleController(playerNumber.Value, 0.4f, 0.2f);
        StartCoroutine(ChopHitboxCoroutine());
    }

    IEnumerator ChopHitboxCoroutine()
    {
        // The hitbox stays on for two physics steps, so trigger contacts can register before it is
        // switched off again.
        chopHitbox.SetActive(true);
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        chopHitbox.SetActive(false);
    }    
}
