// Stand-in of the Unity engine (not Unity itself): the one static world, its frame loop and scene
// switching. host/ registers the scenes it can build and drives the frames.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string pendingScene;

        public static TextWriter Out = Console.Out;

        /// <summary>The scenes that host/ can build, by name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.active && !o.destroyed);

        /// <summary>Takes an object that host/ made out of the scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            return g;
        }

        /// <summary>Empties the world: no objects, no input, the ad service not started.</summary>
        public static void Reset()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            touching.Clear();
            pendingScene = null;
            Input.mouseHeld = false;
            Input.mousePosition = new Vector3();
            Input.held.Clear();
            Input.down.Clear();
            Advertisements.Advertisement.ready = false;
        }

        /// <summary>Removes the scene's objects but those kept on load, builds the named scene and starts its scripts.</summary>
        public static void Load(string name)
        {
            if (!Scenes.TryGetValue(name, out var build))
            {
                Out.WriteLine("no such scene " + name);
                return;
            }
            foreach (var o in objects.Where(o => !o.kept))
            {
                o.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(s => s.gameObject.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            touching.RemoveWhere(p => p.Item1.gameObject.destroyed || p.Item2.gameObject.destroyed);
            Out.WriteLine("scene " + name);
            build();
            StartNew();
        }

        static bool Live(MonoBehaviour s) => !s.gameObject.destroyed && s.gameObject.active && s.enabled;

        /// <summary>Awake, then Start, for each script that has not had them, in the order they were made.</summary>
        static void StartNew()
        {
            var fresh = scripts.Where(s => !s.started && Live(s)).ToList();
            foreach (var s in fresh)
            {
                s.started = true;
                Call(s, "Awake");
            }
            foreach (var s in fresh)
            {
                Call(s, "Start");
            }
        }

        /// <summary>Calls a script's method by name if it has one; an exception is printed as one line.</summary>
        public static void Call(MonoBehaviour s, string method, params object[] args)
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(s, args);
            }
            catch (TargetInvocationException e)
            {
                Out.WriteLine("exception in " + s.GetType().Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        public static void Frame()
        {
            StartNew();
            foreach (var s in scripts.ToList().Where(s => s.started && Live(s)))
            {
                Call(s, "Update");
            }
            foreach (var b in Objects.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                var p = b.transform.position;
                b.transform.position = new Vector3(p.x + b.velocity.x * Time.deltaTime, p.y + b.velocity.y * Time.deltaTime, p.z + b.velocity.z * Time.deltaTime);
            }
            Triggers();
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.gameObject.destroyed || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            foreach (var cam in objects.SelectMany(o => o.components.OfType<Camera>()))
            {
                var p = cam.transform.position;
                var l = cam.last ?? p;
                cam.velocity = new Vector3((p.x - l.x) / Time.deltaTime, (p.y - l.y) / Time.deltaTime, (p.z - l.z) / Time.deltaTime);
                cam.last = p;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        /// <summary>Sends OnTriggerEnter to the scripts of both objects when two enabled colliders begin to overlap.</summary>
        static void Triggers()
        {
            var cols = Objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Vector3 a = cols[i].transform.position, b = cols[j].transform.position;
                    float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
                    if (cols[i].gameObject != cols[j].gameObject && Math.Sqrt(dx * dx + dy * dy + dz * dz) < cols[i].radius + cols[j].radius)
                    {
                        now.Add((cols[i], cols[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Send(a, b);
                Send(b, a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider to, Collider other)
        {
            foreach (var s in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!to.gameObject.destroyed)
                {
                    Call(s, "OnTriggerEnter", other);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is switched at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
