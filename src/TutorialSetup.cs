/*
 * Fills the tutorial screen from the current minigame's data (screenshot, controls prefab, title
 * and instructions), then waits for a playing player to confirm before loading that minigame's
 * scene.
 */
using UnityEngine;
using Rewired;

public class TutorialSetup : MonoBehaviour
{
    public SpriteRenderer screenshot;
    public Transform controlsLocation;
    public TextRenderer gameTitleText;
    public TextRenderer instructionsText;
    public Transform gameHeaderLocation;

    /// <summary>
    /// Latch so the scene transition is requested only once, even if several players press in the
    /// same frame.
    /// </summary>
    private bool _started;

    void Start()
    {
        // No null check here, so a current minigame must be set before this scene starts.
        var minigame = GameInformation.GetCurrentMinigame();

        screenshot.sprite = minigame.screenshot;

        // Spawned unparented at the marker's position.
        Instantiate(minigame.controls, controlsLocation.position, Quaternion.identity);

        gameTitleText.Display(minigame.displayName);

        instructionsText.Display(GameInformation.GetCurrentMinigameInstructions());
    }

    void Update()
    {
        // A joined player's A or Start goes on to the minigame, once.
        for (int i = 0; i < 4; i++)
        {
            Player p = ReInput.players.GetPlayer(i);
            // Needs the player to be playing and the transitioner to be ready; presses from
            // players who are not playing are ignored.
            if (!_started && Players.IsPlayerPlaying(i) && (p.GetButtonDown("A") || p.GetButtonDown("Start")) && Transitioner.Instance.CanTransition())
            {
                _started = true;
                Transitioner.Instance.TransitionToScene(GameInformation.GetCurrentMinigame().sceneName);
            }
        }
    }
}
