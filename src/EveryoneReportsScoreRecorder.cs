/*
 * Points mode: players build up scores through RecordScore until a TimeUp message arrives. Then
 * every player slot is ranked by its total and reported to Players, and FinishedRecording is
 * called. Win and loss reports are rejected with an error.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;

public class EveryoneReportsScoreRecorder : ScoreRecorder
{
	private int[] _playerPoints;

	public EveryoneReportsScoreRecorder()
    {
		_playerPoints = new int[MAX_NUMBER_OF_PLAYERS];

		for(int i = 0; i < MAX_NUMBER_OF_PLAYERS; i++){
			_playerPoints[i] = 0;
		}

		MessageKit.addObserver( MessageKitMessages.TimeUp, OnTimeUp );
    }

    void OnTimeUp()
    {
		// Unsubscribing first stops a second TimeUp from ranking the scores twice.
		MessageKit.removeObserver (MessageKitMessages.TimeUp, OnTimeUp);

		// Keys are scores ordered high to low by the comparer. Tied players share a place and
		// places don't skip, so scores 10, 10, 5, 0 give places 0, 0, 1, 2.
		SortedDictionary<int, List<int> > sorting = new SortedDictionary<int, List<int>>( new BackwardsScoreComparer() );

		for (int i = 0; i < MAX_NUMBER_OF_PLAYERS; i++) {

			if( !sorting.ContainsKey( _playerPoints[i] ) ){
				sorting[ _playerPoints[i] ] = new List<int>();
			}

			sorting[ _playerPoints[i] ].Add(i);
		}

		int place = 0;

		foreach (KeyValuePair<int, List<int>> pair in sorting) {
			
			foreach(int playerNumber in pair.Value ){
				Players.PlayerFinishedMinigame(playerNumber, place);
			}

			place++;
		}


		FinishedRecording ();
    }

	public override void RecordScore( int playerNumber, int score )
    {
		if( _lockResults ){
			return;
		}

		_playerPoints[playerNumber] += score;
    }

    public override void RecordWin(int playerNumber)
    {
        Debug.LogError( "There should be no reported winners in this score recording mode" );
    }

    public override void RecordLoss(int playerNumber)
    {
        Debug.LogError( "There should be no reported losers in this score recording mode" );
    }
}
