// Stand-in for the Unity engine: Physics (raycasts and the per-frame collision contacts) over Box and Sphere colliders.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A collider's solid in world space: a sphere or an oriented box (unit axes, half extents).</summary>
    internal struct WorldShape
    {
        internal bool isBox;
        internal Vector3 center;
        internal float radius;
        internal Vector3 axisX, axisY, axisZ;
        internal Vector3 half;

        internal static WorldShape Sphere(Vector3 center, float radius)
        {
            WorldShape s = new WorldShape();
            s.center = center;
            s.radius = radius;
            return s;
        }

        internal static WorldShape Box(Vector3 center, Vector3 axisX, Vector3 axisY, Vector3 axisZ, Vector3 half)
        {
            WorldShape s = new WorldShape();
            s.isBox = true;
            s.center = center;
            s.axisX = axisX;
            s.axisY = axisY;
            s.axisZ = axisZ;
            s.half = half;
            s.radius = half.magnitude;
            return s;
        }

        Vector3 Axis(int i)
        {
            return i == 0 ? axisX : i == 1 ? axisY : axisZ;
        }

        /// <summary>The point of the solid nearest p (p itself when it lies inside).</summary>
        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 d = p - center;
            if (!isBox)
            {
                float m = d.magnitude;
                return m <= radius ? p : center + d * (radius / m);
            }
            Vector3 q = center;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                q += a * Mathf.Clamp(Vector3.Dot(d, a), -half[i], half[i]);
            }
            return q;
        }

        /// <summary>Whether p lies strictly inside the solid.</summary>
        internal bool ContainsStrictly(Vector3 p)
        {
            Vector3 d = p - center;
            if (!isBox)
            {
                return d.sqrMagnitude < radius * radius;
            }
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(Vector3.Dot(d, Axis(i))) >= half[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Where a ray (unit direction) enters the solid; a ray that starts inside misses.</summary>
        internal bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            if (ContainsStrictly(origin))
            {
                return false;
            }
            Vector3 m = origin - center;
            if (!isBox)
            {
                float b = Vector3.Dot(m, dir);
                float c = m.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if ((c > 0f && b > 0f) || disc < 0f)
                {
                    return false;
                }
                distance = Math.Max(0f, -b - (float)Math.Sqrt(disc));
                return true;
            }
            // Slabs along the box's axes.
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                float o = Vector3.Dot(m, a);
                float d = Vector3.Dot(dir, a);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(o) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - o) / d;
                float t2 = (half[i] - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMax < 0f)
            {
                return false;
            }
            distance = Math.Max(0f, tMin);
            return true;
        }

        /// <summary>Whether two solids touch or overlap.</summary>
        internal static bool Overlap(WorldShape a, WorldShape b)
        {
            float reach = a.radius + b.radius;
            if ((a.center - b.center).sqrMagnitude > reach * reach)
            {
                return false;
            }
            if (!a.isBox && !b.isBox)
            {
                return true;
            }
            if (!a.isBox || !b.isBox)
            {
                WorldShape box = a.isBox ? a : b;
                WorldShape sphere = a.isBox ? b : a;
                return (box.ClosestPoint(sphere.center) - sphere.center).sqrMagnitude <= sphere.radius * sphere.radius;
            }
            // Separating axis test: the 3 face axes of each box and the 9 edge cross products.
            Vector3 t = b.center - a.center;
            for (int i = 0; i < 3; i++)
            {
                if (Separates(a.Axis(i), t, a, b) || Separates(b.Axis(i), t, a, b))
                {
                    return false;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 axis = Vector3.Cross(a.Axis(i), b.Axis(j));
                    if (axis.sqrMagnitude > 1e-10f && Separates(axis, t, a, b))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        static bool Separates(Vector3 axis, Vector3 t, WorldShape a, WorldShape b)
        {
            return Math.Abs(Vector3.Dot(t, axis)) > a.Extent(axis) + b.Extent(axis) + 1e-6f * axis.magnitude;
        }

        /// <summary>Half the box's length projected on the axis.</summary>
        float Extent(Vector3 axis)
        {
            return half.x * Math.Abs(Vector3.Dot(axisX, axis)) + half.y * Math.Abs(Vector3.Dot(axisY, axis)) + half.z * Math.Abs(Vector3.Dot(axisZ, axis));
        }
    }

    public static class Physics
    {
        // Unity's Ignore Raycast layer: the default raycast layers leave it out.
        const int IgnoreRaycastLayer = 2;

        /// <summary>A pair of touching colliders, the same whichever comes first.</summary>
        struct Pair : IEquatable<Pair>
        {
            internal Collider a;
            internal Collider b;

            internal Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }

        // The pairs touching after the last simulated frame, in the order they were found.
        static List<Pair> s_Touching = new List<Pair>();

        internal static void Reset()
        {
            s_Touching = new List<Pair>();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, Mathf.Infinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        }

        /// <summary>
        /// The nearest enabled collider on an active object that the ray enters within maxDistance.
        /// A collider the ray starts inside is not hit, as in Unity.
        /// </summary>
        static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.enabled || c.m_GameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                float distance;
                if (c.GetWorldShape().Raycast(origin, dir, out distance) && distance <= best && (!found || distance < best))
                {
                    found = true;
                    best = distance;
                    hitInfo = new RaycastHit(c);
                }
            }
            return found;
        }

        /// <summary>
        /// Once a frame after LateUpdate: colliders of different objects that start to touch send
        /// OnCollisionEnter to the scripts of both objects; pairs that part (or whose collider is
        /// disabled, destroyed or deactivated) send OnCollisionExit.
        /// </summary>
        internal static void Simulate()
        {
            List<Collider> colliders = new List<Collider>();
            List<WorldShape> shapes = new List<WorldShape>();
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (c.enabled)
                {
                    colliders.Add(c);
                    shapes.Add(c.GetWorldShape());
                }
            }

            List<Pair> touching = new List<Pair>();
            HashSet<Pair> touchingSet = new HashSet<Pair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].m_GameObject != colliders[j].m_GameObject && WorldShape.Overlap(shapes[i], shapes[j]))
                    {
                        Pair p = new Pair(colliders[i], colliders[j]);
                        touching.Add(p);
                        touchingSet.Add(p);
                    }
                }
            }

            HashSet<Pair> before = new HashSet<Pair>(s_Touching);
            List<Pair> exits = new List<Pair>();
            foreach (Pair p in s_Touching)
            {
                if (!touchingSet.Contains(p))
                {
                    exits.Add(p);
                }
            }
            // Each entering pair with the contact each side is told, taken before any script runs.
            List<KeyValuePair<Pair, ContactPoint[]>> enters = new List<KeyValuePair<Pair, ContactPoint[]>>();
            foreach (Pair p in touching)
            {
                if (!before.Contains(p))
                {
                    WorldShape sa = shapes[colliders.IndexOf(p.a)];
                    WorldShape sb = shapes[colliders.IndexOf(p.b)];
                    enters.Add(new KeyValuePair<Pair, ContactPoint[]>(p, new ContactPoint[] { Contact(sa, sb), Contact(sb, sa) }));
                }
            }
            s_Touching = touching;

            foreach (Pair p in exits)
            {
                Send(p.a, p.b, "OnCollisionExit", new ContactPoint[0]);
                Send(p.b, p.a, "OnCollisionExit", new ContactPoint[0]);
            }
            foreach (KeyValuePair<Pair, ContactPoint[]> e in enters)
            {
                Send(e.Key.a, e.Key.b, "OnCollisionEnter", new ContactPoint[] { e.Value[0] });
                Send(e.Key.b, e.Key.a, "OnCollisionEnter", new ContactPoint[] { e.Value[1] });
            }
        }

        /// <summary>The contact that self's object is told: the point of the other collider nearest self's centre.</summary>
        static ContactPoint Contact(WorldShape selfShape, WorldShape otherShape)
        {
            return new ContactPoint(otherShape.ClosestPoint(selfShape.center));
        }

        /// <summary>The message goes to every script of self's object while that object is still in the scene and active.</summary>
        static void Send(Collider self, Collider other, string message, ContactPoint[] contacts)
        {
            GameObject go = self.m_GameObject;
            if (go == null || !go.IsLive)
            {
                return;
            }
            Collision collision = new Collision(other, contacts);
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    Messages.Send(mb, message, collision);
                }
            }
        }
    }
}
