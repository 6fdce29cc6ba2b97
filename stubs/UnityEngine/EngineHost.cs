// Stand-in for the Unity engine's player loop: what a host program (example/, tests/) calls to do
// the engine's part. Not part of Unity's API. (SKELETON: the engine stand-in implements it.)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// Registers the builder of level `index`; Application.LoadLevel(index) destroys every root not
        /// kept by DontDestroyOnLoad, then calls it (it creates the scene's GameObjects).
        public static void RegisterLevel(int index, Action build) { throw new NotImplementedException(); }
        /// Registers an asset that Resources.Load(path) returns.
        public static void RegisterResource(string path, Object asset) { throw new NotImplementedException(); }
        /// Loads a level now (as the player does at start-up) and runs Awake/OnEnable for it.
        public static void LoadLevel(int index) { throw new NotImplementedException(); }
        /// Runs one frame of dt seconds (scaled by Time.timeScale): Start, Update, coroutines,
        /// LateUpdate, physics contacts, OnGUI, deferred Destroy, pending level loads.
        public static void Step(float dt) { throw new NotImplementedException(); }
        /// Destroys every object, clears levels, resources, input and time, for a fresh run.
        public static void Reset() { throw new NotImplementedException(); }

        // Input the host sets; Input reads it.
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        /// Keys held now; GetKeyDown is true in the first frame a key is in this set.
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static void SetScreen(int width, int height) { throw new NotImplementedException(); }
        public static void SetPersistentDataPath(string path) { throw new NotImplementedException(); }
    }
}
