// Stand-in for the Unity engine's Transform, kept plain: a world position is the parent's position
// plus the local one, a world rotation (Euler angles) the parent's plus the local one; scale is local.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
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
        public Quaternion rotation { get { return new Quaternion(WorldEuler()); } set { SetWorldEuler(value.e); } }
        Vector3 WorldEuler() { return par == null ? localEuler : par.WorldEuler() + localEuler; }
        void SetWorldEuler(Vector3 e) { localEuler = par == null ? e : e - par.WorldEuler(); }

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        internal void SetParent(Transform p, bool worldPositionStays)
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
                SetWorldEuler(we);
            }
            EngineHost.Changed(before);
        }

        internal Transform root { get { return par == null ? this : par.root; } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        /// The first direct child of that name.
        public Transform FindChild(string name) { return kids.Find(k => k.go.name == name); }

        public void Rotate(float x, float y, float z, Space relativeTo) { localEuler += new Vector3(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { localEuler += axis.normalized * angle; }
        /// The angle is in radians, as Unity's old RotateAroundLocal took it.
        public void RotateAroundLocal(Vector3 axis, float angle) { localEuler += axis.normalized * (angle * Mathf.Rad2Deg); }
    }
}
