/*
 * Sets the drip particle rate from wins: wins minus 5, clamped to 0–10, so 8 wins gives 3.
 */
using UnityEngine;

public class EndlessStomachLogic : MonoBehaviour
{
    public IntReference playerNumber;

    public ParticleSystem dripParticles;

    void Start()
    {
        int wins = Players.GetPlayerWinCount(playerNumber.Value);

        var emission = dripParticles.emission;
        emission.rateOverTime = Mathf.Clamp(wins - 5, 0, 10);
    }
}
