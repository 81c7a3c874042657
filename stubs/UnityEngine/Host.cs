// Stand-in for the Unity engine's player loop, coroutines, time and scene loading, written for this
// project's scripts; not the engine. Host is the stand-in's own class: the program that plays the
// game (the example, a test) runs frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad;
        internal static double time;
        internal static int frame, fixedSteps;

        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.prefab && !g.destroyed).ToList();

        /// <summary>
        /// Runs one frame: Start, FixedUpdate, physics, Update, coroutines, OnGUI, destroys and a
        /// scene load.
        /// </summary>
        public static void Frame()
        {
            // No Awake, OnEnable or LateUpdate is ever sent, as Unity would send; Start goes out
            // at the frame's start, in rounds, until no enabled behaviour is left unstarted.
            frame++;
            time += Time.deltaTime;
            Rewired.ReInput.players.Tick();
            RunStarts();

            Send("FixedUpdate");
            foreach (var body in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
            }
            fixedSteps++;
            Resume(true);

            Send("Update");
            Resume(false);
            Send("OnGUI");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Takes the object out of the scene as a template for Instantiate: it gets no messages
        /// and survives scene loads.
        /// </summary>
        public static GameObject MakePrefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            foreach (var child in gameObject.transform.children)
            {
                MakePrefab(child.gameObject);
            }
            return gameObject;
        }

        /// <summary>
        /// Destroys every object, sets time to 0 and clears the input and message stand-ins.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            time = 0;
            frame = fixedSteps = 0;
            Screen.width = 1920;
            Screen.height = 1080;
            SceneManagement.SceneManager.Reset();
            Rewired.ReInput.players.Reset();
            Prime31.MessageKit.MessageKit.ClearAll();
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = ActiveBehaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
            {
                foreach (var behaviour in pending)
                {
                    behaviour.started = behaviour.awoken = true;
                    Invoke(behaviour, "Start", null);
                }
            }
        }

        static void Send(string message)
        {
            foreach (var behaviour in ActiveBehaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Invoke(behaviour, message, null);
                }
            }
        }

        internal static void Invoke(MonoBehaviour behaviour, string name, object argument)
        {
            var key = (behaviour.GetType(), name);
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                _methods[key] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.frameAt = frame;
            coroutine.fixedAt = fixedSteps;
            coroutine.timeAt = time;
        }

        static bool Ready(Coroutine c, bool fixedPhase)
        {
            if (c.wait is WaitForFixedUpdate)
            {
                return fixedPhase && fixedSteps > c.fixedAt;
            }
            if (fixedPhase || frame <= c.frameAt)
            {
                return false;
            }
            if (c.wait is WaitForSeconds seconds)
            {
                return time >= c.timeAt + seconds.seconds - 1e-4;
            }
            // Any other yielded value, a nested IEnumerator or Coroutine included, resumes on the
            // next frame's Update phase, unlike Unity, which waits for a yielded Coroutine or
            // nested IEnumerator to finish.
            return !(c.wait is WaitUntil until) || until.predicate();
        }

        static void Resume(bool fixedPhase)
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done && Ready(coroutine, fixedPhase))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                // The transform goes last, so it is still there in the scripts' OnDestroy.
                foreach (var component in gameObject.components.OrderBy(c => c is Transform).ToList())
                {
                    DestroyNow(component);
                }
                gameObject.destroyed = true;
                gameObject.transform._parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                // OnDestroy reaches only behaviours that have had Start, because awoken is set
                // there; Unity sends it to any behaviour that ran Awake, even one never started.
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Invoke(behaviour, "OnDestroy", null);
                }
                component.destroyed = true;
                if (!(component is Transform))
                {
                    component.gameObject.components.Remove(component);
                }
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToList();
                toDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                foreach (var gameObject in SceneObjects().Where(g => g.transform._parent is null && !g.kept))
                {
                    Object.Destroy(gameObject);
                }
                EndOfFrame();
                SceneManagement.SceneManager.Loaded(name);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frameAt, fixedAt;
        internal double timeAt;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>
    /// Every frame is 0.02 seconds long, with one fixed step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Host.time;
        public static int frameCount => Host.frame;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// A load takes effect at the end of the frame; the host builds the scene's objects in its
    /// sceneLoaded handler.
    /// </summary>
    public static class SceneManager
    {
        static Scene _active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            // Any name is accepted, and one with no scene behind it still clears the old scene;
            // Unity logs an error for a scene not in the build and loads nothing.
            Host.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene() => _active;

        internal static void Loaded(string name)
        {
            _active = new Scene { name = name };
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            _active = new Scene { name = "" };
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    public interface ICancelHandler { }
}
