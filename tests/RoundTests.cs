/*
 * Drives a whole minigame round through the game host, frame by frame, and checks what the round
 * shows and plays at each stage. Round builds the minigame, the game mode and every renderer,
 * audio source and animator the round logic reads, joins pads 0 to 2, and hooks counters onto the
 * cheer and round-over messages. Until and Host.Run advance time. The timed test pushes points
 * over MessageKit and follows the round back to the return scene, while the untimed test ends the
 * round with a PlayerDie message.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : GameTest
{
    MinigameLogic _round;
    Minigame _game;
    /// <summary>
    /// _started counts AudienceCheer posts and _over counts RoundOver posts, so the tests can check
    /// that each one fires once.
    /// </summary>
    int _started, _over;

    // A minigame scene with pads 0 to 2 playing; counts the starts and ends of play.
    void Round(ScoreRecorderType type, int timer)
    {
        _game = ScriptableObject.CreateInstance<Minigame>();
        _game.startText = "go";
        _game.scoreRecorderType = type;
        _game.timer = timer;
        _game.minigameSong = new AudioClip();
        _game.startSoundEffect = new AudioClip();
        var mode = ScriptableObject.CreateInstance<GameMode>();
        mode.returnSceneName = "Lobby";
        mode.minigames = new List<Minigame> { _game };
        GameInformation.SetCurrentGameMode(mode);
        GameInformation.SetRandomMinigame();
        Join(0, 1, 2);

        var r = _round = Make<MinigameLogic>();
        r.announcerAudioSource = Make<AudioSource>();
        r.musicAudioSource = Make<AudioSource>();
        r.countdownNumbersAudioClips = new List<AudioClip> { new AudioClip(), new AudioClip(), new AudioClip() };
        r.finishSound = new AudioClip();
        r.countdownNumbersSpriteRenderer = Make<SpriteRenderer>();
        r.countdownNumberSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        r.countdownAnimator = Make<Animator>();
        r.startTextRenderer = Text();
        r.winnerTextRenderer = Text();
        // There are four name renderers for three playing pads, so the fourth is expected to stay
        // blank once the names are shown.
        r.nameRenderers = Enumerable.Range(0, 4).Select(_ => Text()).ToList();
        r.timeBetweenNameDisplays = .3f;
        r.displayNameSound = Make<SoundEffectRandomizer>();
        r.displayNameSound.audioSource = Make<AudioSource>();
        r.displayNameSound.soundEffects = new List<AudioClip> { new AudioClip() };
        r.countdownTimer = Make<MinigameCountdownTimer>();
        r.countdownTimer.timerRenderer = Text();
        r.countdownTimer.timerAnimator = Make<Animator>();
        MessageKit.addObserver(Messages.AudienceCheer, () => _started++);
        MessageKit.addObserver(Messages.RoundOver, () => _over++);
    }

    /// <summary>
    /// Advances one host frame at a time until done returns true, stopping after 2000 frames; if it
    /// stops at that limit it returns quietly, and the assertions that follow fail instead.
    /// </summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Host.Frame();
        }
    }

    [Fact]
    public void ARoundPlaysThroughItsTimerAndReturnsToTheLobby()
    {
        // Setup runs from the sceneLoaded callback, so it happens after the transition below loads
        // the Round scene rather than before it.
        SceneManager.sceneLoaded += (scene, mode) => Round(ScoreRecorderType.EveryoneReports, 8);
        Transitioner.Instance.TransitionToScene("Round");
        // The waits add up: at 0.52 s the start text reads go with controllers off, at 0.82 s the
        // names are still blank, and by 1.72 s the start text is hidden, the three names are shown
        // and the name sound is playing.
        Host.Run(.52f);
        var timer = _round.countdownTimer;
        Assert.Equal("go", Shown(_round.startTextRenderer));
        Assert.False(Controllers.AreOn);
        Host.Run(.3f);
        Assert.All(_round.nameRenderers, t => Assert.Equal("", Shown(t)));
        Host.Run(.9f);
        Assert.False(_round.startTextRenderer.gameObject.activeSelf);
        Assert.Equal(new[] { "player 1", "player 2", "player 3", "" }, _round.nameRenderers.Select(Shown));
        Assert.True(_round.displayNameSound.audioSource.isPlaying);

        var shown = new List<Sprite>();
        // Records each distinct sprite the countdown renderer shows until the controllers switch
        // on, so the assertion below checks that the three countdown sprites each appeared once
        // and in list order.
        Until(() =>
        {
            if (shown.LastOrDefault() != _round.countdownNumbersSpriteRenderer.sprite)
                shown.Add(_round.countdownNumbersSpriteRenderer.sprite);
            return Controllers.AreOn;
        });
        Assert.All(_round.nameRenderers, t => Assert.True(t == null));
        Assert.Equal(_round.countdownNumberSprites, shown);
        Assert.Equal(Enumerable.Repeat("Pulse", 4), _round.countdownAnimator.triggers);
        Assert.False(_round.countdownNumbersSpriteRenderer.gameObject.activeSelf);
        Assert.True(_round.startTextRenderer.gameObject.activeSelf);
        Assert.Same(_game.startSoundEffect, _round.announcerAudioSource.clip);
        Assert.Same(_game.minigameSong, _round.musicAudioSource.clip);
        Assert.True(_round.musicAudioSource.isPlaying && _round.musicAudioSource.volume < 1);
        Assert.Equal(1, _started);
        Assert.Equal("8", Shown(timer.timerRenderer));

        // Pads 0 and 2 get 2 points and pad 1 gets 1, a tie for first that later reads players 1 3
        // win!, since the displayed names count pads from 1.
        MessageKit<int, int>.post(Messages.AddPoint, 0, 2);
        MessageKit<int, int>.post(Messages.AddPoint, 1, 1);
        MessageKit<int, int>.post(Messages.AddPoint, 2, 2);
        // Music pitch first rises above 1 when the timer shows 3, is still under 1.1 on that
        // frame, and reaches exactly 1.1 within the next 1.1 s.
        Until(() => _round.musicAudioSource.pitch > 1);
        Assert.Equal("3", Shown(timer.timerRenderer));
        Assert.True(_round.musicAudioSource.pitch < 1.1f);
        Host.Run(1.1f);
        Assert.Equal(1.1f, _round.musicAudioSource.pitch);
        Assert.Equal(0, _over);

        // The round is over once the controllers switch off: RoundOver has been posted once, the
        // timer text is cleared with a BigPulse trigger, and the finish sound is loaded.
        Until(() => !Controllers.AreOn);
        Assert.Equal(1, _over);
        Assert.Equal("", Shown(timer.timerRenderer));
        Assert.Contains("BigPulse", timer.timerAnimator.triggers);
        Assert.Same(_round.finishSound, _round.announcerAudioSource.clip);
        // 1.7 s later the music has dropped to 0.35 volume and the winner text is shown; 4.1 s
        // after that, the game mode's Lobby scene is active.
        Host.Run(1.7f);
        Assert.Equal(.35f, _round.musicAudioSource.volume);
        Assert.Equal("players 1 3 win!", Shown(_round.winnerTextRenderer));
        Host.Run(4.1f);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// With a timer of 0 the countdown never starts, so play goes on until a PlayerDie message ends
    /// it within that same call; pad 2 gives player 3 wins!, while the unjoined pad 3 gives
    /// everyone loses!.
    /// </summary>
    [Theory]
    [InlineData(2, "player 3 wins!")]
    [InlineData(3, "everyone loses!")] // pad 3 is not playing
    public void ARoundWithoutATimerEndsOnTheRecordersResult(int winner, string text)
    {
        // Called directly, not through a scene load, and the test then waits for the controllers
        // to come on before running 20 s with no timer triggers.
        Round(ScoreRecorderType.SoleWinner, 0);
        Until(() => Controllers.AreOn);
        Host.Run(20);
        Assert.Empty(_round.countdownTimer.timerAnimator.triggers);
        Assert.True(Controllers.AreOn);

        MessageKit<int>.post(Messages.PlayerDie, winner);
        Assert.Equal(1, _over);
        Assert.False(Controllers.AreOn);
        Host.Run(1.7f);
        Assert.Equal(text, Shown(_round.winnerTextRenderer));
    }
}
