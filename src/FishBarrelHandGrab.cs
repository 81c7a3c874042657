/*
 * One grabbing hand: after an idle delay it triggers Prepare, then after attackWaitTime it
 * triggers Attack. _canGrab makes the hand single use. The first fish to touch its trigger is
 * caught and the hand shows its grab sprite. If it reaches the bottom empty, it shows the broken
 * sprite, shakes the camera and plays particles. Done removes the whole spawned object by
 * destroying this component's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishBarrelHandGrab: MonoBehaviour {
    public Sprite handGrabSprite;
    public Sprite handBrokenSprite;
    public SpriteRenderer handSpriteRenderer, armSpriteRenderer;
    public ParticleSystem hitBottomParticles;
    public Transform handTransform;
    public AudioSource hitBottomAudio;

    [Space]
    public Animator handAttackAnimator; 

    /// <summary>
    /// Cleared by the first grab or the first empty bottom hit, whichever comes first; later
    /// contacts do nothing.
    /// </summary>
    private bool _canGrab;

    public float attackIdleTime = 1f;
    public float attackWaitTime = 1f;

// MonoBehaviour methods

    void Start () {
        _canGrab = true;
        StartCoroutine(AttackCoroutine());
	}

    public void SetArmColor(Color c) {
        handSpriteRenderer.color = c;
        armSpriteRenderer.color = c;
    }

// Private methods

    System.Collections.IEnumerator AttackCoroutine() {
        yield return new WaitForSeconds(attackIdleTime);
        handAttackAnimator.SetTrigger("Prepare");
        yield return new WaitForSeconds(attackWaitTime);
        handAttackAnimator.SetTrigger("Attack");
    }

    void OnTriggerEnter2D(Collider2D collision) {
        FishBarrelFishLogic fish = collision.GetComponent<FishBarrelFishLogic>();
        if (_canGrab && fish) {
            _canGrab = false;
            handSpriteRenderer.sprite = handGrabSprite;
            fish.Grabbed(handTransform);
        }
    }

    public void HitBottom() {
        if (_canGrab) {
            handSpriteRenderer.sprite = handBrokenSprite;
            _canGrab = false;
            Camera.main.GetComponent<CameraShake>().Shake(0.1f, 0.1f);
            hitBottomParticles.Play();
        }
        // The impact sound plays on every bottom hit, even after a grab.
        hitBottomAudio.Play();
    }

    public void Done() {
        Destroy(transform.parent.gameObject);
    }
}
