// Stand-in for the Unity engine's Input, Time, Screen, Application, Resources and Debug. Input reads
// what the host put in EngineHost; Debug writes to EngineHost.log (standard error by default).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None, Backspace, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Count; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
        public static Vector3 acceleration { get { return EngineHost.acceleration; } }
        public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key) && !EngineHost.prevKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return EngineHost.mouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return EngineHost.mouseButtons[button] && !EngineHost.prevMouse[button]; }
        public static bool GetMouseButtonUp(int button) { return !EngineHost.mouseButtons[button] && EngineHost.prevMouse[button]; }
    }

    public static class Time
    {
        internal static double now;
        internal static int frameCount;
        /// <summary>
        /// A constant here, while in Unity fixedDeltaTime is a property that scripts can set.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float time { get { return (float)now; } }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        internal static string persistent, data;
        /// <summary>
        /// Always Android in this stub, whatever the host runs on, whereas Unity reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } }
        public static string dataPath { get { Directory.CreateDirectory(data); return data; } }
        public static int loadedLevel { get; internal set; }
        /// Takes effect at the end of the frame.
        public static void LoadLevel(int index) { EngineHost.pendingLevel = index; }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            EngineHost.pendingLevel = index;
            EngineHost.pendingOps.Add(new AsyncOperation());
            return EngineHost.pendingOps[EngineHost.pendingOps.Count - 1];
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            return EngineHost.resources.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Unloads nothing and returns an operation that is already done, while Unity frees assets
        /// that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Debug
    {
        static void Write(string kind, object message) { EngineHost.log.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// LogError and LogException are internal here but public in Unity.
        /// </summary>
        internal static void LogError(object message) { Write("Error: ", message); }
        internal static void LogException(Exception exception) { Write("Exception: ", exception); }
    }
}
