// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), Instantiate/Destroy and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// A copy of an asset (material, texture, clip...); scene objects are cloned as trees.
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.name = name + "(Clone)";
            return o;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        /// Destroyed at the end of the frame.
        public static void Destroy(Object obj) { if (obj) EngineHost.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            // Marks the root of whatever tree the object is in, so passing a child keeps its whole
            // hierarchy. Unity applies DontDestroyOnLoad only to root objects and warns for
            // others.
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        /// Components (or objects) of that type on objects active in the hierarchy.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in EngineHost.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (g is T) found.Add(g as T);
                foreach (Component c in g.comps) if (c is T && !c.destroyed) found.Add(c as T);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool self = true, asset, keep;
        Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy
        {
            get { return !asset && !destroyed && self && (tr.par == null || tr.par.go.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            var before = EngineHost.Snap(this);
            self = value;
            EngineHost.Changed(before);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour) EngineHost.behaviours.Add((MonoBehaviour)c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour && activeInHierarchy) EngineHost.Wake(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T) return (T)(object)c;
            return default(T);
        }
        /// Depth first, on objects active in the hierarchy only.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> l = new List<T>();
            Collect(tr, l);
            return l.ToArray();
        }
        static void Collect<T>(Transform t, List<T> l)
        {
            if (!t.go.activeInHierarchy) return;
            foreach (Component c in t.go.comps) if (c is T) l.Add((T)(object)c);
            foreach (Transform k in t.kids) Collect(k, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.par)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.comps) if (c is T) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        /// Resets engine-held state in a fresh clone made by Instantiate.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && !destroyed && go.activeInHierarchy)
                    EngineHost.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
        /// <summary>
        /// Internal here, while it is public in Unity.
        /// </summary>
        internal bool isActiveAndEnabled { get { return en && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        internal override void OnCloned() { awoken = false; started = false; routines = new List<Routine>(); }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
        public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
        Coroutine StartCoroutine(string methodName, object value, bool hasArg)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, hasArg ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = null;
            if (hasArg)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new object[] { value != null && !p.IsInstanceOfType(value) && value is IConvertible ? Convert.ChangeType(value, p) : value };
            }
            return Begin((IEnumerator)m.Invoke(this, args), methodName);
        }
        Coroutine Begin(IEnumerator e, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { method = methodName };
            r.handle = new Coroutine { r = r };
            r.stack.Push(e);
            routines.Add(r);
            EngineHost.Advance(r);
            return r.handle;
        }
        public void StopCoroutine(string methodName) { foreach (Routine r in routines) if (r.method == methodName) r.done = true; }
        /// <summary>
        /// Internal here, while in Unity it is public and stops every coroutine on the behaviour.
        /// </summary>
        internal void StopAllCoroutines() { foreach (Routine r in routines) r.done = true; }
    }

    /// A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.
    internal class Routine
    {
        public Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public string method;
        public object wait;
        public double until;
        public int frame;
        public bool done;
        public Coroutine handle;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal Routine r; }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A public field that any code can set here, while in Unity isDone is read-only and set by
        /// the engine.
        /// </summary>
        public bool isDone;
    }

    /// Instantiate: clones an object tree, re-pointing every reference into the source tree at the copy.
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            // A null original reaches CloneAsset and throws NullReferenceException here, while
            // Unity's Instantiate throws ArgumentException for null.
            if (src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Copy(src.transform, null, map).go;
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Value is Component && !(p.Value is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
            foreach (KeyValuePair<GameObject, bool> p in EngineHost.Snap(root))
                if (p.Key.activeInHierarchy) EngineHost.Activate(p.Key);
            return map[original];
        }

        static Transform Copy(Transform st, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(st.go.name);
            g.tag = st.go.tag;
            g.layer = st.go.layer;
            g.self = st.go.self;
            Transform t = g.transform;
            t.localPosition = st.localPosition;
            t.localEuler = st.localEuler;
            t.localScale = st.localScale;
            if (parent != null) { t.par = parent; parent.kids.Add(t); }
            map[st.go] = g;
            map[st] = t;
            foreach (Component c in st.go.comps)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform k in st.kids) Copy(k, t, map);
            return t;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).en = ((Behaviour)from).en;
            // Copies every instance field declared below the engine base classes, including
            // private fields without SerializeField. Unity's Instantiate carries over only
            // serialized fields, so private unmarked fields start at their defaults there but keep
            // the source's values here.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (Copyable(v)) f.SetValue(to, CopyValue(v, map, 0));
                }
            to.OnCloned();
        }

        // What Unity's serialisation carries over: values, strings, object references, arrays and
        // lists, and [Serializable] classes of the game. Delegates, dictionaries and the like keep
        // the fresh component's initial value.
        static bool Copyable(object v)
        {
            if (v == null || v is Delegate) return false;
            Type t = v.GetType();
            return t.IsValueType || v is string || v is Object || t.IsArray || (v is IList && t.IsGenericType) || Deep(t);
        }
        static bool Deep(Type t) { return !t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly; }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 10) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)((Array)v).Clone();
                Type et = t.GetElementType();
                if (!et.IsPrimitive && !et.IsEnum)
                    for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return a;
            }
            if (v is IList && t.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
                return l;
            }
            if (Deep(t))
            {
                object c = memberwise.Invoke(v, null);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, CopyValue(f.GetValue(c), map, depth + 1));
                return c;
            }
            return v;
        }
    }
}
