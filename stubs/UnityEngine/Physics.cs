// Stand-in for Unity's physics: plain bodies without gravity, axis-aligned sphere and box colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        private Vector3 _velocity;
        private float _slowTime;
        private bool _asleep;

        public float drag;
        public float mass = 1f;
        public bool isKinematic;
        public float sleepThreshold = 0.005f;

        // Setting a velocity wakes the body.
        public Vector3 velocity
        {
            get { return _velocity; }
            set
            {
                _velocity = value;
                _asleep = false;
                _slowTime = 0f;
            }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        // Force acts over one fixed step; Impulse changes the velocity at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1f);
        }

        // A push away from the point, falling linearly to 0 at the radius (no gravity: no upward lift).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            // upwardsModifier is ignored here, while in Unity it lowers the explosion point so
            // that the push also lifts the body.
            Vector3 off = position - explosionPosition;
            if (off.magnitude < explosionRadius)
            {
                AddForce(off.normalized * explosionForce * (1f - off.magnitude / explosionRadius));
            }
        }

        public void Sleep()
        {
            _velocity = Vector3.zero;
            _asleep = true;
            _slowTime = 0f;
        }

        internal void Move(float dt)
        {
            if (isKinematic || _asleep)
            {
                return;
            }
            _velocity *= 1f - drag * dt;
            transform.position += _velocity * dt;
            _slowTime = 0.5f * _velocity.sqrMagnitude < sleepThreshold ? _slowTime + dt : 0f;
            if (_slowTime >= 0.4f - 1e-4f)
            {
                Sleep();
            }
        }
    }

    public abstract class Collider : Component
    {
        private static int _count;
        internal readonly int id = ++_count;

        public bool isTrigger;

        // World shape: a box of half size half, rounded by radius (a sphere is a point rounded by its radius).
        internal abstract void Shape(out Vector3 center, out Vector3 half, out float radius);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override void Shape(out Vector3 c, out Vector3 half, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position + Vector3.Scale(center, s);
            half = Vector3.zero;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal override void Shape(out Vector3 c, out Vector3 half, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position + Vector3.Scale(center, s);
            // Rotation is ignored, so the box stays aligned to the world axes, while Unity's box
            // collider turns with its transform.
            half = Vector3.Scale(size, s) * 0.5f;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            r = 0f;
        }
    }

    /// <summary>
    /// Carries only the other collider, while Unity's Collision also gives contact points, relative
    /// velocity and impulse.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject { get { return collider.gameObject; } }

        public Transform transform { get { return collider.transform; } }

        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
    }

    public static class Physics
    {
        // Overlapping pairs of the last step, keyed by the two collider ids, with whether they are a trigger pair.
        private static Dictionary<long, KeyValuePair<Collider[], bool>> _contacts = new Dictionary<long, KeyValuePair<Collider[], bool>>();

        static bool Takes(Collider c)
        {
            return c && c.gameObject.activeInHierarchy;
        }

        static Rigidbody Dynamic(Collider c)
        {
            Rigidbody rb = c.GetComponent<Rigidbody>();
            return rb != null && !rb.isKinematic ? rb : null;
        }

        internal static void Step(float dt)
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    Rigidbody rb = go.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.Move(dt);
                    }
                    all.AddRange(go.GetComponents<Collider>());
                }
            }
            Dictionary<long, KeyValuePair<Collider[], bool>> now = new Dictionary<long, KeyValuePair<Collider[], bool>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null
                        || !Takes(a) || !Takes(b) || !Overlap(a, b, out Vector3 n, out float depth))
                    {
                        continue;
                    }
                    long key = (long)a.id << 32 | (uint)b.id;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool stay = _contacts.ContainsKey(key);
                    now[key] = new KeyValuePair<Collider[], bool>(new[] { a, b }, trigger);
                    if (!stay && !trigger)
                    {
                        Resolve(Dynamic(a), Dynamic(b), n, depth);
                    }
                    // A solid pair gets only Enter when it starts and Exit when it ends, never the
                    // OnCollisionStay that Unity sends on each physics step while the pair
                    // touches; it is also pushed apart only on the step contact begins.
                    if (!stay || trigger)
                    {
                        Send(a, b, trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : "OnCollisionEnter", trigger);
                    }
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider[], bool>> old in _contacts)
            {
                if (!now.ContainsKey(old.Key))
                {
                    Collider[] p = old.Value.Key;
                    Send(p[0], p[1], old.Value.Value ? "OnTriggerExit" : "OnCollisionExit", old.Value.Value);
                }
            }
            _contacts = now;
        }

        // Sends a contact message to every behaviour of both objects still in play, naming the other side.
        static void Send(Collider a, Collider b, string message, bool trigger)
        {
            if (Takes(a))
            {
                a.gameObject.SendMessage(message, trigger ? (object)b : new Collision(b));
            }
            if (Takes(b))
            {
                b.gameObject.SendMessage(message, trigger ? (object)a : new Collision(a));
            }
        }

        // n points from b to a; depth is how far they overlap along it.
        static bool Overlap(Collider a, Collider b, out Vector3 n, out float depth)
        {
            a.Shape(out Vector3 ca, out Vector3 ha, out float ra);
            b.Shape(out Vector3 cb, out Vector3 hb, out float rb);
            Vector3 d = ca - cb, h = ha + hb;
            Vector3 s = new Vector3(Mathf.Sign(d.x), Mathf.Sign(d.y), Mathf.Sign(d.z));
            Vector3 g = new Vector3(Mathf.Abs(d.x) - h.x, Mathf.Abs(d.y) - h.y, Mathf.Abs(d.z) - h.z);
            Vector3 gap = Vector3.Scale(s, new Vector3(Mathf.Max(g.x, 0f), Mathf.Max(g.y, 0f), Mathf.Max(g.z, 0f)));
            if (gap.sqrMagnitude > 0f)
            {
                n = gap.normalized;
                depth = ra + rb - gap.magnitude;
            }
            else
            {
                // The boxes' cores overlap: leave along the axis of least overlap.
                float m = Mathf.Max(g.x, Mathf.Max(g.y, g.z));
                n = Vector3.Scale(s, m == g.x ? Vector3.right : m == g.y ? Vector3.up : Vector3.forward);
                depth = ra + rb - m;
            }
            return depth > 0f;
        }

        // A body against a fixed one reflects and is pushed out; two bodies exchange their normal velocities and part.
        static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth)
        {
            if (a != null && b != null)
            {
                // Masses are ignored: the bodies swap their normal velocities as if equally heavy,
                // unlike Unity, where the heavier body moves less.
                float va = Vector3.Dot(a.velocity, n), vb = Vector3.Dot(b.velocity, n);
                if (va < vb)
                {
                    a.velocity += (vb - va) * n;
                    b.velocity += (va - vb) * n;
                }
                a.position += n * (depth / 2f);
                b.position -= n * (depth / 2f);
            }
            else if (a != null || b != null)
            {
                Rigidbody r = a ?? b;
                n = a != null ? n : -n;
                float v = Vector3.Dot(r.velocity, n);
                if (v < 0f)
                {
                    // A full, elastic bounce, where with Unity's default physic material,
                    // bounciness 0, the body would stop along the normal instead.
                    r.velocity -= 2f * v * n;
                }
                r.position += n * depth;
            }
        }
    }
}
