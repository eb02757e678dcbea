// Plain stand-in for the Unity engine: axis-aligned box and sphere colliders, rays, trigger
// messages and the camera's rays. No forces or collisions; only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        internal Vector3 Centre => transform.position + center;

        // Inactive, destroyed and new objects (from the frame after they are made) drop out.
        internal bool Live => this && gameObject.activeInHierarchy && gameObject.born < Engine.frame;
    }

    // An axis-aligned box at the transform's position.
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal Vector3 Closest(Vector3 p)
        {
            Vector3 c = Centre, h = size / 2f;
            return new Vector3(System.Math.Clamp(p.x, c.x - h.x, c.x + h.x), System.Math.Clamp(p.y, c.y - h.y, c.y + h.y), System.Math.Clamp(p.z, c.z - h.z, c.z + h.z));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints { get; set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest non-trigger collider on a layer in the mask that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped, whereas Unity's Raycast hits triggers by default
                // unless the project's query setting turns that off.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                // A ray that starts inside a sphere or box gets distance 0 and hits that collider,
                // unlike Unity, whose raycasts do not detect colliders containing the ray's
                // origin.
                float t = Distance(ray, c);
                if (t >= 0f && t <= nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders() => new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.Live);

        // How far along the ray it first meets the collider, or -1.
        static float Distance(Ray ray, Collider c)
        {
            if (c is SphereCollider s)
            {
                Vector3 m = ray.origin - s.Centre;
                float b = Vector3.Dot(m, ray.direction), q = Vector3.Dot(m, m) - s.radius * s.radius;
                float d = b * b - q;
                if (d < 0f || (q > 0f && b > 0f))
                    return -1f;
                return System.Math.Max(0f, -b - (float)System.Math.Sqrt(d));
            }
            BoxCollider box = (BoxCollider)c;
            Vector3 low = box.Centre - box.size / 2f, high = box.Centre + box.size / 2f;
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { low.x, low.y, low.z }, hi = { high.x, high.y, high.z };
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider p && b is BoxCollider q)
            {
                Vector3 d = p.Centre - q.Centre, h = (p.size + q.size) / 2f;
                return System.Math.Abs(d.x) <= h.x && System.Math.Abs(d.y) <= h.y && System.Math.Abs(d.z) <= h.z;
            }
            SphereCollider s = a as SphereCollider ?? (SphereCollider)b;
            Collider other = s == a ? b : a;
            Vector3 closest = other is BoxCollider box ? box.Closest(s.Centre)
                : other.Centre + (s.Centre - other.Centre).normalized * System.Math.Min(((SphereCollider)other).radius, Vector3.Distance(s.Centre, other.Centre));
            return Vector3.Distance(closest, s.Centre) <= s.radius;
        }

        // Enter on the frame a pair starts to overlap, exit on the frame it stops, for pairs of
        // which one is a trigger and one's object has a Rigidbody.
        internal static void SendTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                        && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Overlap(a, b))
                        now.Add((a, b));
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                if (!before.Contains((a, b)) && a.Live && b.Live)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
            }
            foreach ((Collider a, Collider b) in before)
            {
                if (!now.Contains((a, b)) && a.Live && b.Live)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit", b);
                    Engine.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        // The enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    Camera c = g.tag == "MainCamera" && g.activeInHierarchy ? g.GetComponent<Camera>() : null;
                    if (c != null && c.enabled)
                        return c;
                }
                return null;
            }
        }

        // Orthographic: one screen unit is one world unit, centred on the camera.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position + transform.right * pos.x + transform.up * pos.y, transform.forward);
    }
}
