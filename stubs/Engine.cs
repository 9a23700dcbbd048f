// Stand-in of Unity's player loop, not part of Unity's API: the host (example/) registers its scenes
// here, loads them, and runs frames with the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Game time of one frame, in seconds.
        /// </summary>
        public const float step = 0.05f;

        /// <summary>
        /// The scenes the host can build, by name, for SceneManager.LoadScene.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Set by Application.Quit; the host stops reading input.
        /// </summary>
        public static bool quit;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad;

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>
        /// Replaces the scene with a new build of the named one; every active object gets Awake and
        /// OnEnable before any Start or Update.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (var root in roots.ToArray())
                Discard(root.gameObject);
            routines.Clear();
            loading = true;
            scenes[name]();
            loading = false;
            foreach (var root in roots.ToArray())
                Wake(root.gameObject);
        }

        /// <summary>
        /// Runs one frame: Start for new behaviours, Update, coroutines, then destroys and scene loads.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = step;
            Time.time += step;
            List<Behaviour> behaviours;
            // Behaviours made by a Start get their own Start in the same frame.
            while ((behaviours = Behaviours()).Any(b => !b.started))
            {
                foreach (var behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.Where(Live))
                Send(behaviour, "Update");
            foreach (var routine in routines.ToArray())
            {
                if (!Live(routine.owner) || Time.time > routine.resumeAt && !Advance(routine))
                    routines.Remove(routine);
            }
            foreach (var obj in toDestroy.ToArray())
                Discard(obj);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        /// <summary>
        /// The key is down for one frame and up on the next.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
            Input.down.Clear();
            Input.up.Add(key);
            Frame();
            Input.up.Clear();
        }

        public static void ReleaseMouse()
        {
            Input.mouseUp = true;
            Frame();
            Input.mouseUp = false;
        }

        public static void Scroll(float delta)
        {
            Input.wheel = delta;
            Frame();
            Input.wheel = 0;
        }

        /// <summary>
        /// Every object active in the hierarchy, parents before children, in scene order.
        /// </summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            return Under(roots);
        }

        static IEnumerable<GameObject> Under(IEnumerable<Transform> level)
        {
            return level.ToArray().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => Under(t.children).Prepend(t.gameObject));
        }

        static List<Behaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(o => o.components).OfType<Behaviour>().Where(Live).ToList();
        }

        static bool Live(Behaviour behaviour)
        {
            return behaviour != null && behaviour.enabled && behaviour.gameObject.awake;
        }

        internal static void Wake(GameObject obj)
        {
            if (loading || obj.awake || !obj.activeInHierarchy)
                return;
            obj.awake = true;
            foreach (var component in obj.components.ToArray())
                Enable(component);
            foreach (var child in obj.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Sleep(GameObject obj)
        {
            obj.awake = false;
            foreach (var child in obj.transform.children)
                Sleep(child.gameObject);
        }

        internal static void Enable(Component component)
        {
            if (component is Behaviour behaviour && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(component, "Awake");
            }
            if (component is Behaviour { enabled: true })
                Send(component, "OnEnable");
        }

        /// <summary>
        /// Calls the named method, public or private, if the component has one; an exception is
        /// written to standard error and the frame goes on.
        /// </summary>
        internal static void Send(Component target, string message)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        /// <summary>
        /// Runs the coroutine to its next yield; null waits a frame, WaitForSeconds waits game time.
        /// </summary>
        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        static void Discard(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject gameObject)
            {
                var transform = gameObject.transform;
                (transform.parent == null ? roots : transform.parent.children).Remove(transform);
                Forget(gameObject);
            }
        }

        static void Forget(GameObject obj)
        {
            obj.destroyed = true;
            obj.awake = false;
            foreach (var component in obj.components)
                component.destroyed = true;
            foreach (var child in obj.transform.children)
                Forget(child.gameObject);
        }
    }
}
