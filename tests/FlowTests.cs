/*
 * Exercises the game's flow outside the minigames: the title screen, the mode pad, lobby seats,
 * the minigame start, winner rewards and the tutorial page. Each test builds its components by
 * hand and fills their fields, then steps frames and seconds through Host and reads scene names,
 * GameInformation and Players. Mode, Pick, Title and Seat build the fixtures; Mode also makes its
 * mode current, so a test that needs no current mode clears it right after. Input goes through
 * Join, Tap and Pad, and trigger contacts are sent as messages, so no physics step is involved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests : GameTest
{
    /// <summary>
    /// Distinct starting colours, so a test can tell whether an animation has moved a colour away
    /// from where it began.
    /// </summary>
    static readonly Color Red = new Color(1, 0, 0), Grey = new Color(.5f, .5f, .5f);

    /// <summary>
    /// Read after Host.Run, so a comparison shows whether a scene load took effect.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Besides building the mode, this installs it as the current game mode as a side effect.
    /// </summary>
    static GameMode Mode(params Minigame[] minigames)
    {
        var mode = ScriptableObject.CreateInstance<GameMode>();
        mode.initialSceneName = "Lobby";
        mode.minigames = minigames.ToList();
        GameInformation.SetCurrentGameMode(mode);
        return mode;
    }

    /// <summary>
    /// GetField only finds a public instance field named playerNumber, so T must declare one;
    /// otherwise GetField returns null and SetValue throws.
    /// </summary>
    static T Pick<T>(int pad) where T : Component, new()
    {
        var component = Make<T>();
        typeof(T).GetField("playerNumber").SetValue(component, Int(pad));
        return component;
    }

    /// <summary>
    /// Fills every reference the title screen uses, so no field is left null when its frame runs.
    /// </summary>
    static TitleScreenAnimations Title(GameMode mode)
    {
        var t = Make<TitleScreenAnimations>();
        t.smokeParticles = new List<ParticleSystem> { Make<ParticleSystem>() };
        t.sizzleAudioSource = Make<AudioSource>();
        t.chewAudioSource = Make<AudioSource>();
        t.burpAudioSource = Make<AudioSource>();
        t.startSound = Make<AudioSource>();
        t.foodSpriteRenderer = Make<SpriteRenderer>();
        t.foodSprites = new List<Sprite> { new Sprite(), new Sprite() };
        // chewNoises and burpNoises share one list holding one clip.
        t.chewNoises = t.burpNoises = new List<AudioClip> { new AudioClip() };
        t.mainCamera = Make<Camera>();
        // The shake sits on the camera's own object, so the test sees it as a change in the
        // camera's position.
        t.cameraShake = t.mainCamera.gameObject.AddComponent<CameraShake>();
        t.backgroundFoodSprites = new List<SpriteRenderer> { Make<SpriteRenderer>(), Make<SpriteRenderer>() };
        t.initialBackgroundColor = Red;
        t.initialFoodColor = Grey;
        t.titleLettersMovement = new List<TransformCircularMovement> { Make<TransformCircularMovement>() };
        t.mainTextHolder = new GameObject().transform;
        t.mainFoodTransform = new GameObject().transform;
        t.biteAnimator = Make<Animator>();
        t.initialScene = "Lobby";
        t.creditsScene = "Credits";
        // The first test shows that this mode is installed when no mode is current at the first
        // frame.
        t.hardCodedGameMode = mode;
        return t;
    }

    [Fact]
    public void TitleScreenPadsPlayWithTheFoodAndGoOn()
    {
        var mode = Mode();
        // Cleared after Mode set it, so the assertion after the first frame proves the screen
        // restored it from hardCodedGameMode.
        GameInformation.SetCurrentGameMode(null);
        var title = Title(mode);
        var camera = title.mainCamera;
        Host.Frame();
        Assert.Same(mode, GameInformation.GetCurrentGameMode());
        Assert.Equal(Red, camera.backgroundColor);
        Assert.Equal(Grey, title.backgroundFoodSprites[0].color);

        // Nulled first, so the Contains check proves the tap chose a sprite from foodSprites.
        title.foodSpriteRenderer.sprite = null;
        Tap(1, "RightBumper");
        Assert.Contains(title.foodSpriteRenderer.sprite, title.foodSprites);
        Assert.True(title.chewAudioSource.isPlaying);
        Assert.NotEqual(Vector3.zero, camera.transform.position);
        // By 0.3 s the shake has ended and the camera is back at the origin.
        Host.Run(.3f);
        Assert.Equal(Vector3.zero, camera.transform.position);

        Tap(2, "B");
        Assert.Equal(new[] { "Bite" }, title.biteAnimator.triggers);
        Tap(3, "X");
        Host.Run(.5f);
        Assert.True(title.burpAudioSource.isPlaying);
        Assert.NotEqual(Red, camera.backgroundColor);
        Assert.NotEqual(Grey, title.backgroundFoodSprites[1].color);

        // Holding the trigger keeps the smoke and sizzle going; releasing it stops both on the
        // next frame.
        Pad(0).SetButton("LeftTrigger", true);
        Host.Frame();
        Assert.True(title.smokeParticles[0].isPlaying && title.sizzleAudioSource.isPlaying);
        Pad(0).SetButton("LeftTrigger", false);
        Host.Frame();
        Assert.False(title.smokeParticles[0].isPlaying || title.sizzleAudioSource.isPlaying);

        // With full deflection the letter ends 1.2 from the origin, the food at (0, 1) and the
        // text at (0, 0.8).
        Pad(1).SetAxis("LeftStickHorizontal", 1);
        Pad(2).SetAxis("RightStickVertical", 1);
        Host.Frame();
        var letter = title.titleLettersMovement[0];
        Assert.Equal(1.2f, letter.transform.position.magnitude, 4);
        Assert.Equal(new Vector3(0, 1), title.mainFoodTransform.position);
        Assert.Equal(new Vector3(0, .8f), title.mainTextHolder.position);

        // Start leads to the Lobby and Y to Credits; each needs a second of Host time before the
        // scene name changes.
        Tap(0, "Start");
        Host.Run(1);
        Assert.Equal("Lobby", Scene);
        Title(mode);
        Host.Frame();
        Tap(3, "Y");
        Host.Run(1);
        Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void AJoinedPlayerOnAModePadStartsThatMode()
    {
        var mode = Mode();
        GameInformation.SetCurrentGameMode(null);
        var holder = Make<GameModeHolder>();
        holder.gameMode = mode;
        holder.startGameSound = Make<AudioSource>();
        // A collider on the holder stands for the mode pad that the player's trigger messages
        // report.
        var modePad = holder.gameObject.AddComponent<Collider2D>();
        var player = Pick<GameModeSelect>(1).gameObject;
        // Pads 0 and 2 are joined but pad 1 is not, so its first press of A must be ignored.
        Join(0, 2);
        Host.Frame();

        player.SendMessage("OnTriggerEnter2D", modePad);
        Tap(1, "A");
        // Pad 1 is now joined, but it has left the pad, so the next A is also ignored; both steps
        // are needed before a press counts.
        Join(0, 1);
        player.SendMessage("OnTriggerExit2D", modePad);
        Tap(1, "A");
        Assert.Null(GameInformation.GetCurrentGameMode());

        player.SendMessage("OnTriggerEnter2D", modePad);
        Tap(1, "A");
        Assert.Same(mode, GameInformation.GetCurrentGameMode());
        Host.Run(1);
        Assert.Equal("Lobby", Scene);
    }

    static EndlessJoinLeave Seat(int pad)
    {
        var seat = Pick<EndlessJoinLeave>(pad);
        seat.activateWhenPlaying = new List<GameObject> { new GameObject() };
        seat.activateWhenLeaving = new List<GameObject> { new GameObject() };
        seat.playerCamera = Make<Camera>();
        seat.playerColor = ColorRef(Red);
        seat.inactiveColor = ColorRef(Grey);
        seat.audioSource = Make<AudioSource>();
        seat.joinAudioClip = new AudioClip();
        seat.leaveAudioClip = new AudioClip();
        return seat;
    }

    [Fact]
    public void LobbyPadsJoinAndLeaveWhileMoreThanTwoPlay()
    {
        Join(0, 1);
        // Seats for pads 0 to 2 while only 0 and 1 are joined; the ActiveIfPlaying objects show
        // only for joined pad 1.
        var seats = new[] { Seat(0), Seat(1), Seat(2) };
        var shown = new[] { Pick<ActiveIfPlaying>(1).gameObject, Pick<ActiveIfPlaying>(2).gameObject };
        var seat = seats[2];
        // 0.8 s lets the seat colours settle: red for a joined seat, grey for an empty one.
        Host.Run(.8f);
        Assert.Equal(Red, seats[0].playerCamera.backgroundColor);
        Assert.Equal(Grey, seat.playerCamera.backgroundColor);
        Assert.True(shown[0].activeSelf);
        Assert.False(shown[1].activeSelf);

        Tap(2, "A");
        Assert.True(Players.IsPlayerPlaying(2));
        Assert.Equal(3, Players.CurrentNumberOfPlayers);
        Assert.Same(seat.joinAudioClip, seat.audioSource.clip);
        Assert.True(seat.activateWhenPlaying[0].activeSelf);
        // At 0.3 s the camera is between grey and red; by 0.8 s in all it is red, so the change is
        // a fade, not a jump.
        Host.Run(.3f);
        Assert.NotEqual(Grey, seat.playerCamera.backgroundColor);
        Assert.NotEqual(Red, seat.playerCamera.backgroundColor);
        Host.Run(.5f);
        Assert.Equal(Red, seat.playerCamera.backgroundColor);

        Pad(2).SetButton("B", true);
        // B held for 1.48 s still leaves player 2 playing, and the next frame drops them, so the
        // hold threshold falls between those two times.
        Host.Run(1.48f);
        Assert.True(Players.IsPlayerPlaying(2));
        Host.Frame();
        Assert.False(Players.IsPlayerPlaying(2));
        Assert.Equal(2, Players.CurrentNumberOfPlayers);
        Assert.Same(seat.leaveAudioClip, seat.audioSource.clip);
        Assert.True(seat.activateWhenLeaving[0].activeSelf);

        // With only two left, a two-second hold on B no longer removes player 1.
        Pad(1).SetButton("B", true);
        Host.Run(2);
        Assert.True(Players.IsPlayerPlaying(1));
    }

    [Fact]
    public void StartWithTwoJoinedPicksAMinigameAndGoesToTheTutorial()
    {
        var game = ScriptableObject.CreateInstance<Minigame>();
        Mode(game);
        var lobby = Make<EndlessStartNextGame>();
        lobby.startMinigameAudioSource = Make<AudioSource>();
        // With one player joined, Start does nothing; after Join(0, 1), Start on unjoined pad 2
        // still picks nothing.
        Join(0);
        Host.Frame();
        Tap(0, "Start");
        Join(0, 1);
        Tap(2, "Start");
        Assert.NotSame(game, GameInformation.GetCurrentMinigame());

        // The mode holds one minigame, so it is the one picked; the Tutorial scene follows a
        // second later.
        Tap(1, "Start");
        Assert.Same(game, GameInformation.GetCurrentMinigame());
        Assert.True(lobby.startMinigameAudioSource.isPlaying);
        Host.Run(1);
        Assert.Equal("Tutorial", Scene);
    }

    [Fact]
    public void LobbyRewardsLastGamesWinners()
    {
        Join(0, 1);
        // Pad 0 has six wins and is marked as finishing first; pad 1 has two wins and no finish.
        Players.GetPlayerInformation(0).wins = 6;
        Players.PlayerFinishedMinigame(0, 0);
        Players.GetPlayerInformation(1).wins = 2;
        var cheer = Make<EndlessWinner>();
        cheer.winnerCheerAudioSource = Make<AudioSource>();
        var prize = Host.MakePrefab(new GameObject { tag = "Prize" });
        var stomachs = new List<ParticleSystem>();
        var crowns = new List<GameObject>();
        for (int pad = 0; pad < 2; pad++)
        {
            var stomach = Pick<EndlessStomachLogic>(pad);
            stomachs.Add(stomach.dripParticles = Make<ParticleSystem>());
            var spawner = Pick<SpawnObjectFromWins>(pad);
            spawner.objects = new List<GameObject> { prize };
            spawner.timeBetweenSpawns = .1f;
            spawner.transform.position = new Vector3(pad, 0);
            crowns.Add(Pick<ActiveFromPlayerWin>(pad).gameObject);
        }
        Host.Frame();
        Assert.True(cheer.winnerCheerAudioSource.isPlaying);
        // Only the winner's stomach drips (rate 2) and only the winner's crown is shown.
        Assert.Equal(new[] { 2f, 0f }, stomachs.Select(s => s.emission.rateOverTime));
        Assert.Equal(new[] { true, false }, crowns.Select(c => c.activeSelf));
        Host.Run(1);
        // Spawners 0.1 s apart over a second count prizes by x: seven at x = 0 against the six
        // wins set, and two at x = 1, so the finished minigame counted one more win for pad 0.
        Assert.Equal(new[] { 7, 2 }, new[] { 0, 1 }.Select(x => GameObject.FindGameObjectsWithTag("Prize").Count(p => p.transform.position.x == x)));

        // After ResetWinStatus a new EndlessWinner finds no winner and stays silent.
        Players.ResetWinStatus();
        var quiet = Make<EndlessWinner>();
        quiet.winnerCheerAudioSource = Make<AudioSource>();
        Host.Frame();
        Assert.False(quiet.winnerCheerAudioSource.isPlaying);
    }

    [Fact]
    public void TutorialPageShowsTheMinigameAndGoesOn()
    {
        var game = ScriptableObject.CreateInstance<Minigame>();
        game.displayName = "Chop Crop";
        game.instructions = "dash - chop!";
        game.sceneName = "ChopCrop";
        // Page 9 puts "9" in the left page's left slot and clears its right slot, while the right
        // page shows 10 as 1 and 0.
        game.pageNumber = 9;
        game.screenshot = new Sprite();
        game.controls = Host.MakePrefab(new GameObject { tag = "Controls" });
        Mode(game);
        // With a single minigame in the mode, the random pick can only be this one.
        GameInformation.SetRandomMinigame();
        var page = Make<TutorialSetup>();
        page.screenshot = Make<SpriteRenderer>();
        page.controlsLocation = new GameObject().transform;
        page.controlsLocation.position = new Vector3(2, 1);
        page.gameTitleText = Text();
        page.instructionsText = Text();
        var numbers = Make<PageNumber>();
        var digits = numbers.pageNumberSprites = Enumerable.Range(0, 10).Select(_ => new Sprite()).ToList();
        var slots = new[] { numbers.leftPageNumberLeftSpriteRenderer = Make<SpriteRenderer>(), numbers.leftPagenumberRightSpriteRenderer = Make<SpriteRenderer>(),
            numbers.rightPageNumberLeftSpriteRenderer = Make<SpriteRenderer>(), numbers.rightPagenumberRightSpriteRenderer = Make<SpriteRenderer>() };
        // Preset so the null in the assertion proves the page cleared the slot.
        slots[1].sprite = new Sprite();
        var recipe = Make<RandomRecipe>();
        recipe.measurements = new List<string> { "cup" };
        recipe.ingredients = new List<string> { "egg" };
        recipe.ingredientRenderer = Text();
        Join(0, 1);
        Host.Frame();

        Assert.Same(game.screenshot, page.screenshot.sprite);
        Assert.Equal(new Vector3(2, 1), GameObject.FindGameObjectsWithTag("Controls").Single().transform.position);
        // The title is shown lowercased.
        Assert.Equal("chop crop", Shown(page.gameTitleText));
        Assert.Equal("dash - chop!", Shown(page.instructionsText));
        Assert.Equal(new[] { digits[9], null, digits[1], digits[0] }, slots.Select(s => s.sprite));
        // Three to seven repeats of an amount from 2 to 8 with the one measurement and ingredient.
        Assert.Matches("^([2-8] cup - egg){3,7}$", Shown(recipe.ingredientRenderer));

        // Pad 2 is not joined, so its A leaves the scene name empty; joined pad 1 moves on to the
        // minigame's sceneName.
        Tap(2, "A");
        Host.Run(1);
        Assert.Equal("", Scene);
        Tap(1, "A");
        Host.Run(1);
        Assert.Equal("ChopCrop", Scene);
    }
}
