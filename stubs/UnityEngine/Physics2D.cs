// Engine stand-in: UnityEngine.Physics2D, LayerMask, RaycastHit2D and Collision2D; a plain 2D
// physics stepped once a frame from Engine.PhysicsStep. Dynamic bodies fall by gravity and move by velocity,
// axis by axis, and are stopped at solid colliders (velocity into the surface zeroed, or bounced by the material);
// an overlap that was already there is pushed out along the smaller axis. Then the trigger and collision
// enter/stay/exit messages go to both objects (and to each collider's rigidbody object). The queries test the
// colliders' bounding boxes. Layers: the names and the one non-colliding pair the code relies on (below).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Register, which the components call, gathers colliders, rigidbodies and area effectors into
    /// static lists and hooks Step to Engine.PhysicsStep on its first call. Each Step drops
    /// destroyed entries, wraps each live collider in a Shape with its body and a box taken at the
    /// start, applies the effector forces, then runs Move for each non-static body; in Move,
    /// Depenetrate and MoveAxis push the body clear of solids, and Hit sets its new velocity.
    /// UpdateContacts then compares this step's pairs with the map kept from the last step to
    /// choose Enter, Stay or Exit. The queries read the same collider list.
    /// </summary>
    public struct LayerMask
    {
        // Unity's built-in layers and the project's named layer "laser", 8: the solid ground's layer (BrickItem puts a
        // solid brick on "laser"; the characters jump off layers 2, 8, 10 and 12, the fan's ray stops at layer 8).
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "laser" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.Body : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>What OnCollision*2D receives: collider is the other one.</summary>
    public class Collision2D
    {
        /// <summary>
        /// Only the other collider and its rigidbody are set. Unity's Collision2D also carries
        /// contact points, relativeVelocity and otherCollider, which this stub lacks.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Gravity is a fixed constant here. Unlike Unity, there is no Physics2D.gravity to read or
        /// change.
        /// </summary>
        private const float Gravity = -9.81f;
        private const float Skin = 0.01f;
        private const float Tolerance = 0.0001f;
        private const float MaxMove = 0.25f;
        private const float BounceThreshold = 1f;

        // The layer pairs that do not collide (the project's settings are not here; this is the pair the code relies
        // on: the one-way channel moves a passing body to layer 13 and its blocker to layer 10).
        private static readonly int[,] ignoredLayers = { { 10, 13 } };

        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<AreaEffector2D> effectors = new List<AreaEffector2D>();
        private static Dictionary<(int, int), Contact> touching = new Dictionary<(int, int), Contact>();
        private static bool hooked;

        private sealed class Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Box2 box;

            // Colliders that no body moves keep, during the step, the box taken at its start.
            public Box2 Box
            {
                get { return Moves ? collider.WorldBox() : box; }
            }

            public bool Moves
            {
                get { return body != null && body.bodyType != RigidbodyType2D.Static; }
            }

            public bool Dynamic
            {
                get { return body != null && body.bodyType == RigidbodyType2D.Dynamic; }
            }
        }

        private sealed class Contact
        {
            public Shape a;
            public Shape b;
            public bool trigger;
        }

        internal static void Register(Component c)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.PhysicsStep += Step;
            }
            if (c is Collider2D collider)
            {
                colliders.Add(collider);
            }
            else if (c is Rigidbody2D body)
            {
                bodies.Add(body);
            }
            else if (c is AreaEffector2D effector)
            {
                effectors.Add(effector);
            }
        }

        private static bool LayersCollide(int a, int b)
        {
            for (int i = 0; i < ignoredLayers.GetLength(0); i++)
            {
                if ((ignoredLayers[i, 0] == a && ignoredLayers[i, 1] == b) || (ignoredLayers[i, 0] == b && ignoredLayers[i, 1] == a))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Touching(Box2 a, Box2 b)
        {
            float x = a.Overlap(b, 0), y = a.Overlap(b, 1);
            return x > -Skin && y > -Skin && (x > Skin || y > Skin);
        }

        private static bool Penetrating(Box2 a, Box2 b)
        {
            return a.Overlap(b, 0) > Tolerance && a.Overlap(b, 1) > Tolerance;
        }

        private static float Get(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        private static Vector2 With(Vector2 v, int axis, float value)
        {
            return axis == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);
        }

        // ---- the step ----

        private static void Step()
        {
            // The step advances by Time.deltaTime once a frame. Unity instead steps 2D physics in
            // the fixed update by Time.fixedDeltaTime.
            float dt = Time.deltaTime;
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            effectors.RemoveAll(e => e.destroyed);
            if (touching.Count == 0 && !bodies.Any(b => b.bodyType != RigidbodyType2D.Static && b.gameObject.activeInHierarchy))
            {
                return;
            }
            var bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (Rigidbody2D body in bodies.Where(b => b.gameObject.activeInHierarchy))
            {
                foreach (Collider2D c in body.GetComponentsInChildren<Collider2D>())
                {
                    bodyOf[c] = c.Body;
                }
            }
            List<Shape> shapes = colliders.Where(c => c.Live).Select(c => new Shape { collider = c, body = bodyOf.TryGetValue(c, out Rigidbody2D b) ? b : null, box = c.WorldBox() }).ToList();
            foreach (AreaEffector2D effector in effectors.Where(e => e.isActiveAndEnabled).ToList())
            {
                Vector2 force = effector.Force;
                foreach (Shape zone in shapes.Where(s => s.collider.gameObject == effector.gameObject && s.collider.usedByEffector))
                {
                    foreach (Rigidbody2D body in shapes.Where(s => s.Dynamic && s.body != zone.body && Touching(s.box, zone.box)).Select(s => s.body).Distinct())
                    {
                        body.AddForce(force);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies.ToList())
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy && body.bodyType != RigidbodyType2D.Static)
                {
                    Move(body, dt, shapes);
                }
            }
            UpdateContacts(shapes);
        }

        /// <summary>
        /// Move changes only the position. Bodies never rotate and no linear drag slows them. In
        /// Unity, a dynamic body turns under contacts unless its rotation is frozen, and drag damps
        /// its velocity.
        /// </summary>
        private static void Move(Rigidbody2D body, float dt, List<Shape> shapes)
        {
            Vector2 v = body.velocity;
            if (body.bodyType == RigidbodyType2D.Dynamic)
            {
                v += new Vector2(0f, Gravity * body.gravityScale * dt) + body.force * (dt / body.mass);
            }
            body.force = Vector2.zero;
            bool[] frozen = { (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0, (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0 };
            v = new Vector2(frozen[0] ? 0f : v.x, frozen[1] ? 0f : v.y);
            body.velocity = v;
            List<Shape> own = shapes.Where(s => s.body == body && !s.collider.isTrigger).ToList();
            if (body.bodyType == RigidbodyType2D.Kinematic || own.Count == 0)
            {
                body.transform.position += (Vector3)(v * dt);
                return;
            }
            Box2 reach = own.Select(s => s.collider.WorldBox()).Aggregate((x, y) => x.Add(y.min).Add(y.max)).Grow(v.magnitude * dt + Skin);
            List<Shape> solids = shapes.Where(s => s.body != body && !s.collider.isTrigger && Touching(reach, s.Box)).ToList();
            Depenetrate(body, own, solids, frozen);
            int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y)) * dt / MaxMove));
            for (int i = 0; i < steps; i++)
            {
                for (int axis = 0; axis < 2; axis++)
                {
                    if (!frozen[axis])
                    {
                        MoveAxis(body, own, solids, axis, Get(body.velocity, axis) * dt / steps);
                    }
                }
            }
        }

        /// <summary>Pushes a body out of the solids it already overlaps, along the axis of the smaller overlap.</summary>
        private static void Depenetrate(Rigidbody2D body, List<Shape> own, List<Shape> solids, bool[] frozen)
        {
            if (frozen[0] && frozen[1])
            {
                return;
            }
            foreach (Shape mine in own)
            {
                Box2 a = mine.collider.WorldBox();
                foreach (Shape other in solids)
                {
                    Box2 b = other.Box;
                    if (!Penetrating(a, b) || !LayersCollide(mine.collider.gameObject.layer, other.collider.gameObject.layer))
                    {
                        continue;
                    }
                    int axis = frozen[0] ? 1 : frozen[1] ? 0 : a.Overlap(b, 0) < a.Overlap(b, 1) ? 0 : 1;
                    float side = Get(a.center, axis) >= Get(b.center, axis) ? 1f : -1f;
                    Vector2 push = With(Vector2.zero, axis, side * a.Overlap(b, axis));
                    body.transform.position += (Vector3)push;
                    a = a.Shift(push);
                    if (Get(body.velocity, axis) * side < 0f)
                    {
                        body.velocity = With(body.velocity, axis, 0f);
                    }
                }
            }
        }

        /// <summary>Moves a body along one axis and stops it at the first solid in the way.</summary>
        private static void MoveAxis(Rigidbody2D body, List<Shape> own, List<Shape> solids, int axis, float distance)
        {
            if (distance == 0f)
            {
                return;
            }
            body.transform.position += (Vector3)With(Vector2.zero, axis, distance);
            foreach (Shape mine in own)
            {
                Box2 a = mine.collider.WorldBox();
                foreach (Shape other in solids)
                {
                    Box2 b = other.Box;
                    if (!Penetrating(a, b) || !LayersCollide(mine.collider.gameObject.layer, other.collider.gameObject.layer))
                    {
                        continue;
                    }
                    Vector2 back = With(Vector2.zero, axis, distance > 0f ? Get(b.min, axis) - Get(a.max, axis) : Get(b.max, axis) - Get(a.min, axis));
                    body.transform.position += (Vector3)back;
                    a = a.Shift(back);
                    Hit(body, mine, other, axis);
                }
            }
        }

        /// <summary>The velocity change when a moving body meets a solid: stop (or bounce) along the axis, friction across it.</summary>
        private static void Hit(Rigidbody2D body, Shape mine, Shape other, int axis)
        {
            Vector2 v = body.velocity;
            float before = Get(v, axis);
            float after;
            // Two dynamic bodies both take their shared momentum along the axis and never bounce
            // here. Unity applies the materials' bounciness between dynamic bodies too.
            if (other.Dynamic)
            {
                Rigidbody2D o = other.body;
                after = (body.mass * before + o.mass * Get(o.velocity, axis)) / (body.mass + o.mass);
                o.velocity = With(o.velocity, axis, after);
            }
            else
            {
                float surface = other.body != null ? Get(other.body.velocity, axis) : 0f;
                float bounce = Mathf.Max(mine.collider.sharedMaterial?.bounciness ?? 0f, other.collider.sharedMaterial?.bounciness ?? 0f);
                after = Mathf.Abs(before - surface) > BounceThreshold ? surface - (before - surface) * bounce : surface;
            }
            int across = 1 - axis;
            float friction = (float)Math.Sqrt((mine.collider.sharedMaterial?.friction ?? 0.4f) * (other.collider.sharedMaterial?.friction ?? 0.4f));
            float slide = Get(v, across) - (other.body != null ? Get(other.body.velocity, across) : 0f);
            float brake = Mathf.Min(Mathf.Abs(slide), friction * Mathf.Abs(before - after));
            body.velocity = With(With(v, axis, after), across, Get(v, across) - Mathf.Sign(slide) * brake);
        }

        // ---- trigger and collision messages ----

        private static void UpdateContacts(List<Shape> shapes)
        {
            var now = new Dictionary<(int, int), Contact>();
            var order = new List<KeyValuePair<(int, int), Contact>>();
            foreach (Shape s in shapes.Where(x => x.Moves))
            {
                Box2 a = s.Box;
                foreach (Shape o in shapes)
                {
                    if (o.body == s.body || !Touching(a, o.Box) || !LayersCollide(s.collider.gameObject.layer, o.collider.gameObject.layer))
                    {
                        continue;
                    }
                    int i = s.collider.GetInstanceID(), j = o.collider.GetInstanceID();
                    var key = i < j ? (i, j) : (j, i);
                    bool trigger = s.collider.isTrigger || o.collider.isTrigger;
                    if (now.ContainsKey(key) || (!trigger && !s.Dynamic && !o.Dynamic))
                    {
                        continue;
                    }
                    var contact = new Contact { a = s, b = o, trigger = trigger };
                    now[key] = contact;
                    order.Add(new KeyValuePair<(int, int), Contact>(key, contact));
                }
            }
            // A pair whose trigger state changed ends as one kind of contact and begins as the other.
            List<Contact> gone = touching.Where(p => !now.TryGetValue(p.Key, out Contact c) || c.trigger != p.Value.trigger).Select(p => p.Value).ToList();
            Dictionary<(int, int), Contact> before = touching;
            touching = now;
            foreach (var pair in order)
            {
                bool stays = before.TryGetValue(pair.Key, out Contact old) && old.trigger == pair.Value.trigger;
                Dispatch(pair.Value, stays ? "Stay" : "Enter");
            }
            foreach (Contact contact in gone)
            {
                Dispatch(contact, "Exit");
            }
        }

        private static void Dispatch(Contact c, string phase)
        {
            if (c.trigger)
            {
                Send(c.a, "OnTrigger" + phase + "2D", c.b.collider);
                Send(c.b, "OnTrigger" + phase + "2D", c.a.collider);
                return;
            }
            Send(c.a, "OnCollision" + phase + "2D", MakeCollision(c.b));
            Send(c.b, "OnCollision" + phase + "2D", MakeCollision(c.a));
        }

        private static Collision2D MakeCollision(Shape other)
        {
            return new Collision2D { collider = other.collider, rigidbody = other.body };
        }

        /// <summary>A physics message to a collider's object and, when it differs, to its rigidbody's object.</summary>
        private static void Send(Shape to, string message, object argument)
        {
            GameObject go = to.collider.gameObjectValue;
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            if (to.body != null && to.body.gameObject != go && to.body.gameObject.activeInHierarchy)
            {
                to.body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- queries (triggers included, as Unity's default) ----

        private static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            return colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            // The four corners of the turned box are gathered into one axis-aligned box. With a
            // nonzero angle, OverlapBoxAll can therefore return colliders near the corners that
            // lie outside the rotated box, which Unity's rotated test would not return.
            Quaternion turn = Quaternion.Euler(0f, 0f, angle);
            Box2 box = Box2.Empty;
            for (int i = 0; i < 4; i++)
            {
                box = box.Add(point + (Vector2)(turn * new Vector2((i & 1) == 0 ? -size.x : size.x, i < 2 ? -size.y : size.y) * 0.5f));
            }
            return Candidates(layerMask).Where(c => Touching(box, c.WorldBox())).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return CircleCastAll(point, radius, Vector2.zero, 0f, layerMask).Select(h => h.collider).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Candidates(layerMask).Where(c => c.Contains(point)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CircleCastAll(origin, 0f, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>The colliders a circle meets moving from origin along direction, nearest first; a zero direction or
        /// distance tests the circle where it stands.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            bool still = dir == Vector2.zero || distance <= 0f;
            foreach (Collider2D c in Candidates(layerMask))
            {
                Box2 box = c.WorldBox();
                if (still)
                {
                    Vector2 closest = box.Closest(origin);
                    if (Vector2.Distance(closest, origin) <= radius || box.Contains(origin))
                    {
                        Vector2 away = origin - closest;
                        hits.Add(new RaycastHit2D { collider = c, point = closest, normal = away == Vector2.zero ? Vector2.zero : away.normalized });
                    }
                    continue;
                }
                if (Entry(origin, dir, box.Grow(radius), out float t, out Vector2 normal) && t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t - normal * radius, normal = normal, distance = t });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Where a ray enters a box (0 when it starts inside), with the face's normal.</summary>
        private static bool Entry(Vector2 origin, Vector2 dir, Box2 box, out float t, out Vector2 normal)
        {
            float near = 0f, far = float.PositiveInfinity;
            normal = -dir;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = Get(origin, axis), d = Get(dir, axis), lo = Get(box.min, axis), hi = Get(box.max, axis);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    normal = With(Vector2.zero, axis, d > 0f ? -1f : 1f);
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }
    }
}
