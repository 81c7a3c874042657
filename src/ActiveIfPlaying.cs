/*
 * Keeps this object active at startup only if the player given by playerNumber is currently
 * playing, and turns it off otherwise.
 */
using UnityEngine;

public class ActiveIfPlaying : MonoBehaviour
{
    public IntReference playerNumber;

    void Start()
    {
        gameObject.SetActive(Players.IsPlayerPlaying(playerNumber.Value));
    }
}
