// Stand-in for the engine: time, logging, application, cursor, screen, preferences, input and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static int frameCount;

        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // Unlike a Unity player, which exits after raising quitting, Quit here only raises
            // quitting and the process keeps running.
            quitting?.Invoke();
        }

        internal static void ClearQuitting()
        {
            quitting = null;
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
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static void SetFloat(string key, float value)
        {
            // Unlike Unity, which stores preferences persistently, values here live only in memory
            // and are lost when the process ends.
            floats[key] = value;
        }
    }

    public enum KeyCode
    {
        Escape,
        LeftShift,
        LeftControl
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> oneFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is discarded, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
