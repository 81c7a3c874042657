/*
 * Lets a player swing a rolling pin with A or either trigger, then blocks further swings for
 * hitCooldown seconds. HitGroundAnimationEvent plays the ground particles and sound and gives a
 * light rumble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class KneadDoughRollingPinAttack: MonoBehaviour {
    
    public IntReference playerNumber;
    public Animator rollingPinAnimator;
    public ParticleSystem hitGroundParticles;
    public SoundEffectRandomizer hitSoundEffect;

    [Space]
    public float hitCooldown = 0.8f;

    private Player rewiredController;
    /// <summary>
    /// False while the cooldown coroutine is waiting; presses during that time are ignored.
    /// </summary>
    private bool canHit;
    
    // Use this for initialization
    void Start () {
        rewiredController = Controllers.GetPlayerController(playerNumber.Value);
        canHit = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (Controllers.AreOn && canHit) {
            if (rewiredController.GetButtonDown("A") || 
                rewiredController.GetButtonDown("RightTrigger") ||
                rewiredController.GetButtonDown("LeftTrigger")) {
                rollingPinAnimator.SetTrigger("Swing");
                StartCoroutine(HitCooldownCoroutine());
            }
        }
	}

    IEnumerator HitCooldownCoroutine() {
        canHit = false;
        yield return new WaitForSeconds(hitCooldown);
        canHit = true;
    }

    public void HitGroundAnimationEvent() {
        hitGroundParticles.Play();
        hitSoundEffect.Play();
        Controllers.RumbleController(playerNumber.Value, 0.3f, 0.3f);
    }
}
