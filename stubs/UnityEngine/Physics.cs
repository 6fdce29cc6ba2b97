// Stand-in for the Unity engine's physics, kept plain: a Rigidbody moves by its velocity (and gravity)
// each frame; colliders are axis-aligned boxes; when two boxes start to overlap and one of them has a
// Rigidbody, both sides get OnTriggerEnter (if either is a trigger) or OnCollisionEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;

        /// A unit mass: Force and Acceleration act for one physics step (0.02 s), Impulse and
        /// VelocityChange at once.
        void AddForce(Vector3 force, ForceMode mode)
        {
            // Private here, so game code cannot call AddForce as it can in Unity, and mass is
            // ignored.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            velocity += force;
        }
        /// Pushes away from the explosion (moved down by upwardsModifier), fading linearly to 0 at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 body = transform.position;
            float dist = Vector3.Distance(body, explosionPosition);
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float fade = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            Vector3 dir = (body - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * (explosionForce * fade), mode);
        }
    }

    public class Collider : Component
    {
        internal static int ids;
        internal int id = ++ids;
        public bool enabled = true, isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.par)
                {
                    Rigidbody r = t.go.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
        internal override void OnCloned() { id = ++ids; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                Vector3 sz = Vector3.Scale(size, s);
                return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Mathf.Abs(sz.x), Mathf.Abs(sz.y), Mathf.Abs(sz.z)));
            }
        }
    }

    public class Collision
    {
        internal Collider collider;
        internal Rigidbody rigidbody;
        /// The body's object if the collider has one, else the collider's, as in Unity.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                // A fixed table of three names, while Unity reads layer names from the project's
                // settings.
                case "Car": return 9;
                case "AI": return 10;
                default: return -1;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static bool[,] ignore = new bool[32, 32];
        internal static HashSet<long> touching = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            // Negative layers are ignored silently and layers above 31 throw
            // IndexOutOfRangeException, while Unity throws ArgumentException for any layer outside
            // 0 to 31.
            if (layer1 < 0 || layer2 < 0) return;
            Physics.ignore[layer1, layer2] = ignore;
            Physics.ignore[layer2, layer1] = ignore;
        }

        /// One frame: bodies move, then new overlaps send their messages.
        internal static void Step(float dt)
        {
            List<Collider> cols = new List<Collider>();
            foreach (GameObject g in EngineHost.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.comps)
                {
                    Rigidbody rb = c as Rigidbody;
                    if (rb != null && !rb.isKinematic)
                    {
                        if (rb.useGravity) rb.velocity += gravity * dt;
                        // Bodies only move, with no contact response to push them apart as in
                        // Unity, so overlapping solids pass through each other.
                        rb.transform.position += rb.velocity * dt;
                        rb.transform.localEuler += rb.angularVelocity * (Mathf.Rad2Deg * dt);
                    }
                    if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
                }
            }
            Bounds[] box = cols.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] body = cols.ConvertAll(c => c.attachedRigidbody).ToArray();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = body[i], rb = body[j];
                    // Two kinematic bodies still exchange OnCollisionEnter here, though Unity
                    // sends collision messages only when a non-kinematic body takes part.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (a.go.layer >= 0 && b.go.layer >= 0 && ignore[a.go.layer, b.go.layer]) continue;
                    if (!box[i].Intersects(box[j])) continue;
                    if (!a.go.activeInHierarchy || !b.go.activeInHierarchy || !a.enabled || !b.enabled) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    // Ongoing or ended contact sends nothing here, while Unity also sends Stay and
                    // Exit messages.
                    if (touching.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Deliver(a, "OnTriggerEnter", b);
                        Deliver(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Deliver(a, "OnCollisionEnter", new Collision { collider = b, rigidbody = rb });
                        Deliver(b, "OnCollisionEnter", new Collision { collider = a, rigidbody = ra });
                    }
                }
            touching = now;
        }

        /// To the collider's object and, when the body sits on a parent, to the body's object too.
        static void Deliver(Collider c, string message, object arg)
        {
            if (!c.go.activeInHierarchy) return;
            EngineHost.SendAll(c.go, message, arg);
            Rigidbody r = c.attachedRigidbody;
            if (r != null && r.go != c.go) EngineHost.SendAll(r.go, message, arg);
        }
    }
}
