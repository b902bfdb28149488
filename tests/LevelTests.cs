/*
 * Plays the shipped levels through the LevelScene and LevelSceneSolution builds with host commands
 * and checks what the scene shows. The checks cover node and line placement, which lines turn
 * black, grey or shining, and the win and loss canvases. They also cover preferences, sounds, the
 * trail of followers, the pause buttons and the help ad.
 */
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    [Fact]
    public void LevelSceneBuildsTheChosenLevelsPointsAndLines()
    {
        Run("LevelScene", [("levelNumber", 5)]);
        var level = Level(5);
        Assert.Equal("Level : 5", Text("levelt"));
        Assert.Equal(level.KnotenL.Count, Engine.Objects.Count(o => o.tag == "Knopf"));
        foreach (var k in level.KnotenL)
        {
            // Nodes must lie on the ground plane, at y 0, at the saved x and z.
            Assert.Equal((k.Xpos, 0f, k.Zpos), (O(k.Name).transform.position.x, O(k.Name).transform.position.y, O(k.Name).transform.position.z));
        }
        foreach (var l in level.LineL)
        {
            var line = O(LineName(l.From, l.To)).transform;
            Assert.Equal((level.KnotenL[l.From].Xpos + level.KnotenL[l.To].Xpos) / 2, line.position.x, 3);
            // A line's x scale is the distance between its ends: nodes at (0, 0) and (3, 4) give
            // 5.
            Assert.Equal(Math.Sqrt(Math.Pow(level.KnotenL[l.From].Xpos - level.KnotenL[l.To].Xpos, 2) + Math.Pow(level.KnotenL[l.From].Zpos - level.KnotenL[l.To].Zpos, 2)), line.localScale.x, 3);
        }
    }

    [Fact]
    public void EveryShippedLevelIsWonByTracingItsOwnLineOrder()
    {
        for (int n = 0; n < 20; n++)
        {
            var level = Level(n);
            // "wait 1" lets 50 frames pass before the first touch, and show's output is kept for
            // the hint canvas check below.
            string output = Run("LevelScene", [("levelNumber", n), ("sounds", 1)], ["wait 1", "show", .. Touches(Path(level))]);
            Assert.Equal("Great!", Text("great"));
            Assert.True(On("Win"));
            Assert.StartsWith("Your Time : ", Text("TimeT"));
            // Winning level n sets Lock(n + 1) to 1 and continue to n + 1; for example, level 7
            // gives Lock8 = 1 and continue = 8.
            Assert.Equal((1, n + 1), (Pref("Lock" + (n + 1)), Pref("continue")));
            Assert.Contains("gewonnen", O("pointer").GetComponent<AudioSource>().oneShots);
            Assert.All(level.LineL, l => Assert.Equal("black", Material(LineName(l.From, l.To))));
            foreach (var (canvas, hinted) in new[] { ("level0", 0), ("level11", 11), ("level18", 19) })
            {
                // This is the exact show line of an enabled canvas at the origin. It must appear
                // only in the level its canvas belongs to, and level18 belongs to level 19.
                Assert.Equal(n == hinted, output.Contains(canvas + " at (0.00, 0.00, 0.00) rot (0.0, 0.0, 0.0) scale (1.00, 1.00, 1.00) canvas on"));
            }
        }
    }

    [Fact]
    public void AMissingLineOrALineTracedTwiceIsRefused()
    {
        // Of these touches only 0 to 1 and 1 to 2 are taken. 1 to 3 has no line and 1 back to 0
        // repeats a traced one, so both are refused and node 3 stays white.
        Run("LevelScene", "wait 1", "touch 0", "touch 1", "touch 3", "touch 0", "touch 2");
        Assert.Equal(("black", "black"), (Material("1to0"), Material("2to1")));
        Assert.Equal(("grey", "white", "white"), (Material("2to0"), Material("3to0"), Material("3")));
        Assert.False(On("Win") || On("lost"));
    }

    [Fact]
    public void TheTrailRefusesAStepBackAndTheFollowersTrailThePath()
    {
        // On level 8 the touch 2 to 0 is refused, since 0 is still in the trail behind 2, so touch
        // 3 goes on from 2. After a second, the three followers sit on nodes 3, 2 and 1, joined by
        // two trail lines.
        Run("LevelScene", [("levelNumber", 8)], "wait 1", "touch 0", "touch 1", "touch 2", "touch 0", "touch 3", "wait 1");
        Assert.Equal("white", Material("2to0"));
        Assert.Equal("black", Material("3to2"));
        var followers = Engine.Objects.Where(o => o.name == "nachziehknopf(Clone)").Select(o => o.transform.position).ToList();
        var trail = new[] { "3", "2", "1" }.Select(p => O(p).transform.position).ToList();
        Assert.Equal(3, followers.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal((trail[i].x, trail[i].z), ((float)Math.Round(followers[i].x, 3), (float)Math.Round(followers[i].z, 3)));
        }
        var lines = Engine.Objects.Where(o => o.name == "Nachziehlinie(Clone)").ToList();
        Assert.Equal(2, lines.Count);
        // The first trail line must be as long as the distance from node 3 to node 2, to 2
        // decimals.
        Assert.Equal(Math.Sqrt(Math.Pow(trail[0].x - trail[1].x, 2) + Math.Pow(trail[0].z - trail[1].z, 2)), lines[0].transform.localScale.x, 2);
    }

    [Fact]
    public void BeingStuckWithLinesLeftIsLostAndMarksWhatWasLeft()
    {
        Run("LevelScene", [("sounds", 1)], "wait 1", "touch 1", "touch 0", "touch 2", "touch 1");
        Assert.Equal("Failed!", Text("great"));
        Assert.True(On("lost"));
        Assert.False(On("Win"));
        Assert.Equal(("lostNichtAbgefahren", "lostNichtAbgefahren", "black"), (Material("3to0"), Material("3"), Material("1")));
        Assert.Equal(0, Pref("Lock1"));
        Assert.Contains("verloren", O("pointer").GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void PauseMenuButtonsDoWhatTheirNamesSay()
    {
        Run("LevelScene", "click pausePressed");
        Assert.Equal((true, false, false), (On("pause"), On("standard"), O("pointer").GetComponent<Collider>().enabled));
        Run("LevelScene", "click pausePressed", "click settingsPressed");
        Assert.Equal((false, true), (On("pause"), On("settings")));
        Run("LevelScene", "click pausePressed", "click settingsPressed", "click settingsBackPressed");
        Assert.Equal((true, false), (On("pause"), On("settings")));
        Run("LevelScene", "click pausePressed", "click backPressed");
        Assert.Equal((false, true, true), (On("pause"), On("standard"), O("pointer").GetComponent<Collider>().enabled));
        // Retry must load LevelScene again, with a 0 printed between the two loads.
        Assert.Contains("scene LevelScene\n0\nscene LevelScene", Run("LevelScene", "click RetryPressed").Replace("\r", ""));
        // Next, pressed on level 4, must open level 5.
        Run("LevelScene", [("levelNumber", 4)], "click nextLevelPressed");
        Assert.Equal("Level : 5", Text("levelt"));
        Assert.EndsWith("scene Start\n", Run("LevelScene", "click pausePressed", "click HomePressed").Replace("\r", ""));
    }

    [Fact]
    public void HelpRunsAnAdAndOpensTheSolutionOnlyWhenTheAdServiceIsReady()
    {
        // From Start, the only scene that builds an AdManager, help prints that an ad ran and then
        // loads the solution scene. From LevelScene it loads nothing and shows AdsNotReady, which
        // key x hides again.
        Assert.EndsWith("an ad ran\nscene LevelSceneSolution\n", Run("Start", "click ContinuePressed", "click helpPressed").Replace("\r", ""));

        Assert.DoesNotContain("Solution", Run("LevelScene", "click helpPressed"));
        Assert.True(On("AdsNotReady"));
        Run("LevelScene", "click helpPressed", "key x");
        Assert.False(On("AdsNotReady"));
    }

    [Fact]
    public void SolutionSceneLeadsAlongTheLevelsOrderWithTheArrow()
    {
        var path = Path(Level(8));
        Run("LevelSceneSolution", [("levelNumber", 8)], "wait 1", "touch 1");
        // Touching 1 first leaves node 1 white while node 0 is gold.
        Assert.Equal(("gold", "white"), (Material("0"), Material("1")));

        Run("LevelSceneSolution", [("levelNumber", 8)], "wait 1", "touch 0", "touch 2");
        // Touching 0 then 2 leaves 2to0 untraced and 1to0 shining.
        Assert.Equal(("shining", "white"), (Material("1to0"), Material("2to0")));

        for (int k = 0; k < path.Count - 1; k++)
        {
            Run("LevelSceneSolution", [("levelNumber", 8)], ["wait 1", .. Touches(path.Take(k + 1))]);
            Assert.Equal("shining", Material(LineName(path[k], path[k + 1])));
            Vector3 from = O(path[k].ToString()).transform.position, to = O(path[k + 1].ToString()).transform.position;
            // The arrow's yaw in degrees is atan2(dx, dz) + 90: a step along +x gives 90 + 90 =
            // 180, and one along +z gives 0 + 90 = 90.
            Assert.Equal(Math.Atan2(to.x - from.x, to.z - from.z) * 180 / Math.PI + 90, O("arrow").transform.rotation.eulerAngles.y, 2);
        }

        string output = Run("LevelSceneSolution", [("levelNumber", 8)], ["wait 1", .. Touches(path), "wait 1"]);
        // After the full path and the extra second, the printed output must not contain
        // "exception".
        Assert.DoesNotContain("exception", output);
        Assert.Equal("Great!", Text("great"));
        Assert.Equal(("black", "black"), (Material(LineName(path[^2], path[^1])), Material(path[^1].ToString())));
        // Solving level 8 unlocks level 9.
        Assert.Equal(1, Pref("Lock9"));
    }
}
