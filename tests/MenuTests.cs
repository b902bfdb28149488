/*
 * Each test runs one scene through Run, with optional starting prefs and a script of steps, and
 * then checks the returned output text and the state left behind through Pref, On, O, Text and
 * Count. The tests cover the splash screen, the start menu and its settings, the ad button, and
 * the level overview with its camera and info box.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void SplashPlaysTheStartClipPausesTheMusicAndOpensStart()
    {
        string output = Run("MWStart", [("sounds", 1), ("music", 0)], "show", "wait 1");
        Assert.Contains("sound at (0.00, 0.00, 0.00) rot (0.0, 0.0, 0.0) scale (1.00, 1.00, 1.00) audio stopped played start", output);
        Assert.Contains("music at (0.00, 0.00, 0.00) rot (0.0, 0.0, 0.0) scale (1.00, 1.00, 1.00) audio paused", output);
        // After one second the splash has not yet left, while the run waiting 2.1 seconds reaches
        // Start, so the scene change falls between those times.
        Assert.DoesNotContain("scene Start", output);
        Assert.Contains("scene Start", Run("MWStart", "wait 2.1"));
    }

    [Fact]
    public void StartOpensTheOverviewAndContinueTheLevelToResume()
    {
        // Carriage returns are stripped so that the check still holds on either line-ending style,
        // and the scene change has to be the last output.
        Assert.EndsWith("scene SceneOverView\n", Run("Start", "click StartPressed").Replace("\r", ""));
        // A continue pref of 3 has to become levelNumber and the level label before LevelScene
        // loads.
        string output = Run("Start", [("continue", 3)], "click ContinuePressed");
        Assert.Contains("scene LevelScene", output);
        Assert.Equal(3, Pref("levelNumber"));
        Assert.Equal("Level : 3", Text("levelt"));
    }

    [Fact]
    public void SettingsSaveTheFirstStartAndToggleSoundsAndMusic()
    {
        // With no prefs given, the first settings click stores 1 for sounds, music and
        // ersterStart, and music plays.
        Run("Start", "click SettingPressed");
        Assert.True(On("SettingsCanvas"));
        Assert.False(On("StartCanvas"));
        Assert.Equal((1, 1, 1), (Pref("sounds"), Pref("music"), Pref("ersterStart")));
        Assert.Equal("playing", O("music").GetComponent<AudioSource>().state);

        // Once ersterStart is set, each toggle flips its pref from 1 to 0, shows the loudless
        // sprite and pauses the music.
        Run("Start", [("ersterStart", 1), ("sounds", 1), ("music", 1)], "click SettingPressed", "click SoundsPressed", "click MusicPressed");
        Assert.Equal((0, 0), (Pref("sounds"), Pref("music")));
        Assert.Equal("loudless", O("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("loudless", O("Music").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("paused", O("music").GetComponent<AudioSource>().state);

        // Only ersterStart is given here, so sounds is expected at 0 while the music toggle turns
        // it to 1. SthElsePressed then brings back the start canvas.
        Run("Start", [("ersterStart", 1)], "click SettingPressed", "click MusicPressed", "click SthElsePressed");
        Assert.Equal((0, 1), (Pref("sounds"), Pref("music")));
        Assert.Equal("loud", O("Music").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("playing", O("music").GetComponent<AudioSource>().state);
        Assert.False(On("SettingsCanvas"));
        Assert.True(On("StartCanvas"));
    }

    [Fact]
    public void AdManagerShowsAnAdOnceTheServiceStarted()
    {
        string output = Run("Start", "click ShowAd");
        // The reward message must directly follow the ad line.
        Assert.Contains("an ad ran\nAd Finished. Rewarding player...", output.Replace("\r", ""));
    }

    [Fact]
    public void OverviewShowsEveryLevelWithItsLinesNumbersAndLocks()
    {
        Run("SceneOverView", [("Lock1", 1)]);
        // Levels 0 to 19 must exist, each linked to the one before it by a line.
        for (int i = 0; i < 20; i++)
        {
            Assert.NotNull(O(i.ToString()));
            Assert.True(i == 0 || O(LineName(i, i - 1)));
        }
        // With Lock1 set, only levels 0 and 1 get number labels, the other 18 get locks, and Lock0
        // is written as 1.
        Assert.Equal(new[] { "0", "1" }, Engine.Objects.Where(o => o.name == "number(Clone)").Select(o => o.GetComponent<TextMesh>().text));
        Assert.Equal(18, Count("Lock(Clone)"));
        Assert.Equal(1, Pref("Lock0"));
    }

    [Fact]
    public void OverviewCameraStartsAtTheChosenLevelFollowsTheHandleAndDrags()
    {
        Run("SceneOverView", [("levelNumber", 7)]);
        Assert.Equal(O("7").transform.position.z, Camera.main.transform.position.z, 2);

        // Moving the handle by 300 puts the camera at z 15. A pointer drag of 2 gives a z velocity
        // of 5.
        Run("SceneOverView", "move handle 0 300 0");
        Assert.Equal(15f, Camera.main.transform.position.z, 2);
        Run("SceneOverView", "point 0 0", "click BeginDrag", "point 0 2", "click Drag");
        Assert.Equal(5f, Camera.main.GetComponent<Rigidbody>().velocity.z, 2);

        Assert.Contains("scene Start", Run("SceneOverView", "click HomePressed"));
    }

    [Fact]
    public void TouchingALevelOpensItsInfoBoxOrSaysItIsLocked()
    {
        // A touch made without waiting first opens nothing, while after one second the info box
        // appears.
        Run("SceneOverView", "touch 0");
        Assert.False(On("InfoBox"));

        Run("SceneOverView", "wait 1", "touch 0");
        Assert.True(On("InfoBox"));
        Assert.Equal(("Level 0", "Nodes : 4", "Lines : 4"), (Text("levelt"), Text("KnopfAmount"), Text("LineAmount")));
        Assert.NotNull(O("Play"));

        // Level 3 is still locked, so its box names level 2 and offers no Play button.
        Run("SceneOverView", "wait 1", "touch 0", "click backPressed", "touch 3");
        Assert.Equal(("This level is still locked...", "Complete level 2 to play."), (Text("KnopfAmount"), Text("LineAmount")));
        Assert.Null(O("Play"));

        Run("SceneOverView", "wait 1", "touch 0", "click backPressed");
        Assert.False(On("InfoBox"));
        Assert.True(On("Standardca"));

        Assert.Contains("scene LevelScene", Run("SceneOverView", "wait 1", "touch 0", "click PlayPressed"));
    }
}
