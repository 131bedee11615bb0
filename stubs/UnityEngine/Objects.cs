// Stand-in for the Unity engine (not Unity itself): objects, components and the services the scripts call.
// No rendering: gizmos and sounds are written as lines on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string n;
        public virtual string name { get => n; set => n = value; }
        internal Object Clone() => (Object)MemberwiseClone();
        /// <summary>
        /// Casts to GameObject, so destroying a component throws here, unlike Unity, which removes
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.kill.Add(((GameObject)obj, Engine.time + t));
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = Engine.Copy(original, null);
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true;
        internal List<Component> comps = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeSelf => active;
        internal bool live => active && Engine.objects.Contains(this) && (transform.parent == null || transform.parent.gameObject.live);
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }
        public bool CompareTag(string t) => tag == t;
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.live);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.live).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class WaitForSeconds
    {
        internal float s;
        public WaitForSeconds(float seconds) => s = seconds;
    }

    // Local values under the parent; position = parent.position + parent.rotation * (lossy scale * localPosition).
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        float angle;
        Transform up;
        internal List<Transform> kids = new List<Transform>();

        Vector3 lossy => up == null ? localScale : Mul(up.lossy, localScale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Inverse(Vector3 a) => new Vector3(1 / a.x, 1 / a.y, 1 / a.z);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * Mul(localPosition, up.lossy);
            set => localPosition = up == null ? value : Mul(Quaternion.Euler(0, 0, -up.rotation.z) * (value - up.position), Inverse(up.lossy));
        }
        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle + (up == null ? 0 : up.rotation.z));
            set => angle = value.z - (up == null ? 0 : up.rotation.z);
        }
        public Transform parent { get => up; set => SetParent(value); }
        public void SetParent(Transform p)
        {
            var (pos, rot) = (position, rotation);
            Link(p);
            position = pos;
            rotation = rot;
        }
        internal void Link(Transform p)
        {
            up?.kids.Remove(this);
            up = p;
            p?.kids.Add(this);
        }
        internal void CopyLocal(Transform t) => (localPosition, localScale, angle) = (t.localPosition, t.localScale, t.angle);
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;
        public float gravityScale = 1;
        /// <summary>
        /// There is no mass: velocity changes as if the body's mass were 1, unlike Unity, which
        /// divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity = velocity + force * (mode == ForceMode2D.Impulse ? 1 : Engine.dt);
    }

    // A box of size, centred on its transform's position.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        internal Rigidbody2D body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault();
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which maps screen pixels through the camera's
        /// projection; here the cursor is already a world point.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound {clip.name}");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public enum KeyCode { Space }

    // The host sets the axis, the cursor and this frame's key and button downs.
    public static class Input
    {
        public static float horizontal;
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static HashSet<int> buttonsDown = new HashSet<int>();
        /// <summary>
        /// Returns the set value at once with no smoothing, unlike Unity's default Horizontal axis,
        /// which eases toward its target.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Horizontal" ? horizontal : 0;
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetMouseButtonDown(int b) => buttonsDown.Contains(b);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"{color} sphere {center} r {radius:0.##}");
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"{color} line {from} {to}");
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
