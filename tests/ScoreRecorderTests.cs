using System;
using System.IO;
using Prime31.MessageKit;
using UnityEngine;
using Xunit;

public class ScoreRecorderTests : GameTest
{
    [Fact]
    public void SoleWinnerEndsOnTheFirstWin()
    {
        Join(0, 1, 2);
        var recorder = new SoleWinnerScoreRecorder();
        int ended = 0;
        recorder.OnScoresRecorded += () => ended++;

        recorder.RecordWin(2);
        recorder.RecordWin(0);

        Assert.Equal(1, ended);
        Assert.Equal(new[] { 2 }, Players.GetWinners());
        Assert.Equal(1, Players.GetPlayerWinCount(2));
        Assert.Equal(0, Players.GetPlayerWinCount(0));
    }
}
