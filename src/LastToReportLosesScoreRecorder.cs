/*
 * Winners are ranked in the order they report. Once all but one playing player has reported a win,
 * each remaining playing player is placed after them and recording finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LastToReportLosesScoreRecorder : ScoreRecorder
{
	private List<int> _winners;

	public LastToReportLosesScoreRecorder()
	{
		_winners = new List<int>();
	}

	public override void RecordLoss(int playerNumber)
    {
        Debug.LogError( "There should be no reported losers in this score recording mode" );
    }

    public override void RecordWin(int playerNumber)
    {
		// A repeat win from the same player is ignored, so nobody can take two places.
		if( _lockResults || _winners.Contains(playerNumber) ){
			return;
		}

		_winners.Add( playerNumber );

		// With four players, wins from 2, 0 and 3 give places 0, 1 and 2, and player 1 gets place
		// 3.
		if (_winners.Count >= Players.CurrentNumberOfPlayers - 1) {

			int place = 0;

			for( int i = 0; i < _winners.Count; i++){
				Players.PlayerFinishedMinigame(_winners[i], place);
				place++;
			}

			for( int i = 0; i < MAX_NUMBER_OF_PLAYERS; i++){
				if( Players.IsPlayerPlaying(i) && ! _winners.Contains(i)){
					Players.PlayerFinishedMinigame( i, place );
					place++;
				}
			}

			FinishedRecording();
		}
	}

	public override void RecordScore( int playerNumber, int score )
    {
        Debug.LogError( "There should be no points recorded in this mode" );
    }
}
