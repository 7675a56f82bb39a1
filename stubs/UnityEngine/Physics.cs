// Stand-in for Unity's physics, minimal: collider bounds, trigger enter/exit each frame, raycasts, CharacterController.Move.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        // Every collider made, so that physics looks through colliders rather than every object.
        internal static readonly List<Collider> s_all = new List<Collider>();
        public Collider() { s_all.Add(this); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// Every shape is reduced to an axis-aligned box, and a MeshCollider keeps this unit box;
        /// Unity tests the real sphere, capsule and mesh shapes.
        /// </summary>
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
        // World bounds: the local box turned and scaled by the transform, as an axis-aligned box.
        public Bounds bounds
        {
            get
            {
                // The corners are the centre plus or minus the three turned half-axes (the transform is affine).
                Bounds l = LocalBounds;
                Vector3 c = transform.TransformPoint(l.center);
                Vector3 x = transform.TransformPoint(l.center + new Vector3(l.extents.x, 0, 0)) - c;
                Vector3 y = transform.TransformPoint(l.center + new Vector3(0, l.extents.y, 0)) - c;
                Vector3 z = transform.TransformPoint(l.center + new Vector3(0, 0, l.extents.z)) - c;
                Vector3 e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                return new Bounds(c, e * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2));
    }

    public class MeshCollider : Collider { }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0, 1, 0);
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2));

        // Moves the transform; a downward move stops on the top of a solid (non-trigger) collider below.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 target = start + motion;
            isGrounded = false;
            if (motion.y <= 0)
            {
                float bottom = bounds.min.y - start.y;
                foreach (Collider c in Physics.Solids())
                {
                    if (c == this || c.transform.IsChildOf(transform)) continue;
                    Bounds b = c.bounds;
                    Vector3 p = target;
                    if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) continue;
                    float top = b.max.y;
                    if (start.y + bottom >= top - 0.01f && p.y + bottom <= top + 0.01f)
                    {
                        target.y = top - bottom;
                        isGrounded = true;
                    }
                }
            }
            transform.position = target;
            velocity = Time.deltaTime > 0 ? (target - start) / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { s_touching.Clear(); Collider.s_all.Clear(); }
        static IEnumerable<Collider> Live()
        {
            Collider.s_all.RemoveAll(c => c.m_destroyed);
            return Collider.s_all.Where(c => c.enabled && c.gameObject != null && !c.gameObject.m_asset && c.gameObject.activeInHierarchy).ToArray();
        }
        internal static IEnumerable<Collider> Solids() => Live().Where(c => !c.isTrigger && !(c is CharacterController));

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        /// <summary>
        /// Hits are found against each collider's world bounds box, not its shape, so a ray can hit
        /// the empty corners of a sphere or capsule.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.IntersectRay(ray, out float d) && d <= best)
                {
                    best = d; found = true;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return found;
        }

        // As in Unity, a pair gets trigger messages only when one side moves as a body (a Rigidbody or CharacterController on it or above it).
        static bool Moves(Collider c) => c.attachedRigidbody != null || c.GetComponentInParent<CharacterController>() != null;

        // Sends OnTriggerEnter/OnTriggerExit to both sides of pairs with a trigger whose bounds begin or stop overlapping.
        internal static void UpdateTriggers()
        {
            Collider[] all = Live().ToArray();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            bool[] moves = all.Select(Moves).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (!all[i].isTrigger && !all[j].isTrigger) continue;
                    if (all[i].gameObject == all[j].gameObject) continue;
                    if (!moves[i] && !moves[j]) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(Key(all[i], all[j]));
                }
            foreach (var p in now)
                if (!s_touching.Contains(p)) Send(p, "OnTriggerEnter");
            foreach (var p in s_touching.ToArray())
                if (!now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy)
                    Send(p, "OnTriggerExit");
            s_touching.Clear();
            s_touching.UnionWith(now);
        }
        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        static void Send((Collider a, Collider b) p, string message)
        {
            foreach (MonoBehaviour mb in p.a.gameObject.m_components.OfType<MonoBehaviour>().ToArray())
                if (p.a && p.b) Engine.Call(mb, message, p.b);
            foreach (MonoBehaviour mb in p.b.gameObject.m_components.OfType<MonoBehaviour>().ToArray())
                if (p.a && p.b) Engine.Call(mb, message, p.a);
        }
    }
}
