// Stand-in for the Unity engine (not Unity itself): the frame loop, 2D physics on boxes, triggers, coroutines and Destroy.
// Frame() and Reset() are the host's calls; the scene is static, so one game runs at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float dt = 0.02f;
        public static float time;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float at)> kill = new List<(GameObject, float)>();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frames;

        public static void Reset()
        {
            objects.Clear();
            kill.Clear();
            routines.Clear();
            touching.Clear();
            frames = 0;
            time = 0;
            quit = false;
            Input.horizontal = 0;
            Input.mousePosition = new Vector3(0, 0, 0);
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
        }

        public static List<T> Live<T>() => objects.Where(o => o.live).SelectMany(o => o.comps).OfType<T>().ToList();

        // Calls the message on every live script; in a frame they have all started by then.
        public static void Send(string message)
        {
            foreach (var b in Live<MonoBehaviour>()) Call(b, message);
        }

        static void Call(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

        public static void Frame()
        {
            // Each frame advances a fixed 0.02 seconds and calls FixedUpdate exactly once before
            // Update, unlike Unity, which runs FixedUpdate zero or more times per frame depending
            // on elapsed time.
            time = ++frames * dt;
            foreach (var b in Live<MonoBehaviour>())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            Send("FixedUpdate");
            var solid = Colliders().Where(c => !c.isTrigger).ToList();
            foreach (var r in Live<Rigidbody2D>()) Move(r, solid);
            Triggers();
            Send("Update");
            foreach (var c in routines.ToList())
                if (c.at <= time + 0.001f)
                {
                    routines.Remove(c);
                    if (objects.Contains(c.owner.gameObject)) Run(c.owner, c.routine);
                }
            foreach (var k in kill.ToList())
                if (k.at <= time + 0.001f) { kill.Remove(k); Remove(k.obj); }
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.s ?? 0)));
        }

        static void Remove(GameObject g)
        {
            foreach (var t in g.transform.kids.ToList()) Remove(t.gameObject);
            g.transform.Link(null);
            objects.Remove(g);
        }

        // Copies the object with its children and components; references into the copied hierarchy point at the copies.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var g = Copy(original, map);
            g.transform.Link(parent);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
            g.active = true;
            return g;
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.CopyLocal(o.transform);
            foreach (var c in o.comps)
                if (c != o.transform) { var k = (Component)c.Clone(); g.comps.Add(k); map[c] = k; }
            foreach (var t in o.transform.kids) Copy(t.gameObject, map).transform.Link(g.transform);
            return g;
        }

        internal static List<Collider2D> Colliders(int mask = -1) =>
            Live<Collider2D>().Where(c => c.enabled && (mask >> c.gameObject.layer & 1) != 0).ToList();

        // Overlap of two boxes on x and y; both positive where they overlap.
        static (float x, float y) Overlap(Collider2D a, Collider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            // Sizes are used as given and transform scale and rotation are ignored, unlike Unity,
            // whose box colliders scale and turn with their transform.
            return ((a.size.x + b.size.x) / 2 - Math.Abs(p.x - q.x), (a.size.y + b.size.y) / 2 - Math.Abs(p.y - q.y));
        }

        // Gravity, then the move; solid colliders are pushed out of solid colliders that belong to no body.
        static void Move(Rigidbody2D r, List<Collider2D> solid)
        {
            r.velocity = r.velocity + new Vector2(0, -9.81f * r.gravityScale * dt);
            r.transform.position = (Vector2)r.transform.position + r.velocity * dt;
            // Only solid colliders without a body push back, so two bodies pass through each
            // other, unlike Unity, where dynamic bodies collide.
            foreach (var c in solid.Where(c => c.body == r))
                foreach (var s in solid.Where(s => s.body == null))
                {
                    var (x, y) = Overlap(c, s);
                    if (x <= 0 || y <= 0) continue;
                    Vector3 p = r.transform.position, a = c.transform.position, b = s.transform.position;
                    var v = r.velocity;
                    if (x < y)
                    {
                        float d = a.x < b.x ? -x : x;
                        p.x += d;
                        if (v.x * d < 0) v.x = 0;
                    }
                    else
                    {
                        float d = a.y < b.y ? -y : y;
                        p.y += d;
                        if (v.y * d < 0) v.y = 0;
                        if (d > 0) v.x = 0;
                    }
                    r.transform.position = p;
                    r.velocity = v;
                }
        }

        static void Triggers()
        {
            var cs = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    var (x, y) = Overlap(a, b);
                    if (!(a.isTrigger || b.isTrigger) || x <= 0 || y <= 0 || a.body != null && a.body == b.body) continue;
                    now.Add((a, b));
                    // Only Enter and Stay are sent; a pair that stops overlapping just drops out
                    // of the set, unlike Unity, which sends OnTriggerExit2D.
                    var message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    foreach (var s in a.gameObject.comps.OfType<MonoBehaviour>().ToList()) Call(s, message, b);
                    foreach (var s in b.gameObject.comps.OfType<MonoBehaviour>().ToList()) Call(s, message, a);
                }
            touching = now;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // Queries on boxes of active objects whose layer is in the mask, triggers included.
    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Colliders(layerMask).Where(c =>
            {
                var p = c.transform.position;
                float x = Math.Max(Math.Abs(point.x - p.x) - c.size.x / 2, 0), y = Math.Max(Math.Abs(point.y - p.y) - c.size.y / 2, 0);
                return x * x + y * y <= radius * radius;
            }).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var c in Engine.Colliders(layerMask))
            {
                // Distance is measured in multiples of direction's length, since direction is not
                // normalized, unlike Unity, which normalizes it and measures distance in world
                // units.
                float near = 0, far = distance;
                var p = c.transform.position;
                if (Slab(origin.x, direction.x, p.x, c.size.x / 2, ref near, ref far) && Slab(origin.y, direction.y, p.y, c.size.y / 2, ref near, ref far))
                {
                    hit.collider = c;
                    distance = near;
                }
            }
            return hit;
        }

        // Narrows [near, far] to where the ray is inside the box's extent on one axis.
        static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far)
        {
            if (direction == 0) return Math.Abs(origin - centre) <= half;
            float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
