/*
 * Keeps one record for each of pads 0 to 3 in a static array, so wins add up over every minigame
 * the program plays. A minigame's end reports places through PlayerFinishedMinigame, which counts
 * only first places of playing pads. ResetWinStatus clears the last-game flags that GetWinners and
 * DidPlayerWinLastGame read. Every lookup indexes the array directly, so a pad number outside 0 to
 * 3 throws.
 */
using System.Collections.Generic;

public class PlayerInformation
{
    public bool isPlaying;
    public int wins;
    public bool wonLastGame;
}

public class PlayerNameNumber
{
    public string name;
    public int number;
}

/// <summary>
/// Who is playing on pads 0 to 3 and how they did; kept across scene loads.
/// </summary>
public static class Players
{
    private const int MaxPlayers = 4;

    private static PlayerInformation[] _players = { new PlayerInformation(), new PlayerInformation(), new PlayerInformation(), new PlayerInformation() };

    /// <summary>
    /// Callers set this; nothing here derives it from the isPlaying flags.
    /// </summary>
    public static int CurrentNumberOfPlayers { get; set; }

    public static bool IsPlayerPlaying(int playerNumber)
    {
        return _players[playerNumber].isPlaying;
    }

    public static PlayerInformation GetPlayerInformation(int playerNumber)
    {
        return _players[playerNumber];
    }

    /// <summary>
    /// Place 0 is a win. A player who is not playing is ignored.
    /// </summary>
    public static void PlayerFinishedMinigame(int playerNumber, int place)
    {
        // wonLastGame is never cleared here, so ResetWinStatus must run before a new round's
        // results, or the last round's winners stay flagged beside the new ones.
        if (!IsPlayerPlaying(playerNumber) || place != 0)
            return;

        _players[playerNumber].wins++;
        _players[playerNumber].wonLastGame = true;
    }

    public static void ResetWinStatus()
    {
        foreach (PlayerInformation p in _players)
            p.wonLastGame = false;
    }

    public static List<int> GetWinners()
    {
        // Winners come in pad order, e.g. pads 2 and 0 both winning gives [0, 2]; an empty list
        // means nobody won.
        List<int> winners = new List<int>();
        for (int i = 0; i < MaxPlayers; i++)
            if (_players[i].wonLastGame)
                winners.Add(i);
        return winners;
    }

    public static bool DidPlayerWinLastGame(int playerNumber)
    {
        return _players[playerNumber].wonLastGame;
    }

    public static int GetPlayerWinCount(int playerNumber)
    {
        return _players[playerNumber].wins;
    }

    public static List<PlayerNameNumber> GetPlayingPlayersNames()
    {
        List<PlayerNameNumber> names = new List<PlayerNameNumber>();
        for (int i = 0; i < MaxPlayers; i++)
            if (IsPlayerPlaying(i))
                names.Add(new PlayerNameNumber { name = GetPlayerFullName(i), number = i });
        return names;
    }

    /// <summary>
    /// Pad 0 is "Player 1".
    /// </summary>
    public static string GetPlayerFullName(int playerNumber)
    {
        // No range check: 2 gives "Player 3", and any int gives a name.
        return "Player " + (playerNumber + 1);
    }
}
