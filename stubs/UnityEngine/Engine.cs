// Stand-in for the Unity engine, not Unity itself: the engine's part of a run (Awake, Start, Update,
// coroutines) in simulated time, and the small engine types the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plays the scene: Awake when an object is first active, Start before the first Update, then
    /// each frame Update and the coroutines, with the clock moved by a fixed step and no sleeping.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Coroutine> s_routines = new List<Coroutine>();
        static bool s_playing;
        static int s_frame;

        public static void NewScene()
        {
            s_objects.Clear();
            s_routines.Clear();
            s_playing = false;
            s_frame = 0;
            Time.time = 0;
        }

        /// <summary>
        /// Called once the scene's objects exist and their fields are set.
        /// </summary>
        public static void Play()
        {
            s_playing = true;
            wake();
        }

        public static void Frame()
        {
            Time.time = s_frame++ * Step;
            Time.deltaTime = Step;
            var behaviours = allBehaviours();
            foreach (var mb in behaviours.Where(b => b.m_state == 1 && b.gameObject.activeInHierarchy))
            {
                mb.m_state = 2;
                mb.call("Start");
            }
            foreach (var mb in behaviours.Where(b => b.m_state == 2 && b.gameObject.activeInHierarchy))
                mb.call("Update");
            foreach (var routine in s_routines.ToList())
            {
                if (!routine.m_owner.gameObject.activeInHierarchy)
                    s_routines.Remove(routine);
                else if (s_routines.Contains(routine) && Time.time >= routine.m_wake - 0.001f)
                    resume(routine);
            }
        }

        /// <summary>
        /// Plays frames until the given seconds of game time have passed.
        /// </summary>
        public static void Run(float seconds)
        {
            var end = Time.time + seconds - 0.001f;
            while (s_frame == 0 || Time.time < end)
                Frame();
        }

        internal static void wake()
        {
            if (!s_playing)
                return;
            foreach (var mb in allBehaviours())
            {
                if (mb.m_state == 0 && mb.gameObject.activeInHierarchy)
                {
                    mb.m_state = 1;
                    mb.call("Awake");
                }
            }
        }

        static List<MonoBehaviour> allBehaviours()
        {
            return s_objects.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
        }

        internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { m_owner = owner, m_routine = routine };
            s_routines.Add(coroutine);
            resume(coroutine);
            return coroutine;
        }

        static void resume(Coroutine routine)
        {
            if (!routine.m_routine.MoveNext())
            {
                s_routines.Remove(routine);
                return;
            }
            var wait = routine.m_routine.Current as WaitForSeconds;
            routine.m_wake = Time.time + (wait == null ? 0 : wait.m_seconds);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal float m_wake;
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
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

    public static class Random
    {
        static System.Random s_random = new System.Random();

        // Both ends can come out.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (s_random.Next(0x1000001) / (float)0x1000000);
        }

        // The upper end never comes out.
        public static int Range(int min, int max)
        {
            return min < max ? s_random.Next(min, max) : min;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// One TextAsset for each file in Resources/path beside the built program.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) })
                .OfType<T>().ToArray();
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private float m_fillAmount = 1;

        // Kept within 0..1, as the engine keeps it.
        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; } = "";
    }
}
