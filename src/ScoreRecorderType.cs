/// <summary>
/// Scoring rules a minigame can name; MinigameLogic maps four to classes.
/// </summary>
public enum ScoreRecorderType
{
	SoleWinner,
	SoleLoser,
	EveryoneReports,
	LastToReportWins,
	LastToReportLoses
}
