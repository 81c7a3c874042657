/*
 * Losers are recorded as they report. When all but one playing player has lost, the players who
 * never reported a loss take first place, followed by the losers, with the latest loser ranked
 * best.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LastToReportWinsScoreRecorder : ScoreRecorder
{
	private List<int> _losers;

	public LastToReportWinsScoreRecorder()
	{
		_losers = new List<int>();
	}

	public override void RecordLoss(int playerNumber )
	{
		if( _lockResults || _losers.Contains(playerNumber) ){
			return;
		}

		// Inserting at the front puts the latest loser first. With four players, losses from 1, 3,
		// 0 give [0, 3, 1], so player 2 takes place 0 and players 0, 3, 1 take places 1, 2, 3.
		_losers.Insert( 0, playerNumber );

		if (_losers.Count >= Players.CurrentNumberOfPlayers - 1) {

			for( int i = 0; i < MAX_NUMBER_OF_PLAYERS; i++){
				if( Players.IsPlayerPlaying(i) && ! _losers.Contains(i)){
					Players.PlayerFinishedMinigame( i, 0 );
				}
			}
		
			int place = 1;

			for( int i = 0; i < _losers.Count; i++){
				Players.PlayerFinishedMinigame(_losers[i], place);
				place++;
			}

			FinishedRecording();
		}
	}

	public override void RecordWin(int playerNumber)
    {
        Debug.LogError( "There should be no reported winners in this score recording mode" );
    }

    public override void RecordScore( int playerNumber, int score )
    {
        Debug.LogError( "There should be no points recorded in this mode" );
    }
}
