// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Log }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The stack trace is always an empty string here, unlike Unity's callback.
        /// </summary>
        internal static void RaiseLog(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log, "");
        public static void LogError(object message) => Write(message, LogType.Error, "Error: ");

        static void Write(object message, LogType type, string prefix)
        {
            string s = (message ?? "Null").ToString();
            Console.Out.WriteLine(prefix + s);
            Application.RaiseLog(s, type);
        }
    }

    // In-memory only: nothing outlives the process.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing here; Unity starts unloading unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material(string name)
        {
            this.name = name;
        }
    }

    // Blank placeholder: nothing is drawn.
    public class Sprite : Object
    {
    }

    // Materials are not copied per renderer (Unity's `material` getter would make an instance).
    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        public Material material
        {
            get => materials.Length > 0 ? materials[0] : null;
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
