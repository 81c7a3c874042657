/*
 * Base for scoring rules: subclasses take wins, losses and per-player scores and then call
 * FinishedRecording, which sets _lockResults and raises OnScoresRecorded, logging an error if
 * nothing has subscribed.
 */
using UnityEngine;

public abstract class ScoreRecorder
{
	protected const int MAX_NUMBER_OF_PLAYERS = 4;

	protected bool _lockResults;

	public delegate void ScoresRecorded();
	public event ScoresRecorded OnScoresRecorded;

	public ScoreRecorder()
	{
		_lockResults = false;
	}

	protected void FinishedRecording()
	{
		_lockResults = true;

		if (OnScoresRecorded != null)
			OnScoresRecorded();
		else
			Debug.LogError("No callbacks waiting for scores to be recorded");
	}

	public abstract void RecordWin(int playerNumber);
	public abstract void RecordLoss(int playerNumber);
	public abstract void RecordScore(int playerNumber, int score);
}
