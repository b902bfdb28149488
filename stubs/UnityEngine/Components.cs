// Stand-in of the Unity engine (not Unity itself): the components and assets that the scripts
// use, recording what they would show or play instead of drawing it.
namespace UnityEngine
{
    /// <summary>A sphere of the given radius around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    /// <summary>Moves its object by velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Animation : Behaviour
    {
        public int played;

        public void Play() => played++;
    }

    public class AudioSource : Behaviour
    {
        public string state = "stopped";
        public List<string> oneShots = new List<string>();

        public void Play() => state = "playing";

        public void Pause() => state = "paused";

        public void PlayOneShot(AudioClip clip, float volume = 1f) => oneShots.Add(clip?.name);
    }

    public class Canvas : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>A camera looking straight down: a fixed number of world units per pixel around its x and z.</summary>
    public class Camera : Behaviour
    {
        public const float unitsPerPixel = 0.02f;
        internal Vector3? last;

        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Its movement over the last frame, per second.</summary>
        public Vector3 velocity { get; internal set; }

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * unitsPerPixel,
            transform.position.y - p.z,
            transform.position.z + (p.y - Screen.height / 2f) * unitsPerPixel);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / unitsPerPixel + Screen.width / 2f,
            (p.z - transform.position.z) / unitsPerPixel + Screen.height / 2f,
            transform.position.y - p.y);
    }
}
