/*
 * Runs the game's scripts in the stub engine one frame or one timed run at a time and checks the
 * positions, sizes, colours, labels and animator values they leave. Each test builds its objects
 * through the GameTest helpers, fills in the scripts' fields by hand, advances time with
 * Host.Frame or Host.Run, then compares within a tolerance through Near or a digits argument to
 * Assert.Equal. Prefabs come from Host.MakePrefab and pads from Pad, so the input and templates
 * the scripts see are set entirely by each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Camera, text, colouring, FPS, pads and the small animation helpers.
/// </summary>
public class ComponentTests : GameTest
{
    /// <summary>
    /// Every camera starts at z = -10, and the expected positions keep that z. Only a camera made
    /// with main set gets the MainCamera tag, which the second test gives to one camera alone.
    /// </summary>
    static Camera MakeCamera(float x, float y, bool main = false)
    {
        var camera = Make<Camera>("camera");
        camera.orthographic = true;
        camera.transform.position = new Vector3(x, y, -10);
        camera.tag = main ? "MainCamera" : "Untagged";
        return camera;
    }

    [Fact]
    public void CameraFollowsAndZoomsToFitItsTargets()
    {
        // The 1000 by 500 screen gives an aspect of 2, which the last zoom check relies on when
        // the targets' width decides the size.
        Screen.width = 1000;
        Screen.height = 500;
        var camera = MakeCamera(0, 0);
        var follow = Add<CameraFollow>(camera);
        follow._orthographicCamera = camera;
        follow._transformsToFollow = new List<Transform>();
        follow._followLerpPercent = follow._zoomLerpPercent = 0.5f;
        follow._minimumZoomOrthographicSize = 1;
        Make<CameraFollowed>().transform.position = new Vector3(-10, 0);
        Make<CameraFollowed>().transform.position = new Vector3(10, 4);
        var top = Make<CameraFollowed>();
        top.transform.position = new Vector3(0, 20);

        // The three targets average to (0, 8), so with a follow lerp of 0.5 the first frame is
        // expected to move the camera half way there, to y = 4.
        Host.Frame();
        Near(new Vector3(0, 4, -10), camera.transform.position);
        Assert.Equal(10, camera.orthographicSize, 3); // half way from 5 to (20 + 2·5) / 2
        // A full second of half-way steps closes the gap to within tolerance, so the camera should
        // sit on the mean (0, 8) and on the full zoom of 15.
        Host.Run(1);
        Near(new Vector3(0, 8, -10), camera.transform.position);
        Assert.Equal(15, camera.orthographicSize, 3);

        // With the top target gone, (-10, 0) and (10, 4) remain, whose mean is (0, 2); another
        // second lets both lerps settle on it.
        Object.Destroy(top.gameObject);
        Host.Run(1);
        Near(new Vector3(0, 2, -10), camera.transform.position);
        Assert.Equal(10, camera.orthographicSize, 3); // the width now: (20 + 2·5·2) / 2 / 2
    }

    [Fact]
    public void CamerasFitTheirAreaTakeTheirColourAndShake()
    {
        var main = MakeCamera(0, 0, main: true);
        // At 16:9 a height of 4 cannot show a width of 36, so width decides: 36 / (16/9) / 2 =
        // 10.125, with the camera centred on the area's middle, (18, 2).
        Add<RequiredCameraArea>(main).requiredArea = new Rect(0, 0, 36, 4);
        // Expected at the main camera's left edge, 18 − 10.125 × 16/9 = 0, at the camera's height
        // of 2.
        var left = Make<AlignToCameraLeft>();
        var other = MakeCamera(3, 4);
        // At 16:9 a locked width of 16 gives a size of 16 / (16/9) / 2 = 4.5.
        Add<CameraWidthLock>(other)._width = 16;
        Add<CameraColorFromColorReference>(other).color = ColorRef(new Color(0.2f, 0.4f, 0.6f));
        var shake = Add<CameraShake>(other);

        Host.Frame();
        Near(new Vector3(18, 2, -10), main.transform.position);
        Assert.Equal(10.125f, main.orthographicSize, 3); // 36 wide at 16:9
        Near(new Vector3(0, 2, -10), left.transform.position);
        Assert.Equal(4.5f, other.orthographicSize, 3);
        Near(new Color(0.2f, 0.4f, 0.6f), other.backgroundColor);

        // The test expects the next frame to move the camera off its rest by more than 1e-4 and at
        // most 1, and a run of 0.1 s to put it back at (3, 4, -10).
        shake.Shake(1, 0.1f);
        Host.Frame();
        var offset = (other.transform.position - new Vector3(3, 4, -10)).magnitude;
        Assert.InRange(offset, 1e-4f, 1);
        Host.Run(0.1f);
        Near(new Vector3(3, 4, -10), other.transform.position);
    }

    /// <summary>
    /// Each glyph becomes a prefab template that the text renderer copies; special marks the one
    /// chosen in the layout check by the backtick before S.
    /// </summary>
    static GameObject Glyph(char character, bool special = false)
    {
        var glyph = Make<FontCharacter>(character.ToString());
        glyph.character = character;
        glyph.special = special;
        return Host.MakePrefab(glyph.gameObject);
    }

    [Fact]
    public void TextRendererLaysOutOneGlyphPerCharacter()
    {
        var text = Make<TextRenderer>();
        text.transform.position = new Vector3(10, 20);
        text.transform.localScale = new Vector3(2, 2, 1);
        text.transform.eulerAngles = new Vector3(0, 0, 10);
        text.fontCharacters = new List<GameObject> { Glyph('a'), Glyph('b'), Glyph(' '), Glyph('s', special: true) };
        // The expected layout maps upper-case letters to the lower-case glyphs, while a backtick
        // takes no place and makes the next letter use the special glyph.
        text.text = "AB A B\nA`S";
        text.maxCharactersPerLine = 2;
        text.spaceBetweenLines = 2;
        text.alignment = TextRenderer.TextAlignment.Center;
        text.displayOnStart = true;
        string Shown() => string.Join(" ", text.GetComponentsInChildren<FontCharacter>()
            .Select(g => $"{g.character}{(g.special ? "*" : "")}@{g.transform.position.x:0.#},{g.transform.position.y:0.#}"));

        // Rows of two glyphs sit at x 9 and 11 and the three-glyph row at 8, 10 and 12, centred on
        // the object's x of 10, two units apart; each new row is 2 lower, and the 10 degree
        // rotation does not tilt the rows.
        Host.Frame();
        // The space past two characters starts a line; the one before stays as a glyph.
        Assert.Equal("a@9,20 b@11,20 a@8,18  @10,18 b@12,18 a@9,16 s*@11,16", Shown());

        // A character the font lacks is drawn with badCharacter, at the advance like any other.
        text.badCharacter = Glyph('?');
        text.Display("bé");
        Host.Frame();
        Assert.Equal("b@9,20 ?@11,20", Shown());
        // Displaying again leaves the object's rotation as it was.
        Assert.Equal(10f, text.transform.eulerAngles.z);
    }

    [Fact]
    public void SpritesTakeTheirColours()
    {
        var palette = ScriptableObject.CreateInstance<ColorList>();
        palette.colors = new List<Color> { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), Color.black, Color.white };
        // Of the eight sprites, the first four go to a picker that should give them one shared
        // palette colour and the last four to one with sameColorForEachSprite off.
        var sprites = Enumerable.Range(0, 8).Select(_ => Make<SpriteRenderer>()).ToList();
        var same = Make<ColorFromColorList>();
        same.spritesToColor = sprites.Take(4).ToList();
        same.colorsToChooseFrom = palette;
        var fresh = Make<ColorFromColorList>();
        fresh.spritesToColor = sprites.Skip(4).ToList();
        fresh.colorsToChooseFrom = palette;
        fresh.sameColorForEachSprite = false;
        var red = ColorRef(new Color(1, 0, 0));
        var single = Make<SpriteRenderer>();
        Add<ColorFromReference>(single).colorReference = red;
        var grouped = Make<ColorSprites>();
        var group = new List<SpriteRenderer> { Make<SpriteRenderer>(), Make<SpriteRenderer>() };
        grouped.spritesToColor = new List<SpriteColor> { new SpriteColor { spritesToColor = group, color = red } };
        var fish = Make<FishBarrelFishSetup>();
        fish.playerColor = red;
        fish.bodySprites = new List<SpriteRenderer> { Make<SpriteRenderer>() };
        fish.finSprites = new List<SpriteRenderer> { Make<SpriteRenderer>(), Make<SpriteRenderer>() };
        var shown = Make<ActiveFromReferenceBool>();
        var hidden = Make<ActiveFromReferenceBool>();
        shown.active = ScriptableObject.CreateInstance<BoolReference>();
        shown.active.Value = true;
        // The hidden object's BoolReference is left at its default, which the test expects to
        // deactivate it.
        hidden.active = ScriptableObject.CreateInstance<BoolReference>();

        Host.Frame();
        Assert.Single(sprites.Take(4).Select(s => s.color).Distinct());
        Assert.True(sprites.Skip(4).Select(s => s.color).Distinct().Count() > 1);
        Assert.All(sprites, s => Assert.Contains(s.color, palette.colors));
        Near(red.Value, single.color);
        Assert.All(group, s => Near(red.Value, s.color));
        Near(red.Value, fish.bodySprites[0].color);
        // Red has hue 0, so a hue of 0.1 gives h = 0.6 in HSVToRGB, taking the (c, x, 0) branch
        // with x = 1 − |0.6 − 1| = 0.6, hence (1, 0.6, 0).
        Assert.All(fish.finSprites, s => Near(new Color(1, 0.6f, 0), s.color)); // hue 0.1 on
        Assert.True(shown.gameObject.activeSelf);
        Assert.False(hidden.gameObject.activeSelf);
    }

    [Fact]
    public void FpsDisplayShowsTheSmoothedFrameRate()
    {
        Make<FPSDisplay>();
        Host.Frame();
        Assert.Equal("500 fps (2.0 ms)", GUI.lastLabel); // 10% of the way to 0.02 s
        // Two seconds at 0.02 s a frame is 100 frames, leaving 0.9^100, about 3e-5, of the first
        // gap, so the label shows exactly 20.0 ms.
        Host.Run(2);
        Assert.Equal("50 fps (20.0 ms)", GUI.lastLabel);
    }

    [Fact]
    public void PadsRumbleAndControlsTurnOff()
    {
        var body = Make<Rigidbody2D>();
        var movement = Add<JoystickMovement>(body);
        movement.playerNumber = Int(1);
        movement._movingJoystick = MovingJoystick.Right;
        Pad(1).SetAxis(Controllers.RightStickHorizontal, 1);

        // With controls off, a tenth of a second must leave the body at the origin even though pad
        // 1's right stick is held fully right.
        Controllers.TurnControlsOff();
        Host.Run(0.1f);
        Near(Vector3.zero, body.transform.position);
        Controllers.TurnControlsOn();
        Host.Frame();
        Assert.True(body.velocity.x > 0);

        // Both motors of pad 1's first joystick should report 0.7 at once while pad 0 stays still,
        // and after 0.3 s of frames the vibration should be back to 0.
        Controllers.RumbleController(1, 0.7f, 0.3f);
        Assert.Equal(new[] { 0.7f, 0.7f }, new[] { 0, 1 }.Select(m => Pad(1).controllers.Joysticks[0].GetVibration(m)));
        Assert.Equal(0, Pad(0).controllers.Joysticks[0].GetVibration(0));
        Host.Run(0.3f);
        Assert.Equal(0, Pad(1).controllers.Joysticks[0].GetVibration(0));
    }

    [Fact]
    public void AnimationHelpersBlinkStretchWiggleAndFace()
    {
        var face = Add<FaceAnimator>(Make<Animator>());
        face._faceAnimator = face.GetComponent<Animator>();
        var arm = Make<ArmStretch>();
        arm.transform.localScale = new Vector3(1, 2, 1);
        arm.armTransform = arm.transform;
        arm.handTransform = new GameObject("hand").transform;
        arm.handTransform.position = new Vector3(6, 8);
        // The hand is expected to be 10 from the arm, which the curve maps to its last key, 3;
        // that becomes the x scale while y keeps its 2.
        arm.stretch = new AnimationCurve(new Keyframe(0, 1), new Keyframe(10, 3));
        var stick = Make<WiggleStick>();
        stick.playerNumber = Int(2);
        stick.wiggleDistance = 0.5f;
        stick.transform.localPosition = new Vector3(1, 1);
        var crop = Make<Rigidbody2D>();
        var cropAnimation = Add<CropChopCropAnimation>(crop);
        cropAnimation.animator = Add<Animator>(crop);
        cropAnimation.imagesTransform = new GameObject("images").transform;
        var farmerBody = Make<Rigidbody2D>();
        farmerBody.transform.localScale = new Vector3(2, 2, 1);
        var farmer = Add<FarmerLogic>(farmerBody);
        farmer.playerNumber = Int(2);
        farmer.farmerAnimator = Add<Animator>(farmerBody);

        // The crop's velocity (3, 4) has a squared length of 25, the value the animator's Velocity
        // float is expected to hold.
        crop.velocity = new Vector2(3, 4);
        Pad(2).SetAxis(Controllers.LeftStickHorizontal, 1);
        Pad(2).SetAxis(Controllers.RightStickVertical, 1);
        Host.Frame();
        Near(new Vector3(3, 2, 1), arm.transform.localScale); // 10 from the hand
        // The left stick's x and the right stick's y, both at 1, point along (1, 1); normalised
        // and scaled by 0.5, that is 0.3536 each way from the rest at (1, 1).
        Near(new Vector3(1.3536f, 1.3536f), stick.transform.localPosition);
        Assert.Equal(25, cropAnimation.animator.GetFloat("Velocity"), 3);
        Assert.Equal(1, cropAnimation.imagesTransform.localScale.x);

        crop.velocity = Vector2.zero;
        Pad(2).SetAxis(Controllers.LeftStickHorizontal, 0);
        Pad(2).SetAxis(Controllers.RightStickVertical, 0);
        // The list starts at time 0 and gains Time.time whenever the trigger list grows, at most
        // once a frame, so neighbouring entries give the gaps between triggers.
        var blinks = new List<float> { 0 };
        for (int i = 0; i < 1500; i++)
        {
            Host.Frame();
            if (face._faceAnimator.triggers.Count >= blinks.Count)
                blinks.Add(Time.time);
        }
        Assert.All(blinks.Zip(blinks.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 1.5f, 7.25f));
        Assert.Equal(new[] { "Blink", "WeirdBlink" }, face._faceAnimator.triggers.Distinct().Order());
        Near(new Vector3(1, 1), stick.transform.localPosition);
        Assert.Equal(-1, cropAnimation.imagesTransform.localScale.x);
        // Speeds of −3 and 4 set the farmer's x scale to −2 and 2, keeping its size of 2, while
        // the small speeds 0.3 and −0.3 leave the facing from the frame before.
        foreach (var (speed, facing) in new[] { (-3f, -2f), (0.3f, -2f), (4f, 2f), (-0.3f, 2f) })
        {
            farmerBody.velocity = new Vector2(speed, 0);
            Host.Frame();
            Assert.Equal(facing, farmerBody.transform.localScale.x);
        }
    }
}
