/*
 * Stands in for the Unity engine's time, input, cursor, application and log. The scene side sets
 * input axes and holds or releases keys for the coming frames.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// In this stub only the code sets deltaTime; a scene script can read it but cannot assign it.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool anyKey => held.Count > 0;

        /// <summary>
        /// An axis that was never set reads 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis missing from its input settings. The value also comes back
        /// exactly as set, with none of Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void NewFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        // Ends the host's frame loop.
        public static void Quit()
        {
            // The loop always stops here, while in Unity the call is ignored in the editor and
            // only quits a built player.
            Host.quit = true;
        }
    }

    // Log lines go to standard error, the player's log.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// The context object is dropped in this stub, whereas Unity uses it to link the message to
        /// that object in the editor.
        /// </summary>
        public static void LogError(object message, Object context) => LogError(message);

        /// <summary>
        /// This stub draws nothing, whereas Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
