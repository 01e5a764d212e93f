// Stand-in for the Unity engine, which does not run here: only the members the scripts call,
// and Unity's player loop on a simulated clock (MonoBehaviour.Play).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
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

    public class Transform
    {
        public Vector3 eulerAngles;
    }

    public class AudioClip : Object
    {
        public float length;
        public bool loaded;

        public bool LoadAudioData()
        {
            // Only marks the clip loaded and returns true, while Unity's LoadAudioData loads the
            // clip's audio data.
            return loaded = true;
        }
    }

    public class AudioSource : Object
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            // Writes the source and clip names to the console, while Unity's PlayOneShot plays the
            // sound.
            Console.WriteLine($"{name} plays {clip.name}");
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f)
        {
            return MathF.Sin(f);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s here, while Unity's deltaTime varies with each frame's real duration.
        /// </summary>
        public static float deltaTime { get; } = 1 / 60f;
        public static double realtimeSinceStartupAsDouble { get; internal set; }
    }

    public class MonoBehaviour : Object
    {
        public Transform transform = new Transform();

        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // The wait is timed on the real-time clock here, while Unity's WaitForSeconds
                // counts scaled game time.
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((this, routine, Time.realtimeSinceStartupAsDouble + wait));
            }
        }

        void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public static void Play(float seconds, params MonoBehaviour[] scene)
        {
            foreach (MonoBehaviour behaviour in scene)
            {
                if (started.Add(behaviour))
                {
                    behaviour.Call("Start");
                }
            }
            for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--)
            {
                Time.realtimeSinceStartupAsDouble += Time.deltaTime;
                foreach (MonoBehaviour behaviour in scene)
                {
                    behaviour.Call("Update");
                }
                Predicate<(MonoBehaviour owner, IEnumerator routine, double due)> due =
                    r => r.due <= Time.realtimeSinceStartupAsDouble && Array.IndexOf(scene, r.owner) >= 0;
                var resumed = routines.FindAll(due);
                routines.RemoveAll(due);
                resumed.ForEach(r => r.owner.StartCoroutine(r.routine));
            }
        }
    }
}
