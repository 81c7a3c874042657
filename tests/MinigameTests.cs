/*
 * Runs the minigames' behaviours one by one on scenes built in code. MinigameTest holds the shared
 * builders: children, particle effects, markers, constant curves, sound randomizers, colliders and
 * simulated trigger contacts. It also provides two message listeners: Record wires a ScoreRecorder
 * to MessageKit and counts finished rounds in roundsEnded, and Points collects every AddPoint
 * pair. Each test class then builds one minigame's objects, drives pads and contacts, and checks
 * velocities, animator triggers, scores and the winners the recorder reports.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31.MessageKit;
using UnityEngine;
using Xunit;

/// <summary>
/// Building blocks for the minigames' scenes: children, effects, contacts and the round's recorder.
/// </summary>
public abstract class MinigameTest : GameTest
{
    /// <summary>
    /// Raised once per OnScoresRecorded; tests check it is 0 before the deciding hit and 1 after
    /// it.
    /// </summary>
    protected int roundsEnded;

    /// <summary>
    /// The child is parented by transform, so it moves with the parent and shows up in
    /// GetComponentsInChildren.
    /// </summary>
    protected static T Child<T>(Component parent, string name = "child") where T : Component, new()
    {
        var child = Make<T>(name);
        child.transform.parent = parent.transform;
        return child;
    }

    protected static ParticleSystem Fx(Component parent) => Child<ParticleSystem>(parent);

    /// <summary>
    /// A bare transform at (x, y, 0), used as a spawn or attack boundary.
    /// </summary>
    protected static Transform At(float x, float y)
    {
        var marker = new GameObject("marker").transform;
        marker.position = new Vector3(x, y);
        return marker;
    }

    /// <summary>
    /// A curve with one key at time 0 evaluates to that value at every time, which makes
    /// curve-driven settings constant.
    /// </summary>
    protected static AnimationCurve Flat(float value) => new AnimationCurve(new Keyframe(0, value));

    /// <summary>
    /// Each randomizer gets its own AudioSource on the same object, so tests can check isPlaying
    /// per sound.
    /// </summary>
    protected static SoundEffectRandomizer Sfx(GameObject gameObject)
    {
        var sound = gameObject.AddComponent<SoundEffectRandomizer>();
        sound.audioSource = gameObject.AddComponent<AudioSource>();
        sound.soundEffects = new List<AudioClip> { new AudioClip() };
        return sound;
    }

    /// <summary>
    /// The existing collider is reused, so repeated contacts with one component always pass the
    /// same collider.
    /// </summary>
    protected static Collider2D Col(Component c) => c.GetComponent<Collider2D>() ?? c.gameObject.AddComponent<Collider2D>();

    // The physics engine's trigger contact: "at" meets the other's collider.
    protected static void Touch(Component at, Component other) => at.gameObject.SendMessage("OnTriggerEnter2D", Col(other));

    /// <summary>
    /// The vibration level of motor 0 on the pad's first joystick.
    /// </summary>
    protected static float Rumble(int pad) => Pad(pad).controllers.Joysticks[0].GetVibration(0);

    /// <summary>
    /// Subscribes the recorder to the round's message numbers as MinigameLogic.Start does.
    /// </summary>
    protected void Record(ScoreRecorder recorder)
    {
        MessageKit<int>.addObserver(Messages.LoserAcknowledged, recorder.RecordLoss);
        MessageKit<int>.addObserver(Messages.PlayerDie, recorder.RecordWin);
        MessageKit<int, int>.addObserver(Messages.AddPoint, recorder.RecordScore);
        // Any recorder subclass ends a round through this event, so roundsEnded counts finished
        // rounds whatever the scoring rule.
        recorder.OnScoresRecorded += () => roundsEnded++;
    }

    /// <summary>
    /// The returned list collects every (player, amount) posted as AddPoint from this call on.
    /// </summary>
    protected static List<(int, int)> Points()
    {
        var points = new List<(int, int)>();
        MessageKit<int, int>.addObserver(Messages.AddPoint, (player, n) => points.Add((player, n)));
        return points;
    }
}

public class ChopCropTests : MinigameTest
{
    /// <summary>
    /// One crop player: body, dash, knife and a hidden knife hitbox, all sharing the same
    /// playerNumber object and one animator.
    /// </summary>
    static ChopCropDeath Crop(int player, CameraShake shake)
    {
        var crop = Make<ChopCropDeath>("crop");
        var g = crop.gameObject;
        // The Int result is reused for dash, knife and hitbox, so all of them read one player
        // number.
        var number = crop.playerNumber = Int(player);
        var animator = Add<Animator>(g.transform);
        Add<Rigidbody2D>(g.transform);
        crop.hitParticles = Fx(crop);
        crop.deadParticles = Fx(crop);
        crop.bodySprite = Add<SpriteRenderer>(g.transform);
        crop.firstHitSprite = new Sprite();
        crop.secondHitSprite = new Sprite();
        var dash = Add<ChopCropDash>(g.transform);
        dash.playerNumber = number;
        dash.animator = animator;
        dash.dashParticles = Fx(crop);
        dash.dashReadyParticles = new List<ParticleSystem>();
        dash.dashSoundEffect = Sfx(g);
        var knife = Add<ChopCropKnifeLogic>(g.transform);
        knife.playerNumber = number;
        // Zero cooldown lets three chops land in consecutive frames.
        knife.chopCooldown = 0;
        knife.chopParticles = knife.knifeReadyParticles = Fx(crop);
        knife.chopAudioSource = Add<AudioSource>(g.transform);
        knife.knifeChopAnimator = animator;
        knife.cameraShake = shake;
        var hitbox = Child<ChopCropKnifeHit>(crop, "hitbox");
        hitbox.playerNumber = number;
        knife.chopHitbox = hitbox.gameObject;
        // The hitbox starts inactive, so only a chop can make a contact count.
        hitbox.gameObject.SetActive(false);
        return crop;
    }

    [Fact]
    public void DashThenThreeChopsKillTheRivalNotTheChopper()
    {
        Join(0, 1);
        Record(new LastToReportWinsScoreRecorder());
        var shake = Make<CameraShake>("camera");
        var mine = Crop(0, shake);
        var rival = Crop(1, shake);
        var body = mine.GetComponent<Rigidbody2D>();
        var animator = mine.GetComponent<Animator>();
        var hitbox = mine.GetComponentInChildren<ChopCropKnifeHit>();
        Host.Frame();

        // A dash with the stick at rest leaves the body still, but it still fires Dash and the
        // sound.
        Tap(0, "RightBumper");
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(new[] { "Dash" }, animator.triggers);
        Assert.True(mine.GetComponent<AudioSource>().isPlaying);
        // After a second, the stick up and RightTrigger give a dash of (0, 10).
        Host.Run(1);
        Pad(0).SetAxis("RightStickVertical", 1);
        Tap(0, "RightTrigger");
        Assert.Equal(new Vector2(0, 10), body.velocity);

        var sprites = new List<Sprite>();
        for (int i = 0; i < 3; i++)
        {
            Tap(0, "LeftTrigger");
            // The animation event call activates the hitbox, which the next assertion needs.
            mine.GetComponent<ChopCropKnifeLogic>().OnChopContact();
            Assert.True(hitbox.gameObject.activeSelf);
            // Touching its own crop must not count, so only the rival loses hits.
            Touch(hitbox, mine);
            Touch(hitbox, rival);
            sprites.Add(rival.bodySprite.sprite);
            Host.Frame();
        }
        // One more frame lets the hitbox deactivate and the rival's destruction take effect.
        Host.Frame();

        Assert.False(hitbox.gameObject.activeSelf);
        Assert.Equal(3, animator.triggers.Count(t => t == "Chop"));
        // The first hit shows firstHitSprite and the second and third show secondHitSprite; the
        // third hit destroys the rival.
        Assert.Equal(new[] { rival.firstHitSprite, rival.secondHitSprite, rival.secondHitSprite }, sprites);
        // The chopper's own count stays at 3 after its hitbox touched it.
        Assert.Equal(3, mine.hitsUntilDeath);
        Assert.False(rival);
        Assert.Equal(1, roundsEnded);
        Assert.Equal(new[] { 0 }, Players.GetWinners());
    }
}

public class FishBarrelTests : MinigameTest
{
    /// <summary>
    /// Both fish read pad 0 and differ only in which stick drives them, Left or Right.
    /// </summary>
    static FishBarrelFishLogic Fish(MovingJoystick stick, FishReporter reporter)
    {
        var fish = Make<FishBarrelFishLogic>("fish");
        var g = fish.gameObject;
        fish.playerNumber = Int(0);
        fish.rb2d = Add<Rigidbody2D>(g.transform);
        fish.joystickMovement = Add<JoystickMovement>(g.transform);
        fish.joystickMovement.playerNumber = fish.playerNumber;
        fish.joystickMovement._movingJoystick = stick;
        fish.fishAnimator = Add<Animator>(g.transform);
        fish.caughtAudio = Add<AudioSource>(g.transform);
        fish.imagesTransform = Child<SpriteRenderer>(fish, "images").transform;
        fish.attackCollider = Col(fish);
        fish.fishReporter = reporter;
        return fish;
    }

    /// <summary>
    /// The arm is a prefab tagged Hand with a hand child, so the test can find each spawned hand by
    /// tag.
    /// </summary>
    static FishBarrelAttacks Chef(Color skin)
    {
        var arm = new GameObject("arm") { tag = "Hand" };
        var hand = Child<FishBarrelHandGrab>(arm.transform, "hand");
        hand.handSpriteRenderer = hand.armSpriteRenderer = Add<SpriteRenderer>(hand);
        hand.handGrabSprite = new Sprite();
        hand.handTransform = hand.transform;
        hand.handAttackAnimator = Add<Animator>(hand);
        var chef = Make<FishBarrelAttacks>("chef");
        chef.attackHand = Host.MakePrefab(arm);
        chef.attackAreaLeftSide = At(-2, 0);
        chef.attackAreaRightSide = At(2, 0);
        // Constant curves: prepare speed 0.5, ten seconds between attacks and two hands per
        // attack.
        chef.armPrepareSpeedCurve = Flat(0.5f);
        chef.timeBetweenAttacks = Flat(10);
        chef.numberOfHandsCurve = Flat(2);
        chef.armSkinColor = ScriptableObject.CreateInstance<ColorList>();
        chef.armSkinColor.colors = new List<Color> { skin };
        chef.eyeAttackParticles = new List<ParticleSystem> { Fx(chef) };
        chef.chefAttackNoise = Sfx(chef.gameObject);
        return chef;
    }

    [Fact]
    public void FishSwimAndDashHandsAttackFromTheCheerAndTheSecondGrabLoses()
    {
        Join(0, 1);
        Record(new LastToReportWinsScoreRecorder());
        var reporter = Make<FishReporter>("reporter");
        var left = Fish(MovingJoystick.Left, reporter);
        var right = Fish(MovingJoystick.Right, reporter);
        var skin = new Color(0.8f, 0.6f, 0.5f);
        Chef(skin);
        Host.Frame();

        // The left stick alone moves the left fish to (0.2, 0); the right stick down with
        // RightBumper dashes the right fish to (0, -15.2).
        Pad(0).SetAxis("LeftStickHorizontal", 1);
        Pad(0).SetAxis("RightStickVertical", -1);
        Tap(0, "RightBumper");
        Near(new Vector2(0.2f, 0), left.rb2d.velocity);
        Near(new Vector2(0, -15.2f), right.rb2d.velocity);

        // Hands spawn only once the cheer is posted, two of them, tinted with the skin colour.
        MessageKit.post(Messages.AudienceCheer); // play starts, as MinigameLogic posts it
        var hands = GameObject.FindGameObjectsWithTag("Hand").Select(h => h.GetComponentInChildren<FishBarrelHandGrab>()).ToList();
        Assert.Equal(2, hands.Count);
        Assert.Equal(skin, hands[0].handSpriteRenderer.color);
        // By 2.6 s the second hand has fired Prepare and then Attack.
        Host.Run(2.6f);
        Assert.Equal(new[] { "Prepare", "Attack" }, hands[1].handAttackAnimator.triggers);

        // The first grab parents the fish to the hand and shows the grab sprite, but does not end
        // the round.
        Touch(hands[0], left);
        Assert.Equal(hands[0].handTransform, left.transform.parent);
        Assert.Equal(hands[0].handGrabSprite, hands[0].handSpriteRenderer.sprite);
        Assert.Equal(0, roundsEnded);
        // The second grab strips the fish's Rigidbody2D and JoystickMovement and ends the round,
        // with 1 as the only winner.
        Touch(hands[1], right);
        Host.Frame();
        Assert.False(right.rb2d);
        Assert.False(right.joystickMovement);
        Assert.Equal(1, roundsEnded);
        Assert.Equal(new[] { 1 }, Players.GetWinners());
    }
}

public class EatingTests : MinigameTest
{
    /// <summary>
    /// Each hand moves at speed 10 and shows _handClosedSprite while gripping.
    /// </summary>
    static HandLogic Hand(Component player)
    {
        var hand = Child<HandLogic>(player, "hand");
        Add<Rigidbody2D>(hand);
        Add<SpriteRenderer>(hand);
        hand._speed = 10;
        hand._handClosedSprite = new Sprite();
        hand._playerAudioSource = Add<AudioSource>(hand);
        return hand;
    }

    static MouthLogic Eater()
    {
        var player = Make<PlayerController>("player");
        player._leftHand = Hand(player);
        player._rightHand = Hand(player);
        var mouth = player._mouth = Child<MouthLogic>(player, "mouth");
        mouth.tag = "Mouth";
        // The mouth sits at (0.5, 0), between the two pieces of food at x = 1 and x = 3.
        mouth.transform.position = new Vector3(0.5f, 0);
        mouth._mouthAnimator = Add<Animator>(mouth);
        mouth._leftCheek = Child<SpriteRenderer>(mouth).transform;
        mouth._rightCheek = Child<SpriteRenderer>(mouth).transform;
        mouth._cheekSizeCurve = Flat(1);
        mouth._chewingSounds = mouth._burpingSounds = new List<AudioClip> { new AudioClip() };
        mouth._playerAudio = mouth.deathAudioSource = Add<AudioSource>(mouth);
        mouth._dropOnExplode = new List<GameObject>();
        mouth._playerObject = player.gameObject;
        mouth.playerNumber = Int(0);
        // Each food is worth 40 against a capacity of 100.
        mouth._stomachCapacity = 100;
        return mouth;
    }

    static FoodLogic Food(float x, GameObject chewParticles)
    {
        var food = Make<FoodLogic>("food");
        food.transform.position = new Vector3(x, 0);
        Add<Rigidbody2D>(food).mass = 10;
        Col(food);
        food._stomachPoints = 40;
        food._chews = 2;
        food._pulseScale = Flat(1);
        food.imageTransform = food.transform;
        food._foodSpriteRenderer = Add<SpriteRenderer>(food);
        // _chewParticles is private, so it is set through reflection.
        typeof(FoodLogic).GetField("_chewParticles", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(food, chewParticles);
        return food;
    }

    static float[] Masses(params FoodLogic[] foods) => foods.Select(f => f.GetComponent<Rigidbody2D>().mass).ToArray();

    [Fact]
    public void HandTakesNearestFreeFoodAndAFullStomachBurstsAndWins()
    {
        Join(0, 1);
        Record(new SoleWinnerScoreRecorder());
        var mouth = Eater();
        var hand = mouth._playerObject.GetComponent<PlayerController>()._leftHand;
        var chewParticles = Host.MakePrefab(Make<ParticleSystem>("chew").gameObject);
        var near = Food(1, chewParticles);
        var far = Food(3, chewParticles);
        Host.Frame();

        Pad(0).SetAxis("LeftStickHorizontal", 1);
        Host.Frame();
        // At full stick, one frame leaves the hand moving at (0.2, 0).
        Near(new Vector2(0.2f, 0), hand.GetComponent<Rigidbody2D>().velocity);
        Pad(0).SetAxis("LeftStickHorizontal", 0);

        // Far is touched first, yet holding the trigger grips near: its mass drops to 1 while far
        // keeps 10.
        Touch(hand, far);
        Touch(hand, near);
        Pad(0).SetButton("LeftTrigger", true);
        Host.Frame();
        Assert.Equal(hand._handClosedSprite, hand.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new[] { 1f, 10f }, Masses(near, far));

        // Food brought to the mouth snaps to the mouth's position and turns static.
        Touch(near, mouth);
        Host.Frame();
        Assert.Equal(mouth.transform.position, near.transform.position);
        Assert.Equal(RigidbodyType2D.Static, near.GetComponent<Rigidbody2D>().bodyType);
        Pad(0).SetButton("LeftTrigger", false);
        Host.Frame();
        Tap(0, "LeftBumper");
        // After release and a LeftBumper tap, near is back at 10 and far reads 1.
        Assert.Equal(new[] { 10f, 1f }, Masses(near, far));

        // Within half a second the food is gone, the player object is destroyed and the round ends
        // with player 0 as winner.
        Host.Run(0.5f);
        Assert.False(near);
        Assert.False(mouth._playerObject);
        Assert.Equal(1, roundsEnded);
        Assert.Equal(new[] { 0 }, Players.GetWinners());
    }
}

public class FruitTests : MinigameTest
{
    [Fact]
    public void TheTreeDropsFromTheCheerBasketsScoreSpikesKnockBackAndFliesHop()
    {
        var points = Points();
        var tree = Make<FruitSpawner>("tree");
        // Both sides are at (0, 5), so every drop lands there; ten-second intervals leave only the
        // cheer's drop inside the test.
        tree.leftSide = tree.rightSide = At(0, 5);
        tree.timeBetweenSpawns = tree.timeBetweenHazards = 10;
        var fruit = Make<FruitLogic>("fruit");
        fruit.tag = "Fruit";
        tree.fruits = new List<GameObject> { Host.MakePrefab(fruit.gameObject) };
        var spike = Make<FruitSpikeHit>("spike");
        spike.tag = "Spike";
        spike.hitSound = Sfx(spike.gameObject);
        tree.hazards = new List<GameObject> { Host.MakePrefab(spike.gameObject) };
        tree.treeAnimator = Add<Animator>(tree);
        tree.leafParticles = Fx(tree);
        var basket = Make<FruitCollect>("basket");
        basket.playerNumber = Int(0);
        basket.collectParticles = Fx(basket);
        basket.popSound = Sfx(basket.gameObject);
        var basketHit = Add<FruitBasketHit>(basket);
        basketHit.playerNumber = basket.playerNumber;
        basketHit.cameraShake = Make<CameraShake>("camera");
        // The fruit pile's body is the one a hazard knocks back.
        var basketBody = Child<Rigidbody2D>(basket, "fruit pile");
        var fly = Make<FruitFly>("fly");
        var flyBody = Add<Rigidbody2D>(fly);
        fly.flyArea = fly.flySpeed = new Vector2(4, 4);
        Host.Frame();

        MessageKit.post(Messages.AudienceCheer); // play starts, as MinigameLogic posts it
        var dropped = GameObject.FindGameObjectsWithTag("Fruit").Single();
        var hazard = GameObject.FindGameObjectsWithTag("Spike").Single();
        Assert.Equal(new Vector3(0, 5), dropped.transform.position);
        Assert.Contains("Shake", tree.treeAnimator.triggers);

        // A basket catch destroys the fruit, posts one point for player 0 and plays the pop.
        Touch(basket, dropped.transform);
        Host.Frame();
        Assert.False(dropped);
        Assert.Equal(new[] { (0, 1) }, points);
        Assert.True(basket.popSound.audioSource.isPlaying);

        // A spike hitting the basket throws the pile to (0, -20) and rumbles pad 0 at 0.8.
        hazard.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = basket.gameObject, contacts = new ContactPoint2D[1] });
        Near(new Vector2(0, -20), basketBody.velocity);
        Assert.Equal(0.8f, Rumble(0));

        var before = flyBody.velocity;
        // A fly touching the basket hops with a velocity change of 13, then keeps that velocity
        // through the next half second.
        Touch(fly, basket);
        Assert.Equal(13f, (flyBody.velocity - before).magnitude, 3);
        before = flyBody.velocity;
        Host.Run(0.5f);
        Assert.Equal(before, flyBody.velocity);
    }
}

public class KneadDoughTests : MinigameTest
{
    /// <summary>
    /// Pins for pads 1 and 2; their animator records Swing, and HitGroundAnimationEvent plays the
    /// ground particles.
    /// </summary>
    static KneadDoughRollingPinAttack Pin(int player)
    {
        var pin = Make<KneadDoughRollingPinAttack>("pin");
        pin.playerNumber = Int(player);
        pin.rollingPinAnimator = Add<Animator>(pin);
        pin.hitGroundParticles = Fx(pin);
        pin.hitSoundEffect = Sfx(pin.gameObject);
        return pin;
    }

    [Fact]
    public void HitsColourTheDoughAndTheLastNamesTheTopHitterLowerOnATie()
    {
        Join(0, 1, 2);
        Record(new SoleWinnerScoreRecorder());
        var dough = Make<KneadDoughDoughLogic>("dough");
        Add<Rigidbody2D>(dough);
        dough.faceAnimator = dough.bodyAnimator = Add<Animator>(dough);
        dough.doughSpriteRenderer = Add<SpriteRenderer>(dough);
        // Colours by player index: player 2 is blue; the faded list is each colour halfway to
        // black.
        var colours = new[] { Color.white, Color.black, new Color(0, 0, 1), Color.white };
        dough.playerColors = colours.Select(ColorRef).ToList();
        dough.playerFadedColors = colours.Select(c => ColorRef(Color.Lerp(c, Color.black, 0.5f))).ToList();
        dough.mainCamera = Make<Camera>("camera");
        // Four hits end the round.
        dough.numberOfHits = 4;
        var one = Pin(1);
        var two = Pin(2);
        Host.Frame();

        Tap(2, "A");
        Assert.Equal(new[] { "Swing" }, two.rollingPinAnimator.triggers);
        two.HitGroundAnimationEvent();
        Assert.True(two.hitGroundParticles.isPlaying);

        Touch(dough, two);
        // One hit from player 2 moves the dough 10% from white toward blue and the camera 10% from
        // the default colour toward faded blue.
        Assert.Equal(Color.Lerp(Color.white, colours[2], 0.1f), dough.doughSpriteRenderer.color);
        Assert.Equal(Color.Lerp(new Color(), Color.Lerp(colours[2], Color.black, 0.5f), 0.1f), dough.mainCamera.backgroundColor);
        // The order two, one, two, one ties the hits at 2 each; the round ends on the fourth hit
        // and names the lower number, 1.
        Touch(dough, one);
        Touch(dough, two);
        Assert.Equal(0, roundsEnded);
        Touch(dough, one);
        Assert.Equal(1, roundsEnded);
        Assert.Equal(new[] { 1 }, Players.GetWinners());
    }
}

public class MochiTests : MinigameTest
{
    /// <summary>
    /// The head is a child of the swinging hammer and points back to it through hammerLogic.
    /// </summary>
    static MochiHammerCollide Hammer(int player)
    {
        var hammer = Make<MochiSwingHammer>("hammer");
        hammer.playerNumber = Int(player);
        hammer.hammerAnimator = Add<Animator>(hammer);
        var head = Child<MochiHammerCollide>(hammer, "head");
        head.hammerLogic = hammer;
        head.collisionParticles = Fx(head);
        return head;
    }

    [Fact]
    public void HammersSwingOncePerCooldownAndClash()
    {
        var mine = Hammer(0);
        var rival = Hammer(1);
        var animator = mine.hammerLogic.hammerAnimator;
        Host.Frame();

        // A does not swing; RightTrigger does, and 0.6 s later LeftTrigger swings again, so the
        // cooldown is under 0.6 s.
        Tap(0, "A");
        Tap(0, "RightTrigger");
        Assert.Equal(new[] { "Swing" }, animator.triggers);
        Host.Run(0.6f);
        Tap(0, "LeftTrigger");
        Assert.Equal(new[] { "Swing", "Swing" }, animator.triggers);

        // Heads meeting fire Clash, play the particles and rumble pad 0 at 0.5.
        Touch(mine, rival);
        Assert.Equal("Clash", animator.triggers.Last());
        Assert.True(mine.collisionParticles.isPlaying);
        Assert.Equal(0.5f, Rumble(0));
    }
}

public class WheatTests : MinigameTest
{
    [Fact]
    public void SeedsGrowOnContactOnlyRipeWheatScoresAndFarmersPluckAndFace()
    {
        var points = Points();
        var dirt = Make<WheatLogic>("dirt");
        Sprite seed = new Sprite(), wheat = new Sprite();
        dirt.plantSpriteRenderer = Add<SpriteRenderer>(dirt);
        dirt.dirtSpriteRenderer = Child<SpriteRenderer>(dirt);
        dirt.seedSprites = new List<Sprite> { seed };
        dirt.sproutSprites = dirt.plantSprites = new List<Sprite> { new Sprite() };
        dirt.wheatSprites = new List<Sprite> { wheat };
        dirt.wheatAnimator = Add<Animator>(dirt);
        dirt.cutParticles = Fx(dirt);
        var field = Make<HexPlacer>("field");
        field.dirtHexPrefab = Host.MakePrefab(dirt.gameObject);
        // A 2 by 2 placement gives four tiles; the fourth sits at (1.7, 1).
        field.width = field.height = 2;
        var farmer = Make<FarmerLogic>("farmer");
        var body = Add<Rigidbody2D>(farmer);
        farmer.playerNumber = Int(0);
        farmer.farmerAnimator = Add<Animator>(farmer);
        // Facing Right with an x scale of -1, so the later flip to (1, 1, 1) shows facing follows
        // the stick.
        farmer.side = FarmerLogic.Side.Right;
        farmer.transform.localScale = new Vector3(-1, 1, 1);
        var scythe = Child<WheatCutController>(farmer, "scythe");
        scythe.playerNumber = farmer.playerNumber;
        scythe.joystick = WheatCutController.Joystick.Right;
        scythe.attackAnimator = farmer.farmerAnimator;
        scythe.rb2d = body;
        scythe.cutForce = 5;
        Host.Frame();

        var tiles = field.GetComponentsInChildren<WheatLogic>();
        Assert.Equal(4, tiles.Length);
        Assert.Equal(new Vector3(1.7f, 1), tiles[3].transform.position);
        // A farmer stepping on bare dirt plants a seed.
        Touch(tiles[0], farmer);
        Assert.Equal(seed, tiles[0].plantSpriteRenderer.sprite);
        // Cutting a seed scores nothing but grows it; after 1.5 s it is wheat.
        Touch(scythe, tiles[0]);
        Host.Run(1.5f);
        Assert.Equal(wheat, tiles[0].plantSpriteRenderer.sprite);
        Assert.Empty(points);
        // Only ripe wheat scores (0, 1), and the tile returns to seed.
        Touch(scythe, tiles[0]);
        Assert.Equal(new[] { (0, 1) }, points);
        Assert.Equal(seed, tiles[0].plantSpriteRenderer.sprite);

        // RightTrigger replaces the earlier (0, -3) with cutForce toward the stick: 5 × (1, 0).
        body.velocity = new Vector2(0, -3);
        Pad(0).SetAxis("RightStickHorizontal", 1);
        Tap(0, "RightTrigger");
        Assert.Equal(new Vector2(5, 0), body.velocity);
        Host.Frame();
        Assert.Equal(Vector3.one, farmer.transform.localScale);
        // The cut fires Pluck and the swing fires Swing on the shared animator.
        Assert.Equal(new[] { "Pluck", "Swing" }, farmer.farmerAnimator.triggers);
    }
}

public class GridTests : MinigameTest
{
    [Fact]
    public void APressClaimsATileAndTurnsRivalsUpToOwnNotPastUnownedOrEdge()
    {
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1), white = Color.white;
        // Player 0 claims red and player 1 claims blue; unclaimed tiles stay white.
        var colours = new List<ColorReference> { ColorRef(red), ColorRef(blue) };
        // A row of six, 0 to 5, and two tiles above tile 2: 6, then 7.
        var tiles = new GridTile[8];
        for (int i = 0; i < 8; i++)
        {
            tiles[i] = Make<GridTile>("tile");
            Add<SpriteRenderer>(tiles[i]);
            tiles[i].playerColors = colours;
        }
        for (int i = 1; i < 6; i++)
        {
            tiles[i].left = tiles[i - 1];
            tiles[i - 1].right = tiles[i];
        }
        tiles[2].up = tiles[6];
        tiles[6].down = tiles[2];
        tiles[6].up = tiles[7];
        tiles[7].down = tiles[6];
        var pickers = new[] { Make<TouchTileController>("picker"), Make<TouchTileController>("picker") };
        pickers[0].playerNumber = Int(0);
        pickers[1].playerNumber = Int(1);
        Host.Frame();

        // Each picker enters the next tile before it leaves the last one.
        var last = new GridTile[2];
        // Player 1 claims 0, 1, 3 and 6. Player 0's claim of 7 finds 6 blue but 2 unowned beyond
        // it, so nothing turns. Its claim of 2 turns 6 red because 7 lies beyond, while 0 and 1
        // stop at the edge and 3 stops at white 4.
        foreach (var (player, tile) in new[] { (1, 0), (1, 1), (1, 3), (1, 6), (0, 5), (0, 7), (0, 2) })
        {
            Touch(pickers[player], tiles[tile]);
            // Unity's bool conversion makes the first visit, with no earlier tile, skip the exit
            // message.
            if (last[player])
                pickers[player].gameObject.SendMessage("OnTriggerExit2D", Col(last[player]));
            last[player] = tiles[tile];
            // Player 0 claims with LeftBumper and player 1 with RightTrigger.
            Tap(player, player == 0 ? "LeftBumper" : "RightTrigger");
        }

        Assert.Equal(new[] { blue, blue, red, blue, white, red, red, red }, tiles.Select(t => t.GetComponent<SpriteRenderer>().color));
    }
}
