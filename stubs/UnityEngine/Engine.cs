// Stand-in for the Unity engine (see README.md): the player's part of running the scripts, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the scripts: it holds the open scene's objects, sends their scripts
    /// Start, FixedUpdate and Update, moves the bodies, steps coroutines and scene loads, and swaps scenes.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Set by the host: builds the scene of a build index in code, as its scene file would.
        /// </summary>
        public static Action<int> BuildScene;
        public static int Scene { get; private set; } = -1;
        public static bool HasQuit { get; internal set; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int nextScene = -1;
        private const float FixedStep = 0.02f;

        /// <summary>
        /// Starts the player afresh on the given scene.
        /// </summary>
        public static void Open(int scene)
        {
            HasQuit = false;
            Screen.orientation = ScreenOrientation.Portrait;
            Cursor.visible = true;
            Input.Hold();
            Input.EndFrame();
            Load(scene);
        }

        private static void Load(int scene)
        {
            objects = new List<GameObject>();
            coroutines.Clear();
            loads.Clear();
            nextScene = -1;
            Scene = scene;
            BuildScene(scene);
        }

        /// <summary>
        /// One frame: a scene load asked for in the frame before, Start to scripts that have not had it, one
        /// FixedUpdate and physics step, Update, one step of each coroutine started before this frame, then the
        /// scene loads under way.
        /// </summary>
        public static void Frame()
        {
            if (nextScene >= 0)
                Load(nextScene);
            IEnumerator[] resumed = coroutines.ToArray();
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts())
                if (script.started)
                    Send(script, "FixedUpdate");
            foreach (GameObject obj in objects.ToArray())
                if (obj.activeInHierarchy)
                    foreach (Rigidbody body in obj.components.OfType<Rigidbody>())
                        body.Step(FixedStep);
            foreach (MonoBehaviour script in Scripts())
                if (script.started)
                    Send(script, "Update");
            foreach (IEnumerator routine in resumed)
                if (coroutines.Contains(routine) && !routine.MoveNext())
                    coroutines.Remove(routine);
            foreach (AsyncOperation load in loads.ToArray())
            {
                // Loading rises over frames and holds at 0.9 until activation is allowed.
                load.progress = Math.Min(load.progress + 0.3f, 0.9f);
                if (load.allowSceneActivation && load.progress >= 0.9f)
                {
                    load.progress = 1f;
                    nextScene = load.scene;
                }
            }
            Input.EndFrame();
        }

        /// <summary>
        /// The host says that one collider entered the other, a trigger: both objects' scripts are told.
        /// </summary>
        public static void Enter(Collider collider, Collider trigger)
        {
            foreach (MonoBehaviour script in Scripts(trigger.gameObject))
                Send(script, "OnTriggerEnter", collider);
            foreach (MonoBehaviour script in Scripts(collider.gameObject))
                Send(script, "OnTriggerEnter", trigger);
        }

        private static MonoBehaviour[] Scripts() => objects.ToArray().SelectMany(Scripts).ToArray();

        // The active and enabled scripts on one object.
        private static MonoBehaviour[] Scripts(GameObject obj) => obj.components.OfType<MonoBehaviour>().Where(script => script.isActiveAndEnabled).ToArray();

        // Private methods are reached too, as in Unity.
        private static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, M, P, R, S, W
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        /// <summary>
        /// Set by the host: these keys, and only these, are down from now on.
        /// </summary>
        public static void Hold(params KeyCode[] keys) { held = new HashSet<KeyCode>(keys); }

        internal static void EndFrame() { heldBefore = held; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>
        /// True only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }

        public static float GetAxis(string axisName)
        {
            if (axisName == "Vertical")
                return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            if (axisName == "Horizontal")
                return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            throw new ArgumentException("Input Axis " + axisName + " is not set up");
        }

        private static float Axis(KeyCode key, KeyCode arrow) { return GetKey(key) || GetKey(arrow) ? 1 : 0; }
    }

    public static class Application
    {
        /// <summary>
        /// Records that the game quit; the host ends there.
        /// </summary>
        public static void Quit() { Engine.HasQuit = true; }
    }

    public enum ScreenOrientation
    {
        Portrait, LandscapeLeft
    }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public class AsyncOperation
    {
        internal readonly int scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;

        internal AsyncOperation(int scene) { this.scene = scene; }
    }

    /// <summary>
    /// Yielded by a coroutine to wait; here it resumes on the next frame.
    /// </summary>
    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Replaces the open scene with the one of this build index in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.nextScene = sceneBuildIndex; }

        /// <summary>
        /// Loads the scene of this build index over the next frames; it opens once activation is allowed.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation load = new AsyncOperation(sceneBuildIndex);
            Engine.loads.Add(load);
            return load;
        }
    }
}
