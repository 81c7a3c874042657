// Stand-in for the Rewired input library, written for this project's scripts; not the library.
// One player per pad number; the host presses with SetButton and SetAxis between frames.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();
    }

    public class PlayerHelper
    {
        Dictionary<int, Player> _players = new Dictionary<int, Player>();

        /// <summary>
        /// Always the same object for a pad number.
        /// </summary>
        public Player GetPlayer(int playerId)
        {
            if (!_players.TryGetValue(playerId, out var player))
            {
                _players[playerId] = player = new Player();
            }
            return player;
        }

        internal void Tick()
        {
            foreach (var player in _players.Values)
            {
                foreach (var action in new List<string>(player._heldFrames.Keys))
                {
                    player._heldFrames[action]++;
                }
            }
        }

        internal void Reset()
        {
            foreach (var player in _players.Values)
            {
                player._heldFrames.Clear();
                player._axes.Clear();
                player.controllers.Joysticks[0]._vibration.Clear();
            }
        }
    }

    public class Player
    {
        internal Dictionary<string, int> _heldFrames = new Dictionary<string, int>();
        internal Dictionary<string, float> _axes = new Dictionary<string, float>();

        public ControllerHelper controllers { get; } = new ControllerHelper();

        public void SetButton(string actionName, bool held)
        {
            if (!held)
                _heldFrames.Remove(actionName);
            else if (!_heldFrames.ContainsKey(actionName))
                _heldFrames[actionName] = 0;
        }

        public void SetAxis(string actionName, float value) => _axes[actionName] = value;

        int HeldFrames(string actionName) => _heldFrames.TryGetValue(actionName, out var frames) ? frames : 0;

        public bool GetButton(string actionName) => HeldFrames(actionName) > 0;

        /// <summary>
        /// True only in the first frame the button is held.
        /// </summary>
        public bool GetButtonDown(string actionName) => HeldFrames(actionName) == 1;

        /// <summary>
        /// True only in the frame in which the hold reaches the given time.
        /// </summary>
        public bool GetButtonTimedPressDown(string actionName, float time)
        {
            int frames = HeldFrames(actionName);
            return frames > 0 && frames * Time.deltaTime >= time - 1e-4f && (frames - 1) * Time.deltaTime < time - 1e-4f;
        }

        public Vector2 GetAxis2D(string xAction, string yAction)
        {
            _axes.TryGetValue(xAction, out var x);
            _axes.TryGetValue(yAction, out var y);
            return new Vector2(x, y);
        }
    }

    public class ControllerHelper
    {
        public IList<Joystick> Joysticks { get; } = new List<Joystick> { new Joystick() };
    }

    /// <summary>
    /// A pad with two vibration motors that keeps what was last set on each until its duration has
    /// passed on the host's clock.
    /// </summary>
    public class Joystick
    {
        internal Dictionary<int, (float level, float until)> _vibration = new Dictionary<int, (float, float)>();

        public bool supportsVibration => true;
        public int vibrationMotorCount => 2;

        public void SetVibration(int motorIndex, float motorLevel, float duration) => _vibration[motorIndex] = (motorLevel, Time.time + duration);

        public float GetVibration(int motorIndex) => _vibration.TryGetValue(motorIndex, out var v) && Time.time < v.until - 1e-4f ? v.level : 0;
    }
}
