using UnityEngine;

/// <summary>
/// Fills the tutorial page from the current minigame; it expects a minigame to be set, unlike
/// PageNumber.
/// </summary>
public class TutorialSetup : MonoBehaviour
{
    public SpriteRenderer screenshot;
    public Transform controlsLocation;
    public TextRenderer gameTitleText;
    public TextRenderer instructionsText;
    public Transform gameHeaderLocation;

    void Start()
    {
        var minigame = GameInformation.GetCurrentMinigame();

        screenshot.sprite = minigame.screenshot;

        // The controls prefab is spawned unparented at the anchor's position.
        Instantiate(minigame.controls, controlsLocation.position, Quaternion.identity);

        gameTitleText.Display(minigame.displayName);

        instructionsText.Display(GameInformation.GetCurrentMinigameInstructions());
    }
}
