// Stand-in for the Unity engine's physics, navigation and camera (UnityEngine): axis-aligned box
// colliders on named layers, ray and overlap queries, straight-line agents and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // An axis-aligned box around its object's position; triggers report what is inside them.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(Vector3 lo, Vector3 hi) =>
            min.x <= hi.x && max.x >= lo.x && min.y <= hi.y && max.y >= lo.y && min.z <= hi.z && max.z >= lo.z;

        internal bool Contains(Vector3 p) => Overlaps(p, p);

        // Distance along a unit direction to where the ray enters the box, or -1.
        internal float Enter(Vector3 origin, Vector3 dir)
        {
            if (Contains(origin)) return -1;
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    // The project's layers, in the order of its settings.
    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "Ground", "LOS Blocker", "Bush", "Prop", "Enemy", "EnemyTouch" };
        public static int NameToLayer(string name) => Array.IndexOf(layers, name);
        public static int GetMask(params string[] names) => names.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Active() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>();

        static IEnumerable<Collider> OnLayers(int mask) => Active().Where(c => (mask & 1 << c.gameObject.layer) != 0);

        // Every box the ray enters within maxDistance, nearest first; a box it starts in is not hit.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in OnLayers(layerMask))
            {
                float t = c.Enter(origin, dir);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = origin + dir * t, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        /// <summary>
        /// The orientation argument is ignored here, so the box is always axis-aligned; Unity
        /// rotates the box by it.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
            OnLayers(layerMask).Any(c => c.Overlaps(center - halfExtents, center + halfExtents));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            OnLayers(layerMask).Where(c =>
            {
                Vector3 lo = c.min, hi = c.max;
                var nearest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                return (nearest - position).magnitude <= radius;
            }).ToArray();
    }

    // Walks its object straight toward the destination; there is no navmesh, so walls don't bend the path.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        /// <summary>
        /// autoBraking and radius are never read here, whereas Unity uses them to slow the agent
        /// near its destination and to size it for avoidance.
        /// </summary>
        public bool autoBraking = true;
        public float radius = 0.5f;
        public Vector3 velocity;
        bool stopped;
        Vector3 target;
        bool hasTarget;
        // Turning the agent off stops it and drops its path, as the engine's does.
        public new bool enabled { get => base.enabled; set { if (!value) { hasTarget = false; velocity = Vector3.zero; } base.enabled = value; } }

        public Vector3 destination { get => hasTarget ? target : transform.position; set => SetDestination(value); }

        /// <summary>
        /// Always returns true and never checks the point, since there is no navmesh; Unity returns
        /// false when the destination request fails.
        /// </summary>
        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasTarget = true;
            return true;
        }

        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Resume() => stopped = false;

        internal void Move(float dt)
        {
            Vector3 toTarget = destination - transform.position;
            // Height is dropped, so the agent only ever moves horizontally toward a target above
            // or below it, unlike a Unity agent that follows the navmesh surface.
            toTarget.y = 0;
            float left = toTarget.magnitude - stoppingDistance;
            if (stopped || left <= 1e-4f) { velocity = Vector3.zero; return; }
            Vector3 move = toTarget.normalized * Math.Min(speed * dt, left);
            transform.position += move;
            // The agent turns its object the way it walks.
            transform.rotation = Quaternion.LookRotation(move, Vector3.up);
            velocity = move / dt;
        }
    }

    // An orthographic camera looking along its forward; the screen is pixelWidth x pixelHeight.
    public class Camera : Behaviour
    {
        public float orthographicSize = 20;
        /// <summary>
        /// The screen size is fixed at 1280 x 720 here, whereas Unity's pixelWidth and pixelHeight
        /// are per-camera int properties that follow the actual viewport.
        /// </summary>
        public const float pixelWidth = 1280, pixelHeight = 720;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float unitsPerPixel => orthographicSize / (pixelHeight / 2);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position
            + transform.right * ((p.x - pixelWidth / 2) * unitsPerPixel)
            + transform.up * ((p.y - pixelHeight / 2) * unitsPerPixel), transform.forward);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / unitsPerPixel + pixelWidth / 2,
                Vector3.Dot(d, transform.up) / unitsPerPixel + pixelHeight / 2, Vector3.Dot(d, transform.forward));
        }
    }
}
