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
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Home, End, Menu,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Count; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
        public static Touch[] touches { get { return EngineHost.touches.ToArray(); } }
        public static bool multiTouchEnabled = true;
        public static Vector3 acceleration { get { return EngineHost.acceleration; } }
        public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key) && !EngineHost.prevKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !EngineHost.keys.Contains(key) && EngineHost.prevKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return EngineHost.mouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return EngineHost.mouseButtons[button] && !EngineHost.prevMouse[button]; }
        public static bool GetMouseButtonUp(int button) { return !EngineHost.mouseButtons[button] && EngineHost.prevMouse[button]; }
        public static bool anyKey { get { return EngineHost.keys.Count > 0 || Array.IndexOf(EngineHost.mouseButtons, true) >= 0; } }
    }

    public static class Time
    {
        internal static double now, real, levelStart;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)real; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout;
        public static void SetResolution(int width, int height, bool fullscreen) { EngineHost.SetScreen(width, height); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        internal static string persistent, data;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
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
        public static void Quit() { EngineHost.quit = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) { Object o; return EngineHost.resources.TryGetValue(path, out o) ? o : null; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Debug
    {
        static void Write(string kind, object message) { EngineHost.log.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
