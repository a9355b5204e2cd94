// Stand-in for the Unity engine's values, time, preferences, physics parts and devices. The audio
// device, the animator and the platform are not rebuilt: they keep and print what they are asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// Held as Euler angles in degrees, 0 to 360; a vector is turned about z, then x, then y, as in Unity.
    /// </summary>
    public struct Quaternion
    {
        Vector3 angles;

        public Vector3 eulerAngles => angles;

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };

        static float Wrap(float a) => (a % 360f + 360f) % 360f;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = Math.PI / 180, cx = Math.Cos(q.angles.x * r), sx = Math.Sin(q.angles.x * r),
                cy = Math.Cos(q.angles.y * r), sy = Math.Sin(q.angles.y * r), cz = Math.Cos(q.angles.z * r), sz = Math.Sin(q.angles.z * r);
            double x1 = v.x * cz - v.y * sz, y1 = v.x * sz + v.y * cz;
            double y2 = y1 * cx - v.z * sx, z2 = y1 * sx + v.z * cx;
            return new Vector3((float)(x1 * cy + z2 * sy), (float)y2, (float)(z2 * cy - x1 * sy));
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        // The short way round.
        public static float LerpAngle(float a, float b, float t)
        {
            float d = ((b - a) % 360f + 360f) % 360f;
            return a + (d > 180f ? d - 360f : d) * Math.Clamp(t, 0f, 1f);
        }

        internal static float Deg(double radians) => (float)(radians * 180 / Math.PI);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The maximum is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the process, unlike Unity's PlayerPrefs, which are saved and
        /// survive a restart.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static bool quitAsked;

        public static void Quit()
        {
            // Only raises the flag that the host's read loop checks; Unity's Quit ends the running
            // player.
            quitAsked = true;
            Console.WriteLine("[platform] Quit");
        }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Console.WriteLine("[audio] " + clip?.name);
        }
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            if (state != stateName) Console.WriteLine("[animator] " + stateName);
            state = stateName;
        }
    }
}
