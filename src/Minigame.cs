using UnityEngine;

/// <summary>
/// Describes one minigame: its scene, texts, tutorial page, timer and how its round is scored.
/// </summary>
public class Minigame : ScriptableObject
{
    public string displayName;
    public string startText;
    [TextArea]
    public string instructions;
    public string sceneName;
    public ScoreRecorderType scoreRecorderType;
    [Tooltip("Seconds the round lasts; 0 for no timer")]
    public int timer;

    [Space]
    public int pageNumber;
    public Sprite screenshot;
    public GameObject controls;

    [Space]
    public AudioClip minigameSong;
    public AudioClip startSoundEffect;
}
