// Stand-in of the Unity engine (not Unity itself): objects, components and scripts, plain and
// with only the members that src/ and host/ call.
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Dead(Object o) => o is null || o.IsDead();

        internal virtual bool IsDead() => destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its components into the current scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject original works in this stub; a component gives null here and then
            // a NullReferenceException. Unity instead clones the component's whole object and
            // returns the copied component.
            var g = original as GameObject;
            var clone = new GameObject(g.name + "(Clone)") { tag = g.tag, active = g.active };
            clone.transform.position = g.transform.position;
            clone.transform.rotation = g.transform.rotation;
            clone.transform.localScale = g.transform.localScale;
            foreach (var c in g.components)
            {
                clone.Attach(c.Copy());
            }
            return clone as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null)
            {
                g.kept = true;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public Transform transform = new Transform();
        public readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.scripts.Add(m);
            }
            return c;
        }

        /// <summary>The first active object of the current scene with that name, or null.</summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        /// <summary>
        /// Tag is read-only in this stub; Unity's Component.tag can also be set.
        /// </summary>
        public string tag => gameObject.tag;

        internal override bool IsDead() => gameObject == null || gameObject.destroyed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then a step each frame while its object lives.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This stub's StartCoroutine returns nothing, unlike Unity's, which returns a
            // Coroutine.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }
}
