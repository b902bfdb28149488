// The example that does the engine's part: builds the scenes (Scenes.cs), runs the frames, takes
// one command a line and prints what the screen shows.
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// Command numbers are parsed with this culture, so "0.5" means one half whatever the machine's
    /// regional settings.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// With no argument the run starts in the MWStart scene and reads commands from the console
    /// until input ends.
    /// </summary>
    public static void Main(string[] args) => Run(args.Length > 0 ? args[0] : "MWStart", Console.In, Console.Out);

    /// <summary>Builds the scene, then carries out each command of the input until it ends.</summary>
    public static void Run(string scene, TextReader input, TextWriter output)
    {
        // The engine is reset before the output and the scene table are set. Register must fill
        // Engine.Scenes before Load looks the scene up by name.
        Engine.Reset();
        Engine.Out = output;
        Register();
        Engine.Load(scene);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Anything after '#' is dropped, and runs of spaces split to nothing. So "touch  3 #
            // go" gives ["touch", "3"], and a blank or comment-only line gives no words and is
            // skipped.
            string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length > 0)
                {
                    Command(w);
                }
            }
            catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException)
            {
                Engine.Out.WriteLine("cannot do: " + line);
            }
        }
    }

    static float F(string s) => float.Parse(s, Inv);

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    static void MouseAt(Vector3 world)
    {
        Input.mouseHeld = true;
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds become frames at the fixed step of 0.02, so "wait 1" runs 50 frames.
                // "wait 0.01" gives Math.Round(0.5), which rounds to even, so it runs 0 frames.
                Frames((int)Math.Round(F(w[1]) / Time.deltaTime));
                break;
            case "touch":
                // The object is looked up by exact name; an unknown name prints a message and runs
                // no frame.
                var target = GameObject.Find(w[1]);
                if (target == null)
                {
                    Engine.Out.WriteLine("no object " + w[1]);
                    return;
                }
                // The mouse is pressed over the target and the scene's pointer object is moved
                // onto it, so scripts see both the held mouse and the overlap. The mouse stays
                // held after the three frames until release or click.
                MouseAt(target.transform.position);
                // If the scene has no object by the pointer name, Find gives null here after the
                // mouse was already set held, and the command ends as "cannot do".
                GameObject.Find(pointer).transform.position = target.transform.position;
                Frames(3);
                break;
            case "point":
                // The mouse goes to a ground point at x, z with y 0; the pointer object is not
                // moved.
                MouseAt(new Vector3(F(w[1]), 0, F(w[2])));
                Frames(1);
                break;
            case "release":
                // Every held key is cleared too, so keys added by hold end here.
                Input.mouseHeld = false;
                Input.held.Clear();
                Frames(1);
                break;
            case "key":
                // The key is held and pressed for exactly one frame. Removing it afterwards also
                // drops the key if an earlier hold had added it.
                Input.held.Add(w[1]);
                Input.down.Add(w[1]);
                Frames(1);
                Input.held.Remove(w[1]);
                Input.down.Remove(w[1]);
                break;
            case "hold":
                // No frame runs; the key counts as held in every later frame until release.
                Input.held.Add(w[1]);
                break;
            case "click":
                // The mouse is let go before the button's method runs.
                Input.mouseHeld = false;
                Click(w[1]);
                Frames(1);
                break;
            case "move":
                GameObject.Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                Frames(1);
                break;
            case "scene":
                // The scene loads without running a frame.
                Engine.Load(w[1]);
                break;
            case "show":
                Show();
                break;
            default:
                Engine.Out.WriteLine("unknown command " + w[0]);
                break;
        }
    }

    /// <summary>A button, pressed and let go: calls the public method on the first active script that has it, with its parameters' defaults.</summary>
    static void Click(string method)
    {
        // Objects are searched in Engine.Objects order and their components in the order added;
        // disabled scripts are passed over.
        foreach (var s in Engine.Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled))
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m != null)
            {
                // Each argument is the parameter's default value; a parameter without one gets
                // DBNull.Value.
                Engine.Call(s, method, m.GetParameters().Select(p => p.DefaultValue).ToArray());
                return;
            }
        }
        Engine.Out.WriteLine("no button " + method);
    }

    /// <summary>One line per active object, then the saved preferences.</summary>
    static void Show()
    {
        foreach (var o in Engine.Objects)
        {
            var r = o.transform.rotation.eulerAngles;
            // Example line: "Main Camera at (0.00, 10.00, 0.00) rot (0.0, 0.0, 0.0) scale (1.00,
            // 1.00, 1.00)". LevelTests matches such text exactly.
            string s = o.name + " at " + o.transform.position + string.Format(Inv, " rot ({0:0.0}, {1:0.0}, {2:0.0})", r.x, r.y, r.z) + " scale " + o.transform.localScale;
            foreach (var c in o.components)
            {
                // Each listed component type appends its own part and other types append nothing;
                // a UI Text whose red channel is above zero is marked " red".
                s += c switch
                {
                    Renderer x => " material " + x.material?.name,
                    TextMesh x => " text \"" + x.text + "\"",
                    UnityEngine.UI.Text x => " text \"" + x.text + "\"" + (x.color.r > 0 ? " red" : ""),
                    UnityEngine.UI.Image x => " sprite " + x.sprite?.name,
                    Canvas x => " canvas " + (x.enabled ? "on" : "off"),
                    AudioSource x => " audio " + x.state + (x.oneShots.Count > 0 ? " played " + string.Join(",", x.oneShots) : ""),
                    Animation x => x.played > 0 ? " animation played " + x.played : "",
                    _ => "",
                };
            }
            Engine.Out.WriteLine(s);
        }
        // Keys come out in ordinal order because the preferences are kept in a sorted dictionary.
        Engine.Out.WriteLine("prefs " + string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
    }
}
