// The engine's part, on the stand-ins: builds each scene as it loads (blank art and sound, a font of
// glyph prefabs for the texts) and plays one scripted session from the title to the lobby's cheer.
// It presses buttons and delivers the chop's animation event and contact; the game decides the rest.
using System;
using System.Collections.Generic;
using Prime31.MessageKit;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All state is static, shared by Main, Frame and Build; Build fills it from the sceneLoaded
/// handler, which the host calls at the end of the frame that loads a scene, so fields such as
/// _crops hold the new scene's objects only after Until has seen that scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// Build matches the loaded scene's name against these, and Ready waits on them.
    /// </summary>
    const string Title = "Title", Lobby = "Lobby", Tutorial = "Tutorial", ChopCrop = "ChopCrop";

    /// <summary>
    /// The glyphs are prefabs, so the scene loads that destroy each scene's objects leave them
    /// alive, and every TextRenderer made by Text shares this one list.
    /// </summary>
    static List<GameObject> _font = new List<GameObject>();
    /// <summary>
    /// Each renderer's last printed text, null until it first shows a non-empty one; Build clears
    /// it because the previous scene's renderers are gone.
    /// </summary>
    static Dictionary<TextRenderer, string> _shown = new Dictionary<TextRenderer, string>();
    static GameMode _gameMode;
    /// <summary>
    /// Set each time a lobby is built; Frame reports it once it plays and then sets it to null.
    /// </summary>
    static AudioSource _cheer;
    /// <summary>
    /// Indexed by pad, for pads 0 and 1 only; Crop refills them every time the ChopCrop scene is
    /// built.
    /// </summary>
    static ChopCropDeath[] _crops = new ChopCropDeath[2];
    static ChopCropKnifeLogic[] _knives = new ChopCropKnifeLogic[2];
    /// <summary>
    /// Set by the AudienceCheer observer and never set back, so it is true from the first cheer on.
    /// </summary>
    static bool _playing;

    /// <summary>
    /// Returns 0 after the session; Until ends the process with 1 instead if a wait never finishes.
    /// </summary>
    public static int Main()
    {
        foreach (char c in "abcdefghijklmnopqrstuvwxyz0123456789 !?.,'-:")
        {
            var glyph = new GameObject("Glyph " + c);
            glyph.AddComponent<FontCharacter>().character = c;
            _font.Add(Host.MakePrefab(glyph));
        }

        var chopCrop = ScriptableObject.CreateInstance<Minigame>();
        chopCrop.displayName = "Chop Crop";
        chopCrop.startText = "Chop!";
        chopCrop.instructions = "Dash with the right trigger, chop with the left. The last crop standing wins.";
        chopCrop.sceneName = ChopCrop;
        chopCrop.scoreRecorderType = ScoreRecorderType.LastToReportWins;
        chopCrop.timer = 0;
        chopCrop.screenshot = new Sprite();
        chopCrop.controls = Host.MakePrefab(new GameObject("Controls"));
        chopCrop.minigameSong = new AudioClip();
        chopCrop.startSoundEffect = new AudioClip();

        _gameMode = ScriptableObject.CreateInstance<GameMode>();
        _gameMode.initialSceneName = Lobby;
        _gameMode.returnSceneName = Lobby;
        _gameMode.minigames = new List<Minigame> { chopCrop };

        // Added once, before any scene, and kept for the whole run, since only Host.Reset clears
        // MessageKit and Main never calls it.
        MessageKit.addObserver(Messages.AudienceCheer, () => { _playing = true; Say("play starts"); });
        MessageKit.addObserver(Messages.RoundOver, () => Say("the round is over"));
        // Build runs inside the host's end of frame, after the old scene's root objects are
        // destroyed, so the new objects get Start at the next frame's start.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);

        // LoadScene only records the name: the title is built at the end of the first frame Run
        // plays, and Run(0.5f) gives it 25 frames of 0.02 s before Start is pressed.
        SceneManager.LoadScene(Title);
        Run(0.5f);
        Tap(0, Controllers.Start);

        Until(() => Ready(Lobby), "the lobby");
        // Pads 0 and 1 press A before pad 0 presses Start; they are the two pads that get crops in
        // ChopCrop.
        Tap(0, Controllers.A);
        Tap(1, Controllers.A);
        Tap(0, Controllers.Start);

        Until(() => Ready(Tutorial), "the tutorial");
        Tap(0, Controllers.A);

        Until(() => _playing, "the round to start");
        // Pad 1's knife chops at pad 0's crop until that crop's ChopCropDeath tests false.
        var rival = _crops[0];
        var knife = _knives[1];
        while (rival)
        {
            // The stub Animator keeps every trigger it is given, so a count that grows during the
            // tap's frame shows the knife logic took the press; a refused press adds nothing and
            // skips the contact.
            int swings = knife.knifeChopAnimator.triggers.Count;
            Tap(1, Controllers.LeftTrigger);
            if (knife.knifeChopAnimator.triggers.Count > swings)
            {
                // The swing's animation reaches its contact frame, and the hitbox meets the crop.
                Run(0.1f);
                // Called by hand because the stub Animator runs no animation events; the Run(0.1f)
                // before it is 5 frames.
                knife.OnChopContact();
                // The hit is delivered only if OnChopContact left the hitbox on, with the rival's
                // Collider2D as the other collider, since the stubs detect no contacts themselves.
                if (knife.chopHitbox.activeSelf)
                {
                    Say("pad 1's knife meets pad 0's crop");
                    knife.chopHitbox.SendMessage("OnTriggerEnter2D", rival.GetComponent<Collider2D>());
                }
            }
            // The next tap comes chopCooldown seconds later; a press the knife refuses anyway is
            // caught by the trigger count check.
            Run(knife.chopCooldown);
        }

        // Frame clears _cheer once the new lobby's cheer plays.
        Until(() => Scene == Lobby && !_cheer, "the lobby's cheer");
        // Pads 0 to 3 are checked, and only the playing ones are printed, under Players' names, so
        // pad 0 prints as Player 1.
        for (int i = 0; i < 4; i++)
        {
            if (Players.IsPlayerPlaying(i))
            {
                Console.WriteLine($"{Players.GetPlayerFullName(i)}: {Players.GetPlayerWinCount(i)} win(s)");
            }
        }
        return 0;
    }

    /// <summary>
    /// At 1.5 s the prefix is "  1.50s": the time is right-aligned in six characters with two
    /// decimals.
    /// </summary>
    static void Say(string line) => Console.WriteLine($"{Time.time,6:0.00}s  {line}");

    static string Scene => SceneManager.GetActiveScene().name;

    // The scene is loaded and uncovered.
    static bool Ready(string scene) => Scene == scene && Transitioner.Instance.CanTransition();

    // One frame, then prints each new text a TextRenderer shows and the lobby's cheer.
    static void Frame()
    {
        Host.Frame();
        // A copy of the keys is walked because the loop writes to _shown.
        foreach (var renderer in new List<TextRenderer>(_shown.Keys))
        {
            // A destroyed renderer tests false and is skipped; an empty or unchanged text is not
            // printed, so each new text is printed once.
            if (renderer && !string.IsNullOrEmpty(renderer.text) && renderer.text != _shown[renderer])
            {
                _shown[renderer] = renderer.text;
                Say($"{renderer.name}: \"{renderer.text}\"");
            }
        }
        // Setting _cheer to null makes the cheer print once per lobby build, and that null is what
        // Main's last wait looks for.
        if (_cheer && _cheer.isPlaying)
        {
            Say("the lobby cheers the winners");
            _cheer = null;
        }
    }

    static void Run(float seconds)
    {
        // The frame count is seconds / 0.02 rounded: 0.1 s gives 5 frames and 0.5 s gives 25.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++)
        {
            Frame();
        }
    }

    static void Until(Func<bool> done, string what)
    {
        // The condition is tested before each frame, so one already true costs no frame; after
        // 3000 frames, 60 s of game time, the run stops with exit code 1.
        for (int i = 0; !done(); i++)
        {
            if (i == 3000)
            {
                Console.Error.WriteLine("Stuck waiting for " + what);
                Environment.Exit(1);
            }
            Frame();
        }
    }

    // Holds the button for one frame.
    static void Tap(int pad, string action)
    {
        Say($"pad {pad} presses {action}");
        // The button is set before the frame, in which Host.Frame ticks ReInput.players before any
        // Update, and released after it, so each Tap costs exactly one frame.
        ReInput.players.GetPlayer(pad).SetButton(action, true);
        Frame();
        ReInput.players.GetPlayer(pad).SetButton(action, false);
    }

    static void Build(string scene)
    {
        // Runs for every loaded scene; a name none of the branches match, such as the title's
        // "Credits", leaves the scene empty apart from this line.
        Say("scene " + scene);
        _shown.Clear();
        if (scene == Title)
        {
            // Tagged MainCamera, the tag the stub's Camera.main looks for.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            var g = new GameObject("Title");
            var title = g.AddComponent<TitleScreenAnimations>();
            title.smokeParticles = new List<ParticleSystem>();
            title.sizzleAudioSource = Audio(g);
            title.foodSpriteRenderer = Child("Food", g).AddComponent<SpriteRenderer>();
            title.foodSprites = new List<Sprite> { new Sprite() };
            title.chewAudioSource = Audio(g);
            title.chewNoises = new List<AudioClip> { new AudioClip() };
            title.cameraShake = camera.AddComponent<CameraShake>();
            title.mainCamera = camera.AddComponent<Camera>();
            title.backgroundFoodSprites = new List<SpriteRenderer> { Child("Background", g).AddComponent<SpriteRenderer>() };
            title.burpAudioSource = Audio(g);
            title.burpNoises = new List<AudioClip> { new AudioClip() };
            title.titleLettersMovement = new List<TransformCircularMovement>();
            title.mainTextHolder = Child("Title text", g).transform;
            title.mainFoodTransform = title.foodSpriteRenderer.transform;
            title.startSound = Audio(g);
            title.biteAnimator = title.foodSpriteRenderer.gameObject.AddComponent<Animator>();
            title.initialScene = Lobby;
            title.creditsScene = "Credits";
            // The game mode built in Main, whose initial and return scenes are both Lobby.
            title.hardCodedGameMode = _gameMode;
        }
        else if (scene == Lobby)
        {
            // One join object per pad 0 to 3; the hue is pad / 4, so pad 0 gets hue 0, pad 1 0.25,
            // pad 2 0.5 and pad 3 0.75.
            for (int pad = 0; pad < 4; pad++)
            {
                var join = new GameObject("Pad " + pad).AddComponent<EndlessJoinLeave>();
                join.playerNumber = Number(pad);
                join.activateWhenPlaying = new List<GameObject>();
                join.activateWhenLeaving = new List<GameObject>();
                join.playerCamera = join.gameObject.AddComponent<Camera>();
                join.playerColor = ScriptableObject.CreateInstance<ColorReference>();
                join.playerColor.Value = Color.HSVToRGB(pad / 4f, 0.7f, 0.8f);
                join.inactiveColor = ScriptableObject.CreateInstance<ColorReference>();
                join.audioSource = Audio(join.gameObject);
                join.joinAudioClip = new AudioClip();
                join.leaveAudioClip = new AudioClip();
            }
            var lobby = new GameObject("Lobby");
            lobby.AddComponent<EndlessStartNextGame>().startMinigameAudioSource = Audio(lobby);
            // The cheer source is kept so Frame can tell when it starts playing.
            _cheer = lobby.AddComponent<EndlessWinner>().winnerCheerAudioSource = Audio(lobby);
        }
        else if (scene == Tutorial)
        {
            var g = new GameObject("Tutorial page");
            var setup = g.AddComponent<TutorialSetup>();
            setup.screenshot = Child("Screenshot", g).AddComponent<SpriteRenderer>();
            setup.controlsLocation = Child("Controls spot", g).transform;
            setup.gameTitleText = Text("game title");
            setup.instructionsText = Text("instructions");
            setup.instructionsText.maxCharactersPerLine = 40;
            setup.gameHeaderLocation = Child("Header", g).transform;
        }
        else if (scene == ChopCrop)
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            // One CameraShake is shared by both knives.
            var shake = camera.AddComponent<CameraShake>();

            var g = new GameObject("Minigame");
            var logic = g.AddComponent<MinigameLogic>();
            logic.announcerAudioSource = Audio(g);
            logic.countdownNumbersAudioClips = new List<AudioClip> { new AudioClip(), new AudioClip(), new AudioClip() };
            logic.finishSound = new AudioClip();
            logic.countdownNumbersSpriteRenderer = new GameObject("Countdown").AddComponent<SpriteRenderer>();
            logic.countdownNumberSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
            logic.countdownAnimator = logic.countdownNumbersSpriteRenderer.gameObject.AddComponent<Animator>();
            logic.startTextRenderer = Text("start text");
            logic.musicAudioSource = Audio(g);
            logic.winnerTextRenderer = Text("winner text");
            logic.nameRenderers = new List<TextRenderer>();
            // Four name renderers, one per pad, though only two crops are built.
            for (int pad = 0; pad < 4; pad++)
            {
                logic.nameRenderers.Add(Text("name " + pad));
            }
            logic.timeBetweenNameDisplays = 0.6f;
            logic.displayNameSound = Sounds(g);
            logic.countdownTimer = new GameObject("Timer").AddComponent<MinigameCountdownTimer>();
            logic.countdownTimer.timerRenderer = Text("timer");
            logic.countdownTimer.timerAnimator = logic.countdownTimer.gameObject.AddComponent<Animator>();

            for (int pad = 0; pad < 2; pad++)
            {
                Crop(pad, shake);
            }
        }
    }

    // A crop for the pad, with its knife as a child.
    static void Crop(int pad, CameraShake shake)
    {
        var number = Number(pad);
        var crop = new GameObject("Crop " + pad);
        // Pad 0 stands at x = -2 and pad 1 at x = 2.
        crop.transform.position = new Vector3(pad * 4 - 2, 0, 0);
        crop.AddComponent<Rigidbody2D>();
        // Main passes this collider to the other pad's knife hitbox as the rival's collider.
        crop.AddComponent<Collider2D>();
        // One Animator is shared by the dash and facing components.
        var animator = crop.AddComponent<Animator>();
        var images = Child("Images", crop);

        var dash = crop.AddComponent<ChopCropDash>();
        dash.playerNumber = number;
        dash.animator = animator;
        dash.dashParticles = Child("Dash", crop).AddComponent<ParticleSystem>();
        dash.dashReadyParticles = new List<ParticleSystem>();
        dash.dashSoundEffect = Sounds(crop);

        var death = _crops[pad] = crop.AddComponent<ChopCropDeath>();
        death.playerNumber = number;
        death.hitParticles = Child("Hit", crop).AddComponent<ParticleSystem>();
        death.deadParticles = Child("Dead", crop).AddComponent<ParticleSystem>();
        death.bodySprite = images.AddComponent<SpriteRenderer>();
        death.firstHitSprite = new Sprite();
        death.secondHitSprite = new Sprite();

        var facing = crop.AddComponent<CropChopCropAnimation>();
        facing.animator = animator;
        facing.imagesTransform = images.transform;

        var g = Child("Knife", crop);
        var knife = _knives[pad] = g.AddComponent<ChopCropKnifeLogic>();
        knife.playerNumber = number;
        knife.chopParticles = g.AddComponent<ParticleSystem>();
        knife.knifeReadyParticles = Child("Ready", g).AddComponent<ParticleSystem>();
        knife.chopAudioSource = Audio(g);
        knife.knifeChopAnimator = g.AddComponent<Animator>();
        knife.cameraShake = shake;
        knife.chopHitbox = Child("Hitbox", g);
        knife.chopHitbox.AddComponent<Collider2D>();
        knife.chopHitbox.AddComponent<ChopCropKnifeHit>().playerNumber = number;
        // The hitbox starts inactive; Main delivers a hit only once OnChopContact has turned it
        // on.
        knife.chopHitbox.SetActive(false);
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // A parented child is destroyed with its parent and, not being a root object, is not
        // picked out separately on a scene load.
        child.transform.parent = parent.transform;
        return child;
    }

    static AudioSource Audio(GameObject gameObject) => gameObject.AddComponent<AudioSource>();

    static SoundEffectRandomizer Sounds(GameObject gameObject)
    {
        var sounds = gameObject.AddComponent<SoundEffectRandomizer>();
        sounds.audioSource = Audio(gameObject);
        sounds.soundEffects = new List<AudioClip> { new AudioClip() };
        return sounds;
    }

    /// <summary>
    /// Each call makes a new IntReference, so no two components share one number object.
    /// </summary>
    static IntReference Number(int pad)
    {
        var number = ScriptableObject.CreateInstance<IntReference>();
        number.Value = pad;
        return number;
    }

    static TextRenderer Text(string name)
    {
        var text = new GameObject(name).AddComponent<TextRenderer>();
        text.fontCharacters = _font;
        text.alignment = TextRenderer.TextAlignment.Center;
        // Registering with null means the renderer's first non-empty text is printed.
        _shown[text] = null;
        return text;
    }
}
