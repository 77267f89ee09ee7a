// Stand-in for the Unity engine (not Unity): the least physics that lets triggers and the ground ray
// work. A collider is an axis-aligned box, scaled by its transform's world scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Half scales size by lossyScale alone, so the box never turns with the object, unlike Unity's
    /// BoxCollider, which rotates with its transform.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position - Half;
        internal Vector3 Max => transform.position + Half;
        Vector3 Half
        {
            get
            {
                var s = Vector3.Scale(size, transform.lossyScale) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Move only adds the motion, with no collision, sliding or grounding, unlike Unity's
        /// CharacterController.Move, which stops at and slides along colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Active() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for each pair that holds a trigger.</summary>
        internal static void Step()
        {
            var colliders = Active();
            overlaps.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Trigger messages here need only one trigger in the pair; Unity also needs a
                    // Rigidbody or CharacterController on one of the two.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                    {
                        overlaps.Remove((a, b));
                        continue;
                    }
                    var touching = Overlap(a, b);
                    var message = touching ? (overlaps.Add((a, b)) ? "OnTriggerEnter" : "OnTriggerStay") : overlaps.Remove((a, b)) ? "OnTriggerExit" : null;
                    if (message == null) continue;
                    Send(a, b, message);
                    Send(b, a, message);
                }
            }
        }

        static void Send(Collider to, Collider other, string message)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (to.gameObject.activeInHierarchy) Engine.Send(b, message, other);
            }
        }

        /// <summary>The nearest collider the ray enters ahead of its origin; one that holds the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            var nearest = float.MaxValue;
            foreach (var c in Active())
            {
                Vector3 min = c.Min, max = c.Max;
                float enter = float.MinValue, exit = float.MaxValue;
                var normal = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) exit = float.MinValue;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        normal = Vector3.zero;
                        normal = Set(normal, axis, d > 0 ? -1 : 1);
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter, normal = normal };
                }
            }
            return hitInfo.collider != null;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static Vector3 Set(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }
    }
}
