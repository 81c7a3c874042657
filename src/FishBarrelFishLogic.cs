/*
 * Drives one player's fish in the barrel game: while free, it faces its swim direction and dashes
 * on a bumper or trigger press; once a hand grabs it, it becomes a passive child of that hand.
 * Grabbed reports the loss to FishReporter, removes the movement script, the physics body and the
 * attack collider, and clears _alive so Update stops touching the destroyed Rigidbody2D.
 */
using Rewired;
using UnityEngine;

public class FishBarrelFishLogic: MonoBehaviour {


    public IntReference playerNumber;

    public Animator fishAnimator;
    public JoystickMovement joystickMovement;
    public AudioSource caughtAudio;
    [Space]
    public Transform imagesTransform;

    public Collider2D attackCollider;
    public Rigidbody2D rb2d;
    public FishReporter fishReporter;
    [Space]
    public float dashSpeed = 15f;

    // true when just swimming around
    // false when captured
    private bool _alive;
    private Player _rewiredPlayer;


// MonoBehaviour methods

    void Start () {
        _alive = true;
        // The Rewired player is looked up once, by the same number used for rumble and life
        // reporting.
        _rewiredPlayer = Controllers.GetPlayerController(playerNumber.Value);
	}

    public void Grabbed(Transform handTransform) {
        
        _alive = false;
        fishReporter.ReportDeath(playerNumber.Value);
        // Reparented and snapped to the hand so the fish follows the hand's animation from then
        // on.
        transform.parent = handTransform;
        transform.position = handTransform.position;
        fishAnimator.SetTrigger("Panic");
        joystickMovement._allowControl = false;
        Destroy(joystickMovement);
        Destroy(rb2d);
        Destroy(attackCollider);
        caughtAudio.Play();

        Controllers.RumbleController(playerNumber.Value, 1f, 0.3f);
    }

	void Update () {
        if (_alive) {
            Vector3 scale = imagesTransform.localScale;
            // A dead zone of 0.5 keeps the last facing when the fish is nearly still, instead of
            // flipping on small drift.
            if (rb2d.velocity.x > 0.5f) {
                scale.x = 1f;
            } else if (rb2d.velocity.x < -0.5f) {
                scale.x = -1f;
            }
            imagesTransform.localScale = scale;

            // Dash
            if (Controllers.AreOn) {
                // The dash button and stick match the controller side this fish is steered with;
                // any value other than Left uses the right side.
                if (joystickMovement._movingJoystick == MovingJoystick.Left) {
                    if (_rewiredPlayer.GetButtonDown("LeftBumper") || _rewiredPlayer.GetButtonDown("LeftTrigger")) {
                        Vector2 direction = _rewiredPlayer.GetAxis2D("LeftStickHorizontal", "LeftStickVertical");
                        Dash(direction);
                    }
                } else {
                    if (_rewiredPlayer.GetButtonDown("RightBumper") || _rewiredPlayer.GetButtonDown("RightTrigger")) {
                        Vector2 direction = _rewiredPlayer.GetAxis2D("RightStickHorizontal", "RightStickVertical");
                        Dash(direction);
                    }
                }
            }

            
        }
	}

    void Dash(Vector2 direction) {
        // The direction is normalized, so dash strength is always dashSpeed however far the stick
        // is pushed; a centered stick gives a zero vector and no impulse.
        rb2d.AddForce(direction.normalized * dashSpeed, ForceMode2D.Impulse);
    }
}
