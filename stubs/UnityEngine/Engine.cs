// Stand-in for the Unity engine, not the engine itself: the engine's part of running the scripts
// (messages, frames, coroutines) and the small services they call. No rendering, physics, input or
// scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: plays frames.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time;
        internal static int frame;

        // One frame: Start for scripts not yet started, then Update, then the coroutines that are due.
        public static void Frame(float step)
        {
            frame++;
            time += step;
            // This is the step the host passes, not measured frame time as in Unity.
            Time.deltaTime = step;
            List<Behaviour> live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (Behaviour b in live)
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in live)
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.frame < frame && c.wakeAt <= time + 1e-6 && !c.Step())
                {
                    coroutines.Remove(c);
                }
            }
        }

        public static void Play(float seconds, float step = 0.02f)
        {
            for (double end = time + seconds - 1e-6; time < end; )
            {
                Frame(step);
            }
        }

        // An object and every active one below it turn on or off together, then get their messages.
        internal static void Switch(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToList())
            {
                if (on)
                {
                    Wake(c);
                }
                else
                {
                    if (c is Behaviour && ((Behaviour)c).enabled)
                    {
                        Send((Behaviour)c, "OnDisable");
                    }
                    coroutines.RemoveAll(r => r.owner == c);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Switch(child.gameObject, on);
                }
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        // Messages are found by name whatever their access.
        internal static void Send(Behaviour b, string message)
        {
            for (Type t = b.GetType(); t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    // DoNotWrapExceptions lets a script's exception leave Frame and stop the rest
                    // of that frame, unlike Unity, which logs it and goes on with the other
                    // scripts.
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;

        // Runs to the next yield: WaitForSeconds waits that much game time, anything else one frame.
        internal bool Step()
        {
            frame = Engine.frame;
            if (!routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds waits one frame, including a nested IEnumerator
            // or Coroutine, which Unity would wait out to its end.
            wakeAt = Engine.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        internal static readonly List<string> levelsAsked = new List<string>();

        // Records and logs the scene asked for: no scene is loaded.
        public static void LoadLevel(string name)
        {
            levelsAsked.Add(name);
            Debug.Log("Scene asked for: " + name);
        }
    }

    // In memory.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The top is excluded; the bottom when top <= bottom.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's attribute keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
