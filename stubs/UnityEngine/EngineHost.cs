// Stand-in for the Unity engine's player loop: what a host program (example/, tests/) calls to do
// the engine's part. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// Registers the builder of level `index`; Application.LoadLevel(index) destroys every root not
        /// kept by DontDestroyOnLoad, then calls it (it creates the scene's GameObjects).
        public static void RegisterLevel(int index, Action build) { levels[index] = build; }
        /// Registers an asset that Resources.Load(path) returns. A GameObject becomes a prefab (see Prefab).
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject) Prefab((GameObject)asset).keep = true;
            resources[path] = asset;
        }
        /// Loads a level now (as the player does at start-up) and runs Awake/OnEnable for it.
        public static void LoadLevel(int index)
        {
            Action build;
            if (!levels.TryGetValue(index, out build)) { Debug.LogError("Level " + index + " is not registered"); return; }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.par == null && !g.keep) DestroyNow(g);
            Sweep();
            Application.loadedLevel = index;
            inLevel = true;
            try { Build(build); }
            finally { inLevel = false; }
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }
        /// Runs one frame of dt seconds (scaled by Time.timeScale): Start, Update, coroutines,
        /// LateUpdate, physics contacts, OnGUI, deferred Destroy, pending level loads.
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime * 0.8f + Time.deltaTime * 0.2f;
            Time.now += Time.deltaTime;

            for (bool any = true; any; )
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; any = true; Send(b, "Start", null); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Send(b, "Update", null);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.go.activeInHierarchy || b.routines.Count == 0) continue;
                foreach (Routine r in b.routines.ToArray()) if (!r.done && Ready(r)) Advance(r);
                b.routines.RemoveAll(r => r.done);
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate", null);
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI", null);

            List<Object> dead = toDestroy;
            toDestroy = new List<Object>();
            foreach (Object o in dead) DestroyNow(o);
            Sweep();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
            prevKeys = new HashSet<KeyCode>(keys);
            prevMouse = (bool[])mouseButtons.Clone();
        }
        /// The player leaves the app (Android's Home key): OnApplicationFocus(false), then
        /// OnApplicationPause(true), to the enabled behaviours of active objects.
        public static void LeaveApp()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awoken && b.isActiveAndEnabled) Send(b, "OnApplicationFocus", false);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awoken && b.isActiveAndEnabled) Send(b, "OnApplicationPause", true);
        }
        /// Destroys every object, clears levels, resources, input and time, for a fresh run.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.par == null) DestroyNow(g);
            Sweep();
            objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); toDestroy.Clear(); pendingOps.Clear();
            levels.Clear(); resources.Clear();
            pendingLevel = -1; building = inLevel = false;
            touches.Clear(); keys.Clear(); prevKeys.Clear();
            mouseButtons = new bool[3]; prevMouse = new bool[3];
            acceleration = mousePosition = Vector3.zero;
            Time.now = 0;
            Time.deltaTime = Time.smoothDeltaTime = 0;
            Time.frameCount = 0; Time.timeScale = 1f;
            Application.loadedLevel = 0;
            Random.rng = new System.Random(0);
            Physics.ignore = new bool[32, 32];
            Physics.touching.Clear();
            RenderSettings.skybox = null;
            RenderSettings.ambientIntensity = 1f;
            RenderSettings.fogColor = Color.gray;
            SetScreen(1280, 720);
        }

        // Input the host sets; Input reads it.
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        /// Keys held now; GetKeyDown is true in the first frame a key is in this set.
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetPersistentDataPath(string path) { Application.persistent = path; }

        /// Where Application.dataPath points (default: a folder under the temp dir).
        public static void SetDataPath(string path) { Application.data = path; }
        /// Where Debug.Log and friends write (standard error by default; TextWriter.Null to silence).
        public static TextWriter log = Console.Error;
        /// Makes a GameObject tree an asset, like a prefab: out of the scene (no messages, not found),
        /// only good for Instantiate. One made by a level builder goes with its level; others stay.
        public static GameObject Prefab(GameObject g)
        {
            MarkAsset(g);
            if (g.transform.par != null) g.transform.SetParent(null, false);
            if (!inLevel) g.keep = true;
            return g;
        }
        /// Runs `build` as a scene builder: Awake (and OnEnable) of what it makes active waits until it
        /// returns, so it can set public fields first. LoadLevel does this for the level builders.
        public static void Build(Action build)
        {
            bool was = building;
            building = true;
            try { build(); }
            finally { building = was; }
            if (was) return;
            List<MonoBehaviour> list = pendingAwake;
            pendingAwake = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in list) if (!b.awoken && !b.destroyed && b.go.activeInHierarchy) Wake(b);
        }
        /// Every scene object active in the hierarchy, in creation order (e.g. to find one by name).
        public static List<GameObject> ActiveObjects() { return objects.FindAll(g => g.activeInHierarchy); }

        // ---- engine internals ----
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        internal static bool[] prevMouse = new bool[3];
        internal static int pendingLevel = -1;
        internal static bool building;
        static bool inLevel;
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        static EngineHost()
        {
            string root = Path.Combine(Path.GetTempPath(), "unity-standin");
            Application.persistent = Path.Combine(root, "persistent");
            Application.data = Path.Combine(root, "data");
            SetScreen(1280, 720);
        }

        internal static void MarkAsset(GameObject g)
        {
            g.asset = true;
            foreach (Transform k in g.transform.kids) MarkAsset(k.go);
        }

        /// The subtree in pre-order with whether each object is active in the hierarchy now.
        internal static List<KeyValuePair<GameObject, bool>> Snap(GameObject root)
        {
            List<KeyValuePair<GameObject, bool>> l = new List<KeyValuePair<GameObject, bool>>();
            Walk(root.transform, l);
            return l;
        }
        static void Walk(Transform t, List<KeyValuePair<GameObject, bool>> l)
        {
            l.Add(new KeyValuePair<GameObject, bool>(t.go, t.go.activeInHierarchy));
            foreach (Transform k in t.kids) Walk(k, l);
        }
        internal static void Changed(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> p in before)
            {
                bool now = p.Key.activeInHierarchy;
                if (now && !p.Value) Activate(p.Key);
                else if (!now && p.Value) Deactivate(p.Key);
            }
        }
        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken) Wake(b);
                else if (b.en) Send(b, "OnEnable", null);
            }
        }
        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (b.awoken && b.en) Send(b, "OnDisable", null);
                b.StopAllCoroutines();
            }
        }
        /// Awake then OnEnable, now, or after the scene builder when one is running.
        internal static void Wake(MonoBehaviour b)
        {
            if (building) { pendingAwake.Add(b); return; }
            if (!b.awoken) { b.awoken = true; Send(b, "Awake", null); }
            if (b.en && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable", null);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                List<KeyValuePair<GameObject, bool>> tree = Snap(g);
                if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
                g.transform.par = null;
                foreach (KeyValuePair<GameObject, bool> p in tree)
                {
                    if (p.Value) Deactivate(p.Key);
                    foreach (Component k in p.Key.comps.ToArray()) Kill(k);
                    p.Key.destroyed = true;
                }
            }
            else if (c != null)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'"); return; }
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.en && b.go.activeInHierarchy) Send(b, "OnDisable", null);
                Kill(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                b.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy", null);
            }
            c.destroyed = true;
        }
        internal static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- messages ----
        static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// The method of that name with at most one parameter, the most derived type first.
        static MethodInfo Message(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!messages.TryGetValue(type, out d)) messages[type] = d = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!d.TryGetValue(name, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (MethodInfo k in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (k.Name == name && k.GetParameters().Length <= 1) { m = k; break; }
                d[name] = m;
            }
            return m;
        }
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo k in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (k.Name == name && k.GetParameters().Length == parameters) return k;
            return null;
        }
        /// Calls the message if the script has it; an exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (r is IEnumerator && b.go.activeInHierarchy) b.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void SendAll(GameObject g, string name, object arg)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send((MonoBehaviour)c, name, arg);
        }

        // ---- coroutines ----
        static bool Ready(Routine r)
        {
            if (r.frame == Time.frameCount) return false;
            if (r.wait is WaitForSeconds) return Time.now >= r.until;
            if (r.wait is Coroutine) return ((Coroutine)r.wait).r.done;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            return true;
        }
        /// Runs the coroutine to its next yield (nested enumerators run inside it).
        internal static void Advance(Routine r)
        {
            while (r.stack.Count > 0 && !r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.done = true; return; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds) r.until = Time.now + ((WaitForSeconds)y).seconds;
                return;
            }
            r.done = true;
        }
    }
}
