// Stand-in for the rest of the Unity engine that the game's scripts call (UnityEngine): input set
// by the device, time, log, player prefs, assets, renderers, meshes and animators. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        B = 98,
        H = 104,
        V = 118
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
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The device's input: a key or a touch counts for the frame it is set in, an axis
    /// stays until it is set again. There is no mouse on the tablet.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void Touch(Vector2 position)
        {
            touches.Add(new Touch { position = position, phase = TouchPhase.Began });
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        /// <summary>
        /// This is empty here, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held only in memory here, so they are lost when the process ends; Unity
        /// writes player prefs to the device's storage.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This gives a new value on each run here, whereas Unity's identifier stays the same for a
        /// device across runs.
        /// </summary>
        public static readonly string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
    }

    public static class Application
    {
        /// <summary>Set by Quit; the start program ends when it is.</summary>
        public static bool HasQuit { get; internal set; }

        public static void Quit()
        {
            HasQuit = true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField]
        private Material m_Material;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Mesh : Object
    {
        private Vector3[] points = new Vector3[0];

        /// <summary>A copy: changes apply only when assigned back.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string State { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void Play(string stateName) { State = stateName; }
    }
}
