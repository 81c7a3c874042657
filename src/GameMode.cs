using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A way to play: the scene it starts in, the scene each round returns to, and its minigames.
/// </summary>
public class GameMode : ScriptableObject
{
    public string initialSceneName;
    public string returnSceneName;
    public List<Minigame> minigames;
    [Tooltip("Spawned in every round of this mode; may be left empty")]
    public GameObject gameModifier;
}
