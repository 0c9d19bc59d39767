// Stand-in for Unity's physics: 2D contacts between boxes, rigidbodies moved by velocity and force, circle
// overlaps and rays; 3D rays against spheres; layers and sorting layers. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { mask = value };
        }

        public static int NameToLayer(string layerName)
        {
            return Engine.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    m |= 1 << layer;
            }
            return m;
        }
    }

    public static class SortingLayer
    {
        public static int NameToID(string name)
        {
            return Math.Max(0, Engine.SortingLayers.IndexOf(name));
        }
    }

    /// <summary>
    /// A body of mass 1 with a linear drag.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        Vector2 force;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        internal void Integrate(float dt)
        {
            velocity += force * dt;
            force = Vector2.zero;
            velocity *= 1f / (1f + dt * drag);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal abstract void WorldBox(out Vector2 min, out Vector2 max);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            // The box ignores rotation and stays axis-aligned, while Unity's BoxCollider2D turns
            // with its transform.
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
            min = center - half;
            max = center + half;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void ResetState()
        {
            touching.Clear();
        }

        static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled)
                        list.Add(c);
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Rigidbody2D rb in go.GetComponents<Rigidbody2D>())
                    rb.Integrate(dt);
            }

            List<Collider2D> all = Colliders(~0);
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider2D, Collider2D, bool)> events = new List<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb)
                        continue;
                    a.WorldBox(out Vector2 minA, out Vector2 maxA);
                    b.WorldBox(out Vector2 minB, out Vector2 maxB);
                    if (minA.x >= maxB.x || minB.x >= maxA.x || minA.y >= maxB.y || minB.y >= maxA.y)
                        continue;
                    var key = (Math.Min(a.instanceId, b.instanceId), Math.Max(a.instanceId, b.instanceId));
                    now.Add(key);
                    bool began = !touching.Contains(key);
                    // Trigger pairs get only an enter message, and no pair ever gets an exit
                    // message; Unity also sends OnTriggerStay2D each step and OnCollisionExit2D or
                    // OnTriggerExit2D when contact ends.
                    if (began || !(a.isTrigger || b.isTrigger))
                        events.Add((a, b, began));
                }
            }
            touching.Clear();
            touching.UnionWith(now);

            foreach ((Collider2D a, Collider2D b, bool began) in events)
            {
                // A contact whose collider an earlier callback of this step turned off is not sent.
                if (!Touchable(a) || !Touchable(b))
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Deliver(a, "OnTriggerEnter2D", b);
                    Deliver(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    string message = began ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Deliver(a, message, Contact(a, b));
                    Deliver(b, message, Contact(b, a));
                }
            }
        }

        static Collision2D Contact(Collider2D self, Collider2D other)
        {
            self.WorldBox(out Vector2 minA, out Vector2 maxA);
            other.WorldBox(out Vector2 minB, out Vector2 maxB);
            // This gives one contact point, the centre of the overlap box, where Unity places
            // contact points on the colliders' surfaces.
            Vector2 point = new Vector2(Mathf.Max(minA.x, minB.x) + Mathf.Min(maxA.x, maxB.x), Mathf.Max(minA.y, minB.y) + Mathf.Min(maxA.y, maxB.y)) / 2;
            return new Collision2D
            {
                collider = other,
                contacts = new[] { new ContactPoint2D { point = point } }
            };
        }

        static bool Touchable(Collider2D c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Deliver(Collider2D self, string message, object arg)
        {
            if (!Touchable(self))
                return;
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject)
                Engine.SendToObject(body.gameObject, message, arg);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~0)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.WorldBox(out Vector2 min, out Vector2 max);
                Vector2 closest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                if (Vector2.Distance(closest, point) <= radius)
                    hits.Add(c);
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Every box the ray meets within distance, nearest first; a ray that starts inside a box meets
        /// it at distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~0)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.WorldBox(out Vector2 min, out Vector2 max);
                float enter = 0, exit = distance;
                if (Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit))
                    hits.Add(new RaycastHit2D { collider = c, distance = enter });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Mathf.Abs(dir) < 1e-8f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Collider : Component
    {
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform
        {
            // This always gives the collider's transform, where Unity gives the hit rigidbody's
            // transform when one is attached.
            get { return collider ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Every sphere the ray enters within maxDistance, on the layers of the mask.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (SphereCollider s in go.GetComponents<SphereCollider>())
                {
                    Vector3 scale = s.transform.lossyScale;
                    float radius = s.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                    Vector3 toCenter = s.transform.position - ray.origin;
                    float along = Vector3.Dot(toCenter, ray.direction);
                    float miss = toCenter.sqrMagnitude - along * along;
                    if (miss > radius * radius)
                        continue;
                    float d = along - Mathf.Sqrt(radius * radius - miss);
                    // A ray that starts inside the sphere hits it here at distance 0, while
                    // Unity's 3D raycasts do not report a collider that contains the ray's origin.
                    if (d < 0)
                        d = 0;
                    if (d <= maxDistance && along + radius >= 0)
                        hits.Add(new RaycastHit { collider = s, distance = d });
                }
            }
            return hits.ToArray();
        }
    }
}
