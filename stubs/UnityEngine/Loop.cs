// Stand-in for the Unity engine: only what this game's scripts call (frame loop, coroutines, time, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // The host drives the game through this class: build objects, then call Frame() once per frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects => objects;
        public static TextWriter Output { get; set; } = Console.Out;

        // A line for what the device would do outside the screen (sound, vibration, URL...).
        public static void Print(string line) => Output.WriteLine(line);

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            Physics.Reset();
            Time.frameCount = 0;
            Input.SetTouches();
            Input.mousePosition = Vector3.zero;
        }

        public static void Frame()
        {
            Time.frameCount++;
            var list = behaviours.ToArray();
            foreach (var b in list)
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    if (CallPlain(b, "Start") is IEnumerator e)
                    {
                        b.StartCoroutine(e);
                    }
                }
            }
            Physics.Step(Time.deltaTime);
            foreach (var b in list)
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    CallPlain(b, "Update");
                }
            }
            foreach (var c in routines.ToArray())
            {
                if (c.Ready)
                {
                    Step(c);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void AddBehaviour(MonoBehaviour b)
        {
            behaviours.Add(b);
            // Awake runs as soon as the behaviour is added, even on an inactive GameObject,
            // whereas Unity holds Awake back until the object is first active.
            CallPlain(b, "Awake");
        }

        static object CallPlain(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, false);
            return m != null && m.GetParameters().Length == 0 ? Invoke(b, m, null) : null;
        }

        internal static void Send(GameObject target, string method, object value, bool hasValue)
        {
            foreach (var c in target.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    var m = FindMethod(b.GetType(), method, hasValue);
                    if (m != null && Invoke(b, m, value) is IEnumerator e)
                    {
                        b.StartCoroutine(e);
                    }
                }
            }
        }

        // A method of that name with at most one parameter, preferring the parameter count asked for.
        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            if (methods.TryGetValue((type, name, withValue), out var found))
            {
                return found;
            }
            var all = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        all.Add(m);
                    }
                }
            }
            found = all.Find(m => m.GetParameters().Length == 1 == withValue) ?? (all.Count > 0 ? all[0] : null);
            return methods[(type, name, withValue)] = found;
        }

        internal static object Invoke(MonoBehaviour b, MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var t = ps[0].ParameterType;
                if (value == null)
                {
                    args = new[] { t.IsValueType ? Activator.CreateInstance(t) : null };
                }
                else
                {
                    args = new[] { t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t, CultureInfo.InvariantCulture) };
                }
            }
            return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (var c in routines)
            {
                if (c.owner == owner && (name == null || c.name == name))
                {
                    c.done = true;
                }
            }
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                c.done = true;
                // The exception ends the coroutine and is passed out of StartCoroutine or Frame,
                // leaving the rest of that frame undone, whereas Unity logs a coroutine's
                // exception and carries on.
                throw;
            }
            c.frame = Time.frameCount;
            c.until = 0;
            c.waitFor = null;
            if (!more)
            {
                c.done = true;
                // As in Unity, a coroutine waiting on this one goes on in the same frame.
                foreach (var w in routines.ToArray())
                {
                    if (!w.done && w.waitFor == c)
                    {
                        Step(w);
                    }
                }
                return;
            }
            var y = c.routine.Current;
            if (y is WaitForSeconds s)
            {
                // Waits count frames at a fixed 60 per second, so a wait of 0.5 seconds resumes on
                // the 30th frame after this one.
                c.until = Time.now + s.seconds;
            }
            else if (y is Coroutine other)
            {
                c.waitFor = other;
            }
            else if (y is IEnumerator nested)
            {
                c.waitFor = StartRoutine(c.owner, nested, null);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int frame;
        internal double until;
        internal Coroutine waitFor;

        internal bool Ready => !done && frame < Time.frameCount && Time.now + 1e-5 >= until && (waitFor == null || waitFor.done);
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime and time are fixed to 60 frames per second and timeScale is only stored,
        /// whereas in Unity both follow the measured frame time scaled by timeScale.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 1f / 60;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static float time => (float)now;

        // Counted from frames so that it never drifts.
        internal static double now => frameCount / 60.0;
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 320;
        public static float dpi { get; set; } = 163;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Screen coordinates as in Unity: origin bottom-left, y up.
    public static class Input
    {
        static Touch[] current = new Touch[0];

        // The host sets the touches that hold for the next frame(s).
        public static void SetTouches(params Touch[] touches)
        {
            current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (current.Length > 0)
            {
                mousePosition = current[0].position;
            }
        }

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Vector3 mousePosition { get; internal set; }

        public static Touch GetTouch(int index) => current[index];
    }
}
