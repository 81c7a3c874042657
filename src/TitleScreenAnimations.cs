/*
 * Runs the interactive title screen. Each frame it polls Rewired players 0 to 3 and turns their
 * input into sounds, camera shakes, colour fades and scene changes. Stick input from all players
 * is summed, clamped to length 1, and used to wobble the title letters and shift the main text and
 * food. Trigger holds are combined across players and compared with the previous frame, so smoke
 * and sizzle start and stop only on changes. Start resets colours, picks a food sprite and sets
 * the current game mode.
 */
using System.Collections.Generic;
using System.Collections;
using Rewired;
using UnityEngine;

public class TitleScreenAnimations : MonoBehaviour
{
    public List<ParticleSystem> smokeParticles;
    public AudioSource sizzleAudioSource;

    [Space]
    public SpriteRenderer foodSpriteRenderer;
    public List<Sprite> foodSprites;
    public AudioSource chewAudioSource;
    public List<AudioClip> chewNoises;
    public CameraShake cameraShake;

    [Space]
    public Camera mainCamera;
    public List<SpriteRenderer> backgroundFoodSprites;
    public AudioSource burpAudioSource;
    public List<AudioClip> burpNoises;

    public Color initialBackgroundColor;
    public Color initialFoodColor;

    [Space]
    public List<TransformCircularMovement> titleLettersMovement;

    [Space]
    public Transform mainTextHolder;
    public Transform mainFoodTransform;

    [Space]
    public AudioSource startSound;

    [Space]
    public Animator biteAnimator;

    [Space]
    public string initialScene;
    public string creditsScene;

    public GameMode hardCodedGameMode;

    /// <summary>
    /// Whether any player held a trigger last frame, used for edge detection.
    /// </summary>
    bool previousTriggerHeld;

    void Start()
    {
        mainCamera.backgroundColor = initialBackgroundColor;
        foodSpriteRenderer.sprite = foodSprites.Random();

        foreach (var sprite in backgroundFoodSprites)
        {
            sprite.color = initialFoodColor;
        }

        previousTriggerHeld = false;

        // Sets the game mode from the inspector field each time this screen starts.
        GameInformation.SetCurrentGameMode(hardCodedGameMode);
        Debug.Log("Hard coding the game mode here. This needs to be removed if I want to turn this into a bigger game");
    }

    void Update()
    {
        var combinedLeftAxis = Vector2.zero;
        var combinedRightAxis = Vector2.zero;
        var isTriggerHeld = false;

        // Any of the four players can drive every action here; presses by several players in one
        // frame each fire.
        for (int i = 0; i < 4; i++)
        {
            var player = ReInput.players.GetPlayer(i);

            // ORed across players, so one held trigger anywhere is enough.
            isTriggerHeld |= player.GetButton("RightTrigger") || player.GetButton("LeftTrigger");

            if (player.GetButtonDown("RightBumper") || player.GetButtonDown("LeftBumper"))
            {
                foodSpriteRenderer.sprite = foodSprites.Random();
                chewAudioSource.Stop();
                chewAudioSource.clip = chewNoises.Random();
                chewAudioSource.Play();
                // Short, light shake; B uses a stronger, longer one.
                cameraShake.Shake(0.25f, 0.1f);
            }

            if (player.GetButtonDown("Start") || player.GetButtonDown("A"))
            {
                // The start sound plays only when a transition actually begins.
                if (Transitioner.Instance.CanTransition())
                {
                    Transitioner.Instance.TransitionToScene(initialScene);
                    startSound.Play();
                }
            }

            if (player.GetButtonDown("X"))
            {
                // Each press starts its own fade coroutine.
                StartCoroutine(ChangeCameraColorCoroutine());
                burpAudioSource.Stop();
                burpAudioSource.clip = burpNoises.Random();
                burpAudioSource.Play();
            }

            if (player.GetButtonDown("B"))
            {
                biteAnimator.SetTrigger("Bite");
                cameraShake.Shake(0.6f, 0.15f);
                chewAudioSource.Stop();
                chewAudioSource.clip = chewNoises.Random();
                chewAudioSource.Play();
            }

            if (player.GetButtonDown("Y"))
            {
                // Unlike Start and A, this skips the CanTransition check.
                Transitioner.Instance.TransitionToScene(creditsScene);
            }

            // Summed across players, so two full pushes the same way give length 2 before
            // clamping.
            combinedLeftAxis += player.GetAxis2D("LeftStickHorizontal", "LeftStickVertical");
            combinedRightAxis += player.GetAxis2D("RightStickHorizontal", "RightStickVertical");
        }

        combinedLeftAxis = Vector2.ClampMagnitude(combinedLeftAxis, 1);

        foreach (var movement in titleLettersMovement)
        {
            // Radius runs from 0.2 to 1.2 and speed from 0.02 to 0.12 as the clamped left stick
            // goes from centre to full on each axis.
            movement.radius = 0.2f + Mathf.Abs(combinedLeftAxis.x);
            movement.speed = 0.02f + Mathf.Abs(combinedLeftAxis.y) * 0.1f;
        }

        combinedRightAxis = Vector2.ClampMagnitude(combinedRightAxis, 1);

        // These are world positions with z 0. The text moves 0.8 as far as the food, and a centred
        // stick returns both to the origin.
        mainTextHolder.position = combinedRightAxis * 0.8f;
        mainFoodTransform.position = combinedRightAxis;

        // Only the frame a trigger is first held starts the effects, and only the frame all
        // triggers are released stops them.
        if (isTriggerHeld && !previousTriggerHeld)
        {
            foreach (var particles in smokeParticles)
            {
                particles.Play();
            }

            sizzleAudioSource.Play();
        }
        else if (!isTriggerHeld && previousTriggerHeld)
        {
            foreach (var particles in smokeParticles)
            {
                particles.Stop();
                sizzleAudioSource.Stop();
            }
        }

        previousTriggerHeld = isTriggerHeld;
    }

    IEnumerator ChangeCameraColorCoroutine()
    {
        var startColor = mainCamera.backgroundColor;
        // Any hue, with saturation 0.7 to 0.8 and value 0.75 to 0.85.
        var nextColor = Random.ColorHSV(0, 1, 0.7f, 0.8f, 0.75f, 0.85f);

        // The first background sprite's colour is the starting colour for all of them, so the list
        // must not be empty.
        var originalBackgroundFoodColor = backgroundFoodSprites[0].color;
        var backgroundFoodColor = Random.ColorHSV(0, 1, 0.7f, 0.8f, 0.75f, 0.85f);

        var timer = 0f;
        var animationTime = 0.4f;
        // Fades over 0.4 s, stepping after each fixed update and advancing the timer by
        // Time.deltaTime.
        while (timer < animationTime)
        {
            mainCamera.backgroundColor = Color.Lerp(startColor, nextColor, timer / animationTime);

            foreach (var sprite in backgroundFoodSprites)
            {
                sprite.color = Color.Lerp(originalBackgroundFoodColor, backgroundFoodColor, timer / animationTime);
            }

            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
    }
}
