// A plain stand-in for the Unity engine: values, maths, time, input, stored settings, screen,
// camera, audio and sprites. Not Unity; only what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            t = t * t * (3 - 2 * t);
            return from + (to - from) * t;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode[] pressed = new KeyCode[0];
        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(pressed, key) >= 0; }
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.GetValueOrDefault(key, defaultValue); }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>An orthographic camera; Camera.main is the first one in an active object.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Ignores tags and enabled, unlike Unity, which returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main =>
            GameObject.all.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (point.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height,
                at.y + (point.y / Screen.height * 2 - 1) * orthographicSize, at.z + point.z);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        private bool paused;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only flags change here and no sound plays, unlike Unity's AudioSource.
        /// </summary>
        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}
