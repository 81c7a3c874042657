/*
 * Tracks which GameModeHolder the player's cursor overlaps. On an A or Start press, it starts that
 * mode if the player has joined and at least two players are in.
 */
using UnityEngine;
using Rewired;

public class GameModeSelect : MonoBehaviour
{
    public IntReference playerNumber;

    private GameModeHolder _gameModeHolder;
    private Player _rewiredPlayer;

    void Start()
    {
        _gameModeHolder = null;
        _rewiredPlayer = ReInput.players.GetPlayer(playerNumber.Value);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        GameModeHolder g = collision.GetComponent<GameModeHolder>();
        if (g)
        {
            _gameModeHolder = g;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any holder clears the target, so after overlapping two holders and leaving one,
        // none is selected until another is entered.
        GameModeHolder g = collision.GetComponent<GameModeHolder>();
        if (g)
        {
            _gameModeHolder = null;
        }
    }

    void Update()
    {
        if (_rewiredPlayer.GetButtonDown("A") || _rewiredPlayer.GetButtonDown("Start"))
        {
            if (Players.IsPlayerPlaying(playerNumber.Value) && Players.CurrentNumberOfPlayers >= 2)
            {
                if(_gameModeHolder)
                {
                    _gameModeHolder.StartMode();
                }
            }
        }
    }
}
