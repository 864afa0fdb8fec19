// Stand-in for the Unity engine's value types and services that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        /// <summary>
        /// Prints at most two decimals and drops trailing zeros, e.g. (120, 0, -60); Unity prints a
        /// fixed number of decimals.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Time
    {
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>Saved values, kept in memory for the run; 0 where unset.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        public static int GetInt(string key) => saved.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key) => saved.TryGetValue(key, out object value) && value is float f ? f : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the start program ends its loop on it.</summary>
        public static event Action quitting;
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AudioSource : Component { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1;
        /// <summary>
        /// Starts as (0, 0, 0, 0) here, whereas Unity's Image starts white.
        /// </summary>
        public Color color;
        /// <summary>Kept within 0..1, as the engine keeps it.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame (Engine.Frame).</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active, name = Engine.scenes[Engine.active].name };
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives index -1, which Frame reads as no pending load, so nothing
        /// happens; Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(Engine.scenes, s => s.name == sceneName));
    }
}
