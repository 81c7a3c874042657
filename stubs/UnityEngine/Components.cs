// Stand-in for the Unity engine's built-in components, written for this project's scripts; not the
// engine. No rendering, sound or collision detection: each records what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// A dynamic body moves by its velocity each fixed step; no gravity, drag or contacts.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public RigidbodyType2D bodyType;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
            }
        }
    }

    public class Collider2D : Behaviour { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>
    /// Built by the host for OnCollisionEnter2D, as the physics engine would.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public Transform transform => gameObject.transform;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Triggers pile up in this list and are never consumed, unlike Unity, where a trigger
        /// stays set only until a transition uses it or ResetTrigger clears it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        float _rateOverTime = 10;
        Color _startColor = Color.white;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public EmissionModule emission => new EmissionModule { system = this };
        public MainModule main => new MainModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system._rateOverTime; set => system._rateOverTime = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system._startColor; set => system._startColor = value; }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying;
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => oneShots.Add(oneShot);
    }

    public class Sprite : Object { }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public SpriteMaskInteraction maskInteraction;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, unlike Unity, whose Screen.width and Screen.height are read-only;
        /// Host.Reset puts them back to 1920 by 1080.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public bool orthographic;
        public float orthographicSize = 5;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>
        /// For an orthographic camera; z is the distance from the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // The orthographic formula is used whatever orthographic says, and the camera's
            // rotation is ignored, unlike Unity, which projects through the camera's full matrix
            // and uses perspective when the camera is not orthographic.
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, centre.y + (position.y - 0.5f) * 2 * orthographicSize, centre.z + position.z);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The text of the last label drawn.
        /// </summary>
        public static string lastLabel;

        public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // Inspector attributes: markers only.
    public class SerializeField : Attribute { }
    public class SelectionBaseAttribute : Attribute { }
    public class TextAreaAttribute : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }
}
