/*
 * Shows this object only when the player in playerNumber won the last game. It decides once, at
 * startup, and switches the object off otherwise.
 */
using UnityEngine;

public class ActiveFromPlayerWin : MonoBehaviour
{
    public IntReference playerNumber;

    void Start()
    {
        gameObject.SetActive(Players.DidPlayerWinLastGame(playerNumber.Value));
    }
}
