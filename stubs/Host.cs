// Stand-in for the Unity player's own loop, the host side of the engine stand-in: it holds the scene
// builders, loads scenes, runs frames (Awake, OnEnable, Start, Update, coroutines, time), and takes
// key presses. Unity does this itself; here example/ and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int steppedIn;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static float time, levelLoadTime;
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
        static (int index, string name, Action build)? pending;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>A fresh engine: no objects, scenes or coroutines, empty PlayerPrefs, timeScale 1.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                root.Remove();
            roots.Clear();
            scenes.Clear();
            routines.Clear();
            keysDown.Clear();
            keysPressed.Clear();
            PlayerPrefs.values.Clear();
            EasyTouch.Reset();
            pending = null;
            Time.timeScale = 1;
            time = levelLoadTime = 0;
        }

        public static void AddScene(int index, string name, Action build)
        {
            scenes.Add((index, name, build));
        }

        internal static void Load(Predicate<(int index, string name, Action build)> match, string scene)
        {
            int found = scenes.FindIndex(match);
            if (found < 0)
                Debug.Log("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
            else
                pending = scenes[found];
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static IEnumerable<GameObject> All()
        {
            Stack<Transform> open = new Stack<Transform>(roots.Select(root => root.transform).Reverse());
            while (open.Count > 0)
            {
                Transform next = open.Pop();
                yield return next.gameObject;
                for (int i = next.childCount - 1; i >= 0; i--)
                    open.Push(next.GetChild(i));
            }
        }

        /// <summary>By name or by a Parent/Child path; hidden objects too unless activeOnly.</summary>
        public static GameObject Find(string path, bool activeOnly = false)
        {
            string[] names = path.Split('/');
            foreach (GameObject candidate in All())
            {
                if (activeOnly && !candidate.activeInHierarchy)
                    continue;
                Transform step = candidate.transform;
                int i = names.Length - 1;
                while (i >= 0 && step != null && step.name == names[i])
                {
                    step = step.parent;
                    i--;
                }
                if (i < 0)
                    return candidate;
            }
            return null;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void Frame()
        {
            if (pending != null)
            {
                Action build = pending.Value.build;
                pending = null;
                foreach (GameObject root in roots.ToArray())
                    if (!root.kept)
                        root.Remove();
                levelLoadTime = time;
                build();
            }
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            // Here Awake and OnEnable wait for the next Frame, even for objects made later by a
            // command; Unity calls them as soon as an active object gets the component.
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.awoken && Live(behaviour))
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                    if (Live(behaviour))
                        Call(behaviour, "OnEnable");
                }
            List<MonoBehaviour> awake = Behaviours().Where(behaviour => behaviour.awoken).ToList();
            foreach (MonoBehaviour behaviour in awake)
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in awake)
                if (behaviour.started && Live(behaviour))
                    Call(behaviour, "Update");

            foreach (Routine routine in routines.ToArray())
                if (routine.owner.gameObject.destroyed)
                    routines.Remove(routine);
                else if (routine.steppedIn != frame && time >= routine.resumeAt)
                    Step(routine);

            time += Time.deltaTime;
            frame++;
            keysDown.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return All().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>Calls a message such as Update by name, whatever its access; an exception is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Null, WaitForEndOfFrame and a done WWW resume next frame; WaitForSeconds after that much scaled time.</summary>
        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.steppedIn = frame;
            // WaitForEndOfFrame is treated like null here and resumes in the next frame; in Unity
            // it resumes at the end of the same frame.
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }
    }
}
