using UnityEngine;

/// <summary>
/// This score recorder will deem the first to report a win, "the winner" and everyone else goes to sad.
/// </summary>
public class SoleWinnerScoreRecorder : ScoreRecorder
{
	public override void RecordLoss(int playerNumber)
	{
		Debug.LogError("There should only be one winner in this mode, no losses");
	}

	public override void RecordScore(int playerNumber, int score)
	{
		Debug.LogError("There should be no points recorded in this mode");
	}

	public override void RecordWin(int playerNumber)
	{
		// Only the first reported win counts. Later wins are ignored.
		if (_lockResults)
			return;

		// The winner finishes with 0, and every other playing slot among the four finishes with 1.
		Players.PlayerFinishedMinigame(playerNumber, 0);

		for (int i = 0; i < MAX_NUMBER_OF_PLAYERS; ++i)
			if (i != playerNumber && Players.IsPlayerPlaying(i))
				Players.PlayerFinishedMinigame(i, 1);

		FinishedRecording();
	}
}
