/*
 * Spawns waves of grabbing hands over the barrel once the audience cheers, and stops them when the
 * round ends. A coroutine fires a wave, waits for a curve-driven delay, then starts itself again;
 * StopAllCoroutines on RoundOver breaks that chain. Every curve is sampled at _currentTime /
 * timeUntilFullSpeed, so hand count, arm preparation time and the gap between waves all shift as
 * play time grows. Each hand is configured right after Instantiate, before its own Start runs and
 * reads those values.
 */
using System.Collections.Generic;
using UnityEngine;
using Toolbox;
using Prime31.MessageKit;

public class FishBarrelAttacks: MonoBehaviour {

    public GameObject attackHand;

    public Transform attackAreaLeftSide, attackAreaRightSide;
    public AnimationCurve armPrepareSpeedCurve;
    public AnimationCurve timeBetweenAttacks;
    public AnimationCurve numberOfHandsCurve;

    public ColorList armSkinColor;

    [Space]
    public float timeUntilFullSpeed = 40f;
    /// <summary>
    /// Seconds since Start, counted every frame even before attacks begin; its ratio to
    /// timeUntilFullSpeed drives all three curves.
    /// </summary>
    private float _currentTime;

    [Space]
    public List<ParticleSystem> eyeAttackParticles;
    public SoundEffectRandomizer chefAttackNoise;

    /// <summary>
    /// Picked once in Start, so every hand spawned this round shares one arm color.
    /// </summary>
    private Color _skinColor;

// MonoBehaviour methods

	void Start () {
        _currentTime = 0f;
        _skinColor = armSkinColor.colors.Random();

        MessageKit.addObserver(Messages.AudienceCheer, StartAttacks);
        MessageKit.addObserver(Messages.RoundOver, StopAttacks);
	}

    void OnDestroy() {
        MessageKit.removeObserver(Messages.AudienceCheer, StartAttacks);
        MessageKit.removeObserver(Messages.RoundOver, StopAttacks);
    }

    void StartAttacks() {
        StartCoroutine(AttackWaitCoroutine());
    }

    void StopAttacks() {
        StopAllCoroutines();
    }

    void Update() {
        // True only on the frame where _currentTime crosses 70% of timeUntilFullSpeed, so
        // StartHinting is posted once; with the default 40 s that is at 28 s.
        if (_currentTime + Time.deltaTime >= (timeUntilFullSpeed * 0.7f)
            && _currentTime < (timeUntilFullSpeed * 0.7f)) {
            MessageKit.post(Messages.StartHinting);
        }
        _currentTime += Time.deltaTime;
    }
	
// Private methods

    void StartAttack() {
        foreach (ParticleSystem eyeParticle in eyeAttackParticles) {
            eyeParticle.Play();
        }
        chefAttackNoise.Play();
        // Curve output is rounded to a whole hand count: 2.4 gives two hands, and 2.5 also gives
        // two because RoundToInt rounds halves to the even number.
        int numberOfHands = Mathf.RoundToInt(numberOfHandsCurve.Evaluate(_currentTime / timeUntilFullSpeed));
        for (int i = 0; i < numberOfHands; i++) {
            // Random point on the straight segment between the two attack-area markers.
            Vector3 handSpawnLocation = Vector3.Lerp(attackAreaLeftSide.position, attackAreaRightSide.position, Random.value);
            GameObject spawnedHand = Instantiate(attackHand, handSpawnLocation, Quaternion.identity);
            // The grab logic sits on a child of the spawned prefab; the wait and idle times set
            // below are read when its attack coroutine starts in its Start, which runs after this
            // frame's setup.
            FishBarrelHandGrab handGrab = spawnedHand.GetComponentInChildren<FishBarrelHandGrab>();
            handGrab.attackWaitTime = armPrepareSpeedCurve.Evaluate(_currentTime / timeUntilFullSpeed);
            handGrab.SetArmColor(_skinColor);
            handGrab.attackIdleTime = Random.Range(0f, 2f);
        }
    }

    System.Collections.IEnumerator AttackWaitCoroutine() {
        StartAttack();
        yield return new WaitForSeconds(
            timeBetweenAttacks.Evaluate(_currentTime / timeUntilFullSpeed)
        );
        // Restarts itself instead of looping, so StopAttacks ends the sequence by stopping
        // whichever instance is currently waiting.
        StartCoroutine(AttackWaitCoroutine());
    }



}
