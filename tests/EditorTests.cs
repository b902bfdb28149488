/*
 * Drives the two level editor scenes, the overview maker and the classic controller through host
 * command lines. Each test then checks the objects left in the scene, the saved XML and the
 * preferences. Each save test deletes the file its scene writes before and after, so only what
 * this run wrote is read back.
 */
using UnityEngine;
using Xunit;
using static Play;

public class EditorTests
{
    /// <summary>Makes a level in the editor scene, drags point 3 to 4,6, saves it and reads the file back.</summary>
    static XmlLevel MakeAndSave(string scene, string file)
    {
        File.Delete(file);
        Run(scene, "touch 3", "hold w", "point 4 6", "release", "key s");
        // Probes the names "0" to "9": exactly 8 exist, matching knotenamount 8, so there is no
        // node 8 or 9.
        Assert.Equal(8, Enumerable.Range(0, 10).Count(i => O(i.ToString())));
        Assert.Equal((4f, 6f), (O("3").transform.position.x, O("3").transform.position.z));
        var saved = Read(File.ReadAllText(file));
        File.Delete(file);
        Assert.Equal(8, saved.KnotenL.Count);
        Assert.Equal((4f, 6f), (saved.KnotenL[3].Xpos, saved.KnotenL[3].Zpos));
        foreach (var l in saved.LineL)
        {
            var line = O(LineName(l.From, l.To)).transform;
            // Every line object sits midway between its two saved nodes, to 3 decimals.
            Assert.Equal((saved.KnotenL[l.From].Xpos + saved.KnotenL[l.To].Xpos) / 2, line.position.x, 3);
            Assert.Equal((saved.KnotenL[l.From].Zpos + saved.KnotenL[l.To].Zpos) / 2, line.position.z, 3);
        }
        Path(saved);
        return saved;
    }

    [Fact]
    public void LevelMakerMakesAConnectedLevelDragsAPointAndSavesIt()
    {
        var saved = MakeAndSave("LCreator", @"C:\Users\Norderen\Documents\ProjectX\Assets\Scripts\LevelData\level0.xml");
        Assert.Equal(10, saved.LineL.Count);
        // Names like "3to0" mark line objects; there must be exactly one per saved line.
        Assert.Equal(10, Engine.Objects.Count(o => System.Text.RegularExpressions.Regex.IsMatch(o.name, "^[0-9]+to[0-9]+$")));
    }

    [Fact]
    public void LevelMakerWithTrailNeverStepsBackIntoTheTrail()
    {
        var saved = MakeAndSave("LevelCreator2", @"D:\Projekte\ProjectX\ProjektX2(wegen Nachziehliste)\Assets\Scripts\Resources\level0.xml");
        Assert.Equal(1, saved.nachziehLänge);
        // The editor's static connection count must agree with the number of saved lines.
        Assert.Equal(LevelCreator2.gemachteVerbindungen, saved.LineL.Count);
        var path = Path(saved);
        // The path never goes back and forth: node i never equals node i - 2, as it would in 1, 4,
        // 1.
        for (int i = 2; i < path.Count; i++)
        {
            Assert.NotEqual(path[i - 2], path[i]);
        }
    }

    [Fact]
    public void OverviewMakerRisesTwentyNumberedNodesAndSavesThem()
    {
        string file = @"D:\Projekte\ProjectX\ProjektX2(wegen Nachziehliste)\Assets\Scripts\Resources\levelOverview.xml";
        Run("LevelOverview", "key s");
        var nodes = Engine.Objects.Where(o => o.name == "blackCircle(Clone)").Select(o => o.transform.position.z).ToList();
        Assert.Equal(20, nodes.Count);
        // Each node's z must be at least 3 above the one before.
        Assert.True(nodes.Zip(nodes.Skip(1)).All(p => p.Second >= p.First + 3));
        Assert.Equal(Enumerable.Range(1, 20).Select(i => i.ToString()), Engine.Objects.Where(o => o.name == "number(Clone)").Select(o => o.GetComponent<TextMesh>().text));
        var saved = Read(File.ReadAllText(file));
        File.Delete(file);
        Assert.Equal(nodes, saved.KnotenL.Select(k => k.Zpos));
        // The saved lines must form a chain: 0 to 1, 1 to 2, and so on up to 18 to 19.
        Assert.Equal(Enumerable.Range(1, 19), saved.LineL.Select(l => l.To));
        Assert.All(saved.LineL, l => Assert.Equal(l.To - 1, l.From));
    }

    [Fact]
    public void ClassicPlayIsWonWhenEveryLineIsTraced()
    {
        Run("Controller", Touches(Path(Level(0))));
        Assert.Equal("Great!", Text("great"));
        Assert.True(On("Win"));
        // Winning level 0 unlocks level 1 through the Lock1 preference.
        Assert.Equal(1, Pref("Lock1"));
    }

    [Fact]
    public void ClassicPlayStuckWithOneLineLeftIsLost()
    {
        // Touching 1, 0, 2 and back to 1 leaves one line untraced with no way on, which counts as
        // lost.
        Run("Controller", "touch 1", "touch 0", "touch 2", "touch 1");
        Assert.Equal("Failed!", Text("great"));
        Assert.True(On("lost"));
        Assert.Equal(0, Pref("Lock1"));
    }
}
