// A plain stand-in for the Unity engine: vectors, colours, time, randomness, keys and input, as
// the game's scripts call them. The host sets the held keys, gamepad axes and plugged gamepads.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Unity returns zero for any vector shorter than about 1e-5, while this stub does so only
        /// at exactly zero length.
        /// </summary>
        public Vector3 normalized => magnitude > 0f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color magenta => new Color(1f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color cyan => new Color(0f, 1f, 1f);
        /// <summary>
        /// Unity's Color.yellow is (1, 0.92, 0.016, 1), while this stub gives pure (1, 1, 0).
        /// </summary>
        public static Color yellow => new Color(1f, 1f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>Every frame lasts 1/60 s, scaled by timeScale.</summary>
        public static float deltaTime => timeScale / 60f;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit() => Engine.quit = true;
    }

    public static class Cursor
    {
        public static bool visible;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public enum KeyCode
    {
        A, D, I, J, K, L, S, W,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        Keypad4, Keypad5, Keypad6, Keypad8, KeypadEnter,
        LeftControl, RightControl, Space, Escape
    }

    /// <summary>
    /// Keys are held by name: a KeyCode's name, or a joystick button such as "joystick 1 button 0".
    /// Down and Up are true only in the frame the key changed.
    /// </summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldBefore = new HashSet<string>();
        /// <summary>Not Unity's: the gamepad axes and names the host sets.</summary>
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static string[] joystickNames = new string[0];

        /// <summary>Not Unity's: the keys held from the next frame on.</summary>
        public static void Hold(params string[] keys) => held = new HashSet<string>(keys);

        public static bool GetKey(KeyCode key) => GetKey(key.ToString());
        /// <summary>
        /// An unknown key name gives false here, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(key.ToString());
        public static bool GetKeyUp(string name) => !held.Contains(name) && heldBefore.Contains(name);
        /// <summary>
        /// An axis the host never set gives 0 here, where Unity throws an ArgumentException for an
        /// axis missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static string[] GetJoystickNames() => (string[])joystickNames.Clone();

        internal static void EndFrame() => heldBefore = new HashSet<string>(held);
    }
}
