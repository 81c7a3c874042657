/*
 * Exercises the four score recorders directly, without a round, checking when each one raises
 * OnScoresRecorded and which pads Players then lists as winners. Recorder hooks a counter onto
 * that event, and each test joins its pads before building a recorder. The last test also checks
 * that reports of a kind a recorder does not take only log an error.
 */
using System;
using System.IO;
using System.Linq;
using Prime31.MessageKit;
using Xunit;

public class ScoreRecorderTests : GameTest
{
    int _ended;

    /// <summary>
    /// Counts every OnScoresRecorded raise in _ended and returns the same recorder, so a test can
    /// build and hook it in one expression.
    /// </summary>
    T Recorder<T>(T recorder) where T : ScoreRecorder
    {
        recorder.OnScoresRecorded += () => _ended++;
        return recorder;
    }

    [Fact]
    public void SoleWinnerEndsOnTheFirstWin()
    {
        Join(0, 1, 2);
        var recorder = Recorder(new SoleWinnerScoreRecorder());

        // The second win comes after the first has already ended play, so it changes neither the
        // end count, the winners nor pad 0's win count.
        recorder.RecordWin(2);
        recorder.RecordWin(0);

        Assert.Equal(1, _ended);
        Assert.Equal(new[] { 2 }, Players.GetWinners());
        Assert.Equal(new[] { 0, 0, 1 }, new[] { 0, 1, 2 }.Select(Players.GetPlayerWinCount));
    }

    [Fact]
    public void LastToReportWinsEndsWhenAllButOneHaveLost()
    {
        Join(0, 1, 3);
        var recorder = Recorder(new LastToReportWinsScoreRecorder());

        // Pad 3's repeated loss must not count twice: with three pads, two losses from one pad
        // leave the recorder waiting, and only pad 0's loss leaves pad 1 as the last one standing.
        recorder.RecordLoss(3);
        recorder.RecordLoss(3);
        Assert.Equal(0, _ended);
        recorder.RecordLoss(0);

        Assert.Equal(1, _ended);
        Assert.Equal(new[] { 1 }, Players.GetWinners());
        Assert.True(Players.DidPlayerWinLastGame(1));
    }

    [Fact]
    public void LastToReportLosesGivesTheFirstReporterTheWin()
    {
        Join(0, 1, 2);
        var recorder = Recorder(new LastToReportLosesScoreRecorder());

        // The first pad to report a win, pad 2, is the winner; the second report ends play because
        // only pad 1 would be left to report last.
        recorder.RecordWin(2);
        Assert.Equal(0, _ended);
        recorder.RecordWin(0);

        Assert.Equal(1, _ended);
        Assert.Equal(new[] { 2 }, Players.GetWinners());
        Assert.Equal(0, Players.GetPlayerWinCount(0));
    }

    [Fact]
    public void EveryoneReportsSharesFirstPlaceOnATieWhenTimeIsUp()
    {
        Join(0, 1, 2);
        var recorder = Recorder(new EveryoneReportsScoreRecorder());

        // Scores add up per pad, so pad 2 reaches 4 + 1 = 5 and ties pad 0, and both win; the
        // second TimeUp post must not end play again.
        recorder.RecordScore(0, 5);
        recorder.RecordScore(1, 3);
        recorder.RecordScore(2, 4);
        recorder.RecordScore(2, 1);
        Assert.Equal(0, _ended);
        MessageKit.post(MessageKitMessages.TimeUp);
        MessageKit.post(MessageKitMessages.TimeUp);

        Assert.Equal(1, _ended);
        Assert.Equal(new[] { 0, 2 }, Players.GetWinners());
        Assert.Equal(0, Players.GetPlayerWinCount(1));
    }

    [Fact]
    public void ReportsOfTheWrongKindOrAfterTheEndChangeNothing()
    {
        Join(0, 1);
        // Console output is captured so the error lines can be counted, and it is restored in
        // finally so later tests print normally.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            var sole = Recorder(new SoleWinnerScoreRecorder());
            sole.RecordLoss(0);
            sole.RecordScore(0, 1);
            var everyone = Recorder(new EveryoneReportsScoreRecorder());
            everyone.RecordWin(0);
            everyone.RecordLoss(0);
            var lastWins = Recorder(new LastToReportWinsScoreRecorder());
            lastWins.RecordWin(0);
            lastWins.RecordScore(0, 1);
            var lastLoses = Recorder(new LastToReportLosesScoreRecorder());
            lastLoses.RecordLoss(0);
            lastLoses.RecordScore(0, 1);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Each of the eight mismatched calls above writes one line starting with Error: and
        // records nothing.
        Assert.Equal(8, log.ToString().Split('\n').Count(line => line.StartsWith("Error:")));
        Assert.Equal(0, _ended);
        Assert.Empty(Players.GetWinners());

        // A fresh recorder still works afterwards: pad 0 losing leaves pad 1 as the last of two,
        // so play ends with pad 1 winning.
        var recorder = Recorder(new LastToReportWinsScoreRecorder());
        recorder.RecordLoss(0);
        recorder.RecordLoss(1);
        Assert.Equal(1, _ended);
        Assert.Equal(new[] { 1 }, Players.GetWinners());
    }
}
