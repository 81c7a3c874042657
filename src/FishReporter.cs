/*
 * Tracks two lives for each of four players, indexed 0 to 3, and posts LoserAcknowledged with that
 * number whenever a report leaves the player at zero or fewer.
 */
using System.Collections.Generic;
using Prime31.MessageKit;
using UnityEngine;

public class FishReporter : MonoBehaviour {

    private List<int> playerLives; 
    
	// Use this for initialization
	void Start () {
        playerLives = new List<int>() { 2, 2, 2, 2 };
	}

    public void ReportDeath(int playerNumber) {
        playerLives[playerNumber] -= 1;
        if (playerLives[playerNumber] <= 0) {
            MessageKit<int>.post(Messages.LoserAcknowledged, playerNumber);
        }
    }
	
}
