// The scene table: each scene's objects with the fields the scripts read, as the engine's scene
// files and inspector would hold them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>The object that `touch` places on what it touches.</summary>
    static string pointer = "pointer";
    /// <summary>
    /// This cache is static and never cleared, so every scene and every Run gets the same Material
    /// instance for a given name.
    /// </summary>
    static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

    /// <summary>
    /// The material is made on the first use of a name and stored for later lookups.
    /// </summary>
    static Material M(string name) => materials.TryGetValue(name, out var m) ? m : materials[name] = new Material(name);

    /// <summary>
    /// The object joins the current scene's objects as soon as it is constructed.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Makes a fresh object with the given name, carrying one new component of type T.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => Obj(name).AddComponent<T>();

    static Canvas C(string name) => Add<Canvas>(name);

    static Text T(string name) => Add<Text>(name);

    /// <summary>Sets fields by name, as the inspector does; a field the script lacks is passed over.</summary>
    static T Inspector<T>(T script, params (string field, object value)[] fields)
    {
        foreach (var (f, v) in fields)
        {
            script.GetType().GetField(f)?.SetValue(script, v);
        }
        return script;
    }

    static GameObject MainCamera(float x, float z)
    {
        // The camera stands 10 above the point x, z.
        var g = Obj("Main Camera", x, 10, z);
        g.AddComponent<Camera>();
        return g;
    }

    /// <summary>A prefab, out of the scene, with a renderer of the given material and a body.</summary>
    static GameObject Body(string name, string material = "white")
    {
        // The object is built in the scene, then handed to Engine.Prefab, and callers keep what
        // Prefab returns.
        var g = Obj(name);
        g.AddComponent<Renderer>().material = M(material);
        g.AddComponent<Rigidbody>();
        return Engine.Prefab(g);
    }

    /// <summary>A node prefab: tagged "Knopf", with a collider, a renderer, an animation and a body.</summary>
    static GameObject Node(string name, string material = "white")
    {
        var g = Body(name, material);
        // LevelTests counts the "Knopf" tag to find the nodes of a level.
        g.tag = "Knopf";
        g.AddComponent<Collider>();
        g.AddComponent<Animation>();
        return g;
    }

    static GameObject Number()
    {
        var g = Obj("number");
        g.AddComponent<TextMesh>();
        return Engine.Prefab(g);
    }

    /// <summary>
    /// This also sets the name that touch moves, so the last Pointer built in a scene is the one
    /// touch uses. It starts parked at -100, -100, away from the level, until the first touch.
    /// </summary>
    static Collider Pointer(string name)
    {
        pointer = name;
        var c = Add<Collider>(name);
        c.radius = 0.2f;
        c.transform.position = new Vector3(-100, 0, -100);
        return c;
    }

    static AudioSource Music()
    {
        var a = Add<AudioSource>("music");
        // The music starts playing while the scene is built.
        a.Play();
        return a;
    }

    static void Register()
    {
        // Each entry is a builder that runs only when Engine.Load is given its name, so objects
        // are made fresh on every load. Registering again replaces the entries.
        Engine.Scenes["MWStart"] = () =>
        {
            MainCamera(0, 0);
            Add<MWStart>("MWStart").x = 2;
            var sound = Add<Sound>("Sound");
            sound.startClip = new AudioClip("start");
            sound.audio = Add<AudioSource>("sound");
            sound.audios = Music();
        };
        Engine.Scenes["Start"] = () =>
        {
            MainCamera(0, 0);
            Add<StartS>("StartS");
            var s = Add<Settings>("Settings");
            s.SettingsCanvas = C("SettingsCanvas");
            s.StartCanvas = C("StartCanvas");
            s.col = Pointer("pointer");
            s.Music = Add<Image>("Music");
            s.Sound = Add<Image>("Sound");
            s.loud = new Sprite("loud");
            s.loudless = new Sprite("loudless");
            s.audio = Music();
            // Only this scene builds an AdManager. LevelTests expects help to run an ad when
            // reached from here, and not from LevelScene.
            Add<AdManager>("AdManager");
        };
        Engine.Scenes["SceneOverView"] = () =>
        {
            var reader = Add<OvervieReader>("OvervieReader");
            reader.blackCircle = Node("blackCircle", "black");
            reader.whiteCircle = Engine.Prefab(Obj("whiteCircle"));
            reader.number = Number();
            reader.Line = Body("Line", "black");
            reader.Lock = Engine.Prefab(Obj("Lock"));
            var cam = MainCamera(0, 0);
            // The camera gets a body and a MoveCamera, and the handle's ScrollHandle is given that
            // MoveCamera so its Start can read the camera position and maxHöhe.
            cam.AddComponent<Rigidbody>();
            var move = cam.AddComponent<MoveCamera>();
            move.width = 10;
            move.factor = 0.05f;
            move.maxHöhe = 180;
            move.handle = Obj("handle");
            move.handle.AddComponent<ScrollHandle>().cam = move;
            // In this scene the pointer is named "cursor", so touch moves this object, and
            // LoadLevel gets the same collider.
            var cursor = Pointer("cursor");
            var load = cursor.gameObject.AddComponent<LoadLevel>();
            load.colider = cursor;
            load.Standardca = C("Standardca");
            load.InfoBox = C("InfoBox");
            load.settings = C("settings");
            load.levelt = T("levelt");
            load.KnopfAmount = T("KnopfAmount");
            load.LineAmount = T("LineAmount");
            load.PlayG = Obj("Play");
            load.waitingTime = 0.5f;
        };
        // The three play scenes share one builder. The foreach variable is fresh in each pass, so
        // each lambda keeps its own scene name.
        foreach (var controller in new[] { "LevelScene", "LevelSceneSolution", "Controller" })
        {
            Engine.Scenes[controller] = () => Level(controller);
        }
        // These field values serve both editor scenes, typed to match the fields: floats with f,
        // ints plain. EditorTests expects 8 nodes and 10 lines from them.
        var editor = new (string, object)[] { ("width", 10f), ("height", 10f), ("knotenamount", 8), ("lineAmount", 10), ("zusatz", 2),
            ("maxVerbindungsA", 4), ("knotenMinimumDistance", 1.5f), ("linemaximumDistance", 10f) };
        Engine.Scenes["LCreator"] = () =>
        {
            MainCamera(5, 5);
            var creator = Inspector(Add<LCreator>("LCreator"), editor);
            creator.node = Node("node");
            creator.LineGG = Body("line");
            Pointer("pointer").gameObject.AddComponent<MovePoints>();
        };
        Engine.Scenes["LevelCreator2"] = () =>
        {
            MainCamera(5, 5);
            var move = Pointer("pointer").gameObject.AddComponent<MovePoints2>();
            move.KnotenAmount = 8;
            move.LinesAmount = 10;
            move.nachziehLänge = 1;
            var creator = Inspector(Add<LevelCreator2>("LevelCreator2"), editor);
            creator.node = Node("node");
            creator.LineGG = Body("line");
        };
        Engine.Scenes["LevelOverview"] = () =>
        {
            MainCamera(5, 5);
            var overview = Add<LevelOverview>("LevelOverview");
            overview.number = Number();
            overview.blackCircle = Node("blackCircle", "black");
            overview.whiteCircle = Engine.Prefab(Obj("whiteCircle"));
            overview.Line = Body("Line", "black");
            // EditorTests expects 20 numbered nodes, each at least 3 above the one before in z.
            overview.levelAmount = 20;
            overview.width = 10;
            overview.minHeight = 3;
            overview.maxhHeight = 5;
            overview.xmindestAbstand = 2;
        };
    }

    /// <summary>
    /// Builds any play scene, putting the controller chosen by scene name on the pointer object.
    /// "Controller" gives Controller, "LevelSceneSolution" gives ControllerSolution, and anything
    /// else, such as LevelScene, gives Controller2.
    /// </summary>
    static void Level(string scene)
    {
        MainCamera(5, 5);
        var read = Add<ReadLevel>("ReadLevel");
        read.KnotenG = Node("Knoten");
        read.LineG = Body("Line");
        read.levelt = T("levelt");
        var col = Pointer("pointer");
        // The pointer carries a body and an audio source; LevelTests reads the win and loss clips
        // from this source's one-shot list.
        col.gameObject.AddComponent<Rigidbody>();
        col.gameObject.AddComponent<AudioSource>();
        var knopf = Obj("nachziehknopf");
        knopf.AddComponent<Rigidbody>();
        // The follower template's collider starts disabled.
        knopf.AddComponent<Collider>().enabled = false;
        knopf.AddComponent<Renderer>().material = M("blue");
        var winanim = Obj("winanim");
        winanim.AddComponent<Animation>();
        // The same canvas instances go to both the controller and Pause, so a canvas one of them
        // switches is the one the other sees.
        Canvas pause = C("pause"), settings = C("settings"), standard = C("standard"), win = C("Win"), lost = C("lost");
        MonoBehaviour c = scene == "Controller" ? col.gameObject.AddComponent<Controller>()
            : scene == "LevelSceneSolution" ? col.gameObject.AddComponent<ControllerSolution>() : col.gameObject.AddComponent<Controller2>();
        // One field list serves all three controllers, since a name the chosen script lacks is
        // skipped.
        Inspector(c, ("pause", pause), ("settings", settings), ("standard", standard), ("Win", win), ("lost", lost),
            ("black", M("black")), ("blue", M("blue")), ("grey", M("grey")), ("white", M("white")), ("lostNichtAbgefahren", M("lostNichtAbgefahren")),
            ("shining", M("shining")), ("gold", M("gold")), ("winanim", winanim), ("nachziehknopf", knopf), ("Nachziehlinie", Body("Nachziehlinie", "blue")),
            ("great", T("great")), ("TimeT", T("TimeT")), ("Geschwindigkeit", 10f), ("waitingTime", 0.5f), ("Knotenamount", 12),
            ("gewonnen", new AudioClip("gewonnen")), ("verloren", new AudioClip("verloren")));
        // Hint canvases are set only for Controller2. LevelTests expects level0 on for level 0,
        // level11 for level 11, and level18 for level 19.
        if (c is Controller2)
        {
            Inspector(c, ("level0", C("level0")), ("level11", C("level11")), ("level18", C("level18")), ("nachziehlängeT", T("nachziehlängeT")));
        }
        if (c is ControllerSolution)
        {
            Inspector(c, ("arrow", Obj("arrow")));
        }
        // Pause also gets the pointer's collider, which LevelTests expects off while paused and on
        // again after back.
        var p = Add<Pause>("Pause");
        p.pause = pause;
        p.settings = settings;
        p.standard = standard;
        p.Win = win;
        p.lost = lost;
        p.AdsNotReady = C("AdsNotReady");
        p.col = col;
    }
}

/// <summary>The engine's scroll bar: at the start it puts its handle where the camera stands.</summary>
public class ScrollHandle : MonoBehaviour
{
    /// <summary>
    /// This must be set before Start runs; Scenes.cs assigns it right after adding the component.
    /// </summary>
    public MoveCamera cam;

    /// <summary>
    /// The handle's height is (z + 75) * 600 / maxHöhe. With the camera at z 0 and maxHöhe 180,
    /// that is 75 * 600 / 180 = 250. It is set only here and does not follow the camera afterwards.
    /// </summary>
    void Start() => transform.position = new Vector3(0, (cam.transform.position.z + 75) * Screen.height / cam.maxHöhe, 0);
}
