/*
 * Handles one player's mouth. A loop chews every 0.2 s while food is in it. FinishEating adds the
 * food's points to the stomach and grows the cheeks, and once the total reaches ExplodeSize the
 * player bursts, drops its items and is reported dead. Food is handed in through PutFoodInMouth
 * and cleared again by FinishEating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;

public class MouthLogic: MonoBehaviour {

    public Animator _mouthAnimator;

    public Transform _leftCheek;
    public Transform _rightCheek;
    public AnimationCurve _cheekSizeCurve;

    public List<AudioClip> _chewingSounds;
    public List<AudioClip> _burpingSounds;
    public AudioSource _playerAudio;
    public Vector2 _pitchVariation = new Vector2(0.9f, 1.1f);

    public List<GameObject> _dropOnExplode;
    public GameObject _playerObject;

    private FoodLogic _foodInMouth;
    /// <summary>
    /// Stomach points so far; 140 or more makes the player explode.
    /// </summary>
    public int _stomachCapacity = 0;
    private const int ExplodeSize = 140;

    public IntReference playerNumber;
    public AudioSource deathAudioSource;

// MonoBehaviour methods

    void Start() {
        _foodInMouth = null;
        StartCoroutine(ChewCoroutine());
    }

// Public methods

    public void Chew() {
        _mouthAnimator.SetTrigger("Chew");
        if (_foodInMouth) {
            PlayAudioClip(_chewingSounds.Random());
            _foodInMouth.Chew();
        }
    }

    public void FinishEating(int stomachPoints) {
        _foodInMouth = null;
        _stomachCapacity += stomachPoints;
        
        // Fullness ratio starting from 0; for example, 70 points gives 0.5, which is fed to the
        // cheek curve.
        float cheekScale = _stomachCapacity / (float)ExplodeSize;
        _leftCheek.localScale = new Vector3(
            _cheekSizeCurve.Evaluate(cheekScale), 
            _cheekSizeCurve.Evaluate(cheekScale), 
            1f
        );
        // The right cheek uses the same size with x negated, mirroring the left.
        _rightCheek.localScale = new Vector3(
            _cheekSizeCurve.Evaluate(cheekScale) * -1f, 
            _cheekSizeCurve.Evaluate(cheekScale), 
            1f
        );

        // 112 is 80% of ExplodeSize; once the total passes it, every meal posts StartHinting
        // again.
        if (_stomachCapacity >= 112) {
            MessageKit.post(Messages.StartHinting);
        }
        
        if (_stomachCapacity >= ExplodeSize) {
            Explode();
            // Destroy takes effect at the end of the frame, so the rumble and message still run.
            Controllers.RumbleController(playerNumber.Value, 1f, 0.7f);
            MessageKit<int>.post(Messages.PlayerDie, playerNumber.Value);
        }
    }

    public void Yell() {
        PlayAudioClip(_burpingSounds.Random());
    }

    public bool IsEmpty() {
        return _foodInMouth == null;
    }

    public void PutFoodInMouth(FoodLogic food) {
        _foodInMouth = food;
    }


// Private methods

    IEnumerator ChewCoroutine() {
        for (;;) {
            if (!IsEmpty()) {
                Chew();
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    void Explode() {
        deathAudioSource.Play();
        foreach (GameObject food in _dropOnExplode) {
            Instantiate(food, transform.position, Quaternion.identity);
        }
        Destroy(_playerObject);       
    }

    void PlayAudioClip(AudioClip clip) {
        _playerAudio.clip = clip;
        _playerAudio.pitch = _pitchVariation.RandomBetweenEnds();
        _playerAudio.Play();
    }
	
}
