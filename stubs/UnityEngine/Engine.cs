// Stand-in for the Unity player loop, coroutines, Time, Application, Debug and Gizmos. Unity is the
// host and is not rebuilt here: the example calls Engine to load scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A frame is one fixed step: FixedUpdate, physics, WaitForFixedUpdate coroutines, Update, the other
    /// coroutines, then pending destroys and a pending scene load.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        private static readonly List<GameObject> pendingDestroys = new();
        private static readonly List<Routine> routines = new();
        private static bool building;
        private static int frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>
        /// Ends the current scene and builds the named one through SceneManager.sceneLoaded; its
        /// behaviours wake once all of it is built, as when Unity loads a scene file.
        /// </summary>
        public static void Load(string sceneName)
        {
            foreach (GameObject gameObject in objects.ToArray()) Remove(gameObject);
            routines.Clear();
            pendingDestroys.Clear();
            building = true;
            SceneManager.Open(sceneName);
            building = false;
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.activeInHierarchy) Activated(gameObject, true);
        }

        public static void RunFrame()
        {
            // Input and clicks come between frames, as in Unity they come before the frame's end.
            EndFrame();
            frame++;
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Resume(true);
            }
            // Time moves on by one fixed step times timeScale per frame, where Unity follows the
            // real time a frame took; for example, 50 frames at scale 1 add 0.02 each and make one
            // second.
            Time.time += Time.fixedDeltaTime * Time.timeScale;
            Send("Update");
            Resume(false);
            EndFrame();
        }

        private static void EndFrame()
        {
            foreach (GameObject gameObject in pendingDestroys.ToArray()) Remove(gameObject);
            pendingDestroys.Clear();
            SceneManager.FinishLoad();
        }

        internal static List<T> FindObjectsOfType<T>() where T : class
        {
            List<T> found = new();
            foreach (GameObject gameObject in objects)
                if (gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.components)
                        if (component is T match) found.Add(match);
            return found;
        }

        /// <summary>
        /// Sends a message to the started behaviours of every active object, running Start first
        /// for those that have not had it.
        /// </summary>
        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
                if (behaviour.awoken && !behaviour.started)
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Invoke(behaviour, message);
        }

        internal static void SendTo(GameObject gameObject, string message, object argument)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour behaviour && behaviour.started) Invoke(behaviour, message, argument);
        }

        private static void Invoke(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (building) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Invoke(behaviour, "Awake");
            }
            Invoke(behaviour, "OnEnable");
        }

        internal static void Activated(GameObject gameObject, bool active)
        {
            if (building) return;
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour behaviour)
                {
                    if (active) Wake(behaviour);
                    else if (behaviour.awoken) Invoke(behaviour, "OnDisable");
                }
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject, active);
        }

        internal static void Destroy(GameObject gameObject) => pendingDestroys.Add(gameObject);

        private static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) Remove(child.gameObject);
            if (gameObject.activeInHierarchy) Activated(gameObject, false);
            foreach (Component component in gameObject.components)
                if (component is MonoBehaviour behaviour && behaviour.awoken) Invoke(behaviour, "OnDestroy");
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components) component.destroyed = true;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Copies the original's tag, layer, local position and component fields onto a new active
        /// object; references are shared, not copied.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            // Only the original's own components are copied and its children are left out, unlike
            // Unity's Instantiate, which clones the whole hierarchy under the original.
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(clone, field.GetValue(component));
                copy.components.Add(clone);
            }
            copy.SetActive(true);
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new() { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            if (routine.body.Current is WaitForSeconds wait) routine.until = Time.time + wait.seconds;
        }

        /// <summary>
        /// A coroutine goes on in a later frame than the one it yielded in, in the phase its yield
        /// names, and stops with its owner.
        /// </summary>
        private static void Resume(bool fixedPhase)
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                object wait = routine.body.Current;
                if (routine.frame < frame && (wait is WaitForFixedUpdate) == fixedPhase && (wait is not WaitForSeconds || Time.time >= routine.until))
                    Advance(routine);
            }
        }
    }

    public class WaitForFixedUpdate { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting, so nothing shuts down here and the listening loop must stop by
        /// itself; a built Unity player also quits the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing and ignores the duration, unlike Unity, which shows the ray in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Both cube calls draw nothing here, unlike Unity, which draws them as gizmos in the
        /// editor's Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
