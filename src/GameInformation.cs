/// <summary>
/// The current game mode and minigame, kept across scene loads.
/// </summary>
public static class GameInformation
{
    private static GameMode _currentGameMode;
    private static Minigame _currentMinigame;

    public static void SetCurrentGameMode(GameMode gameMode)
    {
        _currentGameMode = gameMode;
    }

    public static GameMode GetCurrentGameMode()
    {
        return _currentGameMode;
    }

    public static void SetRandomMinigame()
    {
        _currentMinigame = _currentGameMode.minigames.Random();
    }

    /// <summary>
    /// Null until a minigame is picked.
    /// </summary>
    public static Minigame GetCurrentMinigame()
    {
        return _currentMinigame;
    }

    public static UnityEngine.GameObject GetCurrentGameModifier()
    {
        return _currentGameMode.gameModifier;
    }

    public static string GetCurrentMinigameInstructions()
    {
        return _currentMinigame.instructions;
    }
}
