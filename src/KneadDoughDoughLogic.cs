/*
 * Runs the dough character: after the audience cheers, it chases random target points at changing
 * speeds while players hit it with rolling pins. Each hit tints the camera background and the
 * dough toward the hitter's colors, plays a shocked face followed by a mood face for the damage so
 * far, and counts the hit for that player. At 70% of numberOfHits StartHinting is posted, and on
 * the final hit the player with the most hits is sent in a PlayerDie message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;
using Toolbox;

[RequireComponent(typeof(Rigidbody2D))]
public class KneadDoughDoughLogic: MonoBehaviour {

    public Animator faceAnimator, bodyAnimator;
    public SpriteRenderer doughSpriteRenderer;
    public List<ColorReference> playerColors, playerFadedColors;
    public Camera mainCamera;

    [Space]
    public Transform topLeftCorner;
    public Transform bottomRightCorner;
    [MinMaxSlider(3f, 25f, 5f, 8f, "")]
    public Vector2 runSpeed;
    [Space]
    public int numberOfHits = 60;

    private int _hitTimes;
    private Rigidbody2D _rigidbody2D;
    /// <summary>
    /// Hits per player, sized for four players and indexed by the rolling pin's player number.
    /// </summary>
    private int[] _playerHits;

    private Vector3 _target;
    

	// Use this for initialization
	void Start () {
        _hitTimes = 0;
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _playerHits = new int[4];
        _target = Vector3.zero;

        MessageKit.addObserver(Messages.AudienceCheer, StartRunning);
	}

    void OnDestroy() {
        MessageKit.removeObserver(Messages.AudienceCheer, StartRunning);
    }

    void StartRunning() {
        StartCoroutine(ChooseNewTargetCoroutine());
        StartCoroutine(ChooseNewSpeedCoroutine());
    }
	
	void Update () {
        bodyAnimator.SetFloat("Velocity", _rigidbody2D.velocity.sqrMagnitude);
	}

    // choose new location to hit
    IEnumerator ChooseNewTargetCoroutine() {
        _target = new Vector3(Random.Range(topLeftCorner.position.x, bottomRightCorner.position.x), 
                              Random.Range(topLeftCorner.position.y, bottomRightCorner.position.y), 0f);
        yield return new WaitForSeconds(Random.Range(2f, 4.5f));
        // The target changes every 2 to 4.5 s, independently of the speed chain.
        StartCoroutine(ChooseNewTargetCoroutine());
    }

    // choose new speed of moving towards target
    IEnumerator ChooseNewSpeedCoroutine() {
        float timeBeforeChange = Random.Range(3f, 7f);
        float timer = 0f;
        float currentSpeed = runSpeed.RandomBetweenEnds();
        while (timer < timeBeforeChange) {
            // Force grows with distance to the target, like a spring: an offset of (4, 0) at speed
            // 5 pushes with (20, 0), and the push fades as the dough nears the point.
            _rigidbody2D.AddForce((_target - transform.position) * currentSpeed);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(ChooseNewSpeedCoroutine());
    }





    // This is what happens when you get hit by a rolling pin
    void OnTriggerEnter2D(Collider2D collider) {
        KneadDoughRollingPinAttack rollingPin = collider.GetComponent<KneadDoughRollingPinAttack>();
        if (rollingPin) {
            // update colors
            mainCamera.backgroundColor = Color.Lerp(mainCamera.backgroundColor, 
                                                    playerFadedColors[rollingPin.playerNumber.Value].Value, 0.1f);
            // Both lerps move 10% of the remaining gap per hit, so colors shift quickly at first
            // and then approach the player's color gradually.
            doughSpriteRenderer.color = Color.Lerp(doughSpriteRenderer.color, 
                                                   playerColors[rollingPin.playerNumber.Value].Value, 0.1f);

            // update face
            StartCoroutine(ChangeFaceCoroutine());

            // keep track of how many hits
            _playerHits[rollingPin.playerNumber.Value]++;
            _hitTimes++;
            // Equality fires Killed exactly once, on the hit that reaches numberOfHits; later hits
            // only recolor and count.
            if (_hitTimes == numberOfHits) {
                Killed();
            } else if (_hitTimes == Mathf.RoundToInt(numberOfHits * 0.7f)) {
                // Reached at 70% of numberOfHits, rounded: 60 hits gives 42.
                MessageKit.post(Messages.StartHinting);
            }

        }
    }

    IEnumerator ChangeFaceCoroutine() {
        faceAnimator.SetTrigger("Shock");
        yield return new WaitForSeconds(0.18f);
        // Uses the hit count at the end of the 0.18 s wait, so several quick hits show the later
        // mood; 30 of 60 gives exactly 0.5 and shows Sad.
        if (((float)_hitTimes / numberOfHits) < 0.5f ) {
            faceAnimator.SetTrigger("Happy");
        } else if (((float)_hitTimes / numberOfHits) < 0.85f) {
            faceAnimator.SetTrigger("Sad");
        } else {
            faceAnimator.SetTrigger("Die");
        }
    }

    void Killed() {
        int playerNumber = 0;
        int hits = _playerHits[0];
        // The strict comparison keeps the lowest player number on a tie: hits of 20, 20, 15 and 5
        // choose player 0.
        for (int i = 1; i < 4; i++) {
            if (_playerHits[i] > hits) {
                hits = _playerHits[i];
                playerNumber = i;
            }
        }
        MessageKit<int>.post(Messages.PlayerDie, playerNumber);
    }
}
