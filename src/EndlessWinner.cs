using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds audio cue to endless scene based on winners from last game
/// </summary>
public class EndlessWinner : MonoBehaviour
{
    public AudioSource winnerCheerAudioSource;

    void Start()
    {
        List<int> winners = Players.GetWinners();
        // Cheers only when the last game left at least one winner.
        if(winners.Count > 0)
        {
            winnerCheerAudioSource.Play();
        }
    }
}
