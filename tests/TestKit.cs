using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean engine stand-in, with nobody playing and controls on.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        Controllers.TurnControlsOn();
        Players.CurrentNumberOfPlayers = 0;
        for (int i = 0; i < 4; i++)
        {
            var info = Players.GetPlayerInformation(i);
            info.isPlaying = info.wonLastGame = false;
            info.wins = 0;
        }
    }

    /// <summary>
    /// A new object holding a new component of type T.
    /// </summary>
    protected static T Make<T>(string name = "test") where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    protected static T Add<T>(Component on) where T : Component, new() => on.gameObject.AddComponent<T>();

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");

    protected static void Near(Color expected, Color actual) => Near(new Vector3(expected.r, expected.g, expected.b), new Vector3(actual.r, actual.g, actual.b));

    protected static IntReference Int(int value)
    {
        var reference = ScriptableObject.CreateInstance<IntReference>();
        reference.Value = value;
        return reference;
    }

    protected static ColorReference ColorRef(Color value)
    {
        var reference = ScriptableObject.CreateInstance<ColorReference>();
        reference.Value = value;
        return reference;
    }

    protected static Player Pad(int number) => ReInput.players.GetPlayer(number);

    /// <summary>
    /// Holds the action for one frame, then lets it go.
    /// </summary>
    protected static void Tap(int pad, string action)
    {
        Pad(pad).SetButton(action, true);
        Host.Frame();
        Pad(pad).SetButton(action, false);
    }

    protected static void Join(params int[] pads)
    {
        foreach (int pad in pads)
        {
            Players.GetPlayerInformation(pad).isPlaying = true;
        }
        Players.CurrentNumberOfPlayers = pads.Length;
    }

    // A TextRenderer with a font of lowercase letters, digits, space, '!' and '-'.
    protected static TextRenderer Text()
    {
        var text = Make<TextRenderer>("text");
        text.fontCharacters = "abcdefghijklmnopqrstuvwxyz0123456789 !-".Select(c =>
        {
            var glyph = new GameObject(c.ToString());
            glyph.AddComponent<FontCharacter>().character = c;
            return Host.MakePrefab(glyph);
        }).ToList();
        return text;
    }

    // The characters of the glyphs a TextRenderer shows, in order.
    protected static string Shown(TextRenderer text) => string.Concat(text.GetComponentsInChildren<FontCharacter>().Select(f => f.character));
}
