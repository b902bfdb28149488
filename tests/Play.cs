using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

// The engine stand-in is one static world, as the engine is.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives host/ as a player does and reads what its world shows.</summary>
static class Play
{
    /// <summary>Starts the host at the scene from a clean save with the given preferences, runs the commands and returns what it printed.</summary>
    public static string Run(string scene, (string key, int value)[] prefs, params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        var output = new StringWriter();
        Host.Run(scene, new StringReader(string.Join("\n", commands)), output);
        return output.ToString();
    }

    public static string Run(string scene, params string[] commands) => Run(scene, [], commands);

    public static GameObject O(string name) => GameObject.Find(name);

    public static bool On(string canvas) => O(canvas).GetComponent<Canvas>().enabled;

    public static string Text(string name) => O(name).GetComponent<Text>().text;

    public static string Material(string name) => O(name).GetComponent<Renderer>().material.name;

    public static int Pref(string key) => PlayerPrefs.GetInt(key);

    public static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    public static XmlLevel Read(string xml) => (XmlLevel)new XmlSerializer(typeof(XmlLevel)).Deserialize(new StringReader(xml));

    public static XmlLevel Level(int n) => Read(((TextAsset)Resources.Load("level" + n)).text);

    public static string LineName(int a, int b) => Math.Max(a, b) + "to" + Math.Min(a, b);

    /// <summary>The points of the level's line order, from point 0.</summary>
    public static List<int> Path(XmlLevel level)
    {
        var path = new List<int> { 0 };
        foreach (var l in level.LineL)
        {
            Xunit.Assert.Contains(path[^1], new[] { l.From, l.To });
            path.Add(l.From == path[^1] ? l.To : l.From);
        }
        return path;
    }

    public static string[] Touches(IEnumerable<int> points) => points.Select(p => "touch " + p).ToArray();
}
