// Stand-in for the Unity engine's Transform, kept plain: a world position is the parent's position
// plus the local one, a world rotation (Euler angles) the parent's plus the local one; scale is local.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();
        internal Vector3 localEuler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return par == null ? localPosition : par.position + localPosition; }
            set { localPosition = par == null ? value : value - par.position; }
        }
        public Vector3 localEulerAngles { get { return Quaternion.Norm(localEuler); } set { localEuler = value; } }
        public Vector3 eulerAngles
        {
            get { return Quaternion.Norm(WorldEuler()); }
            set { localEuler = par == null ? value : value - par.WorldEuler(); }
        }
        public Quaternion localRotation { get { return new Quaternion(localEuler); } set { localEuler = value.e; } }
        public Quaternion rotation { get { return new Quaternion(WorldEuler()); } set { eulerAngles = value.e; } }
        Vector3 WorldEuler() { return par == null ? localEuler : par.WorldEuler() + localEuler; }

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == par) return;
            Vector3 wp = position, we = WorldEuler();
            var before = EngineHost.Snap(go);
            if (par != null) par.kids.Remove(this);
            par = p;
            if (p != null)
            {
                p.kids.Add(this);
                if (p.go.asset) EngineHost.MarkAsset(go);
            }
            if (worldPositionStays)
            {
                position = wp;
                eulerAngles = we;
            }
            EngineHost.Changed(before);
        }

        public Transform root { get { return par == null ? this : par.root; } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        /// Finds a child by name, or by a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform k in t.kids) if (k.go.name == part) { found = k; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() { return new List<Transform>(kids).GetEnumerator(); }

        public void Rotate(Vector3 eulers) { localEuler += eulers; }
        public void Rotate(Vector3 eulers, Space relativeTo) { localEuler += eulers; }
        public void Rotate(float x, float y, float z) { localEuler += new Vector3(x, y, z); }
        public void Rotate(float x, float y, float z, Space relativeTo) { localEuler += new Vector3(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { localEuler += axis.normalized * angle; }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { localEuler += axis.normalized * angle; }
        /// The angle is in radians, as Unity's old RotateAroundLocal took it.
        public void RotateAroundLocal(Vector3 axis, float angle) { localEuler += axis.normalized * (angle * Mathf.Rad2Deg); }
        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Translate(Vector3 translation, Space relativeTo) { localPosition += translation; }
    }
}
