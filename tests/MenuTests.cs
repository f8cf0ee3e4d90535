using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static Menu Menu => Play.Find<Menu>();
    static Transform Cam => Camera.main.transform;

    // The arcade after its splash, with control given; the profile may hold the next hole.
    static void Enter(string profileLines = "")
    {
        string profile = Play.NewDir();
        File.WriteAllText(Path.Combine(profile, "PlayerPrefs.txt"), profileLines);
        Play.Start("EAMenu", "", profile);
        Play.Do("run 1800");
    }

    // Walks forward (into the arcade) until the camera has passed z.
    static void WalkTo(float z)
    {
        Play.Do("axis Vertical 1");
        while (Cam.position.z > z) Play.Do("run");
        Play.Do("axis Vertical 0", "run");
    }

    // Turns the view by Mouse X (3 degrees a frame) toward the point, and lets the smoothing settle.
    static void LookAt(Vector3 p)
    {
        Vector3 d = p - Cam.position;
        int turn = Mathf.RoundToInt(Mathf.DeltaAngle(Cam.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg) / 3);
        Play.Do("axis Mouse X " + System.Math.Sign(turn), "run " + System.Math.Abs(turn), "axis Mouse X 0", "run 8");
    }

    // Walks up to the machine, looks at the TV and clicks it: the camera flies into its screen.
    static string UseTV(string tv)
    {
        WalkTo(-22);
        LookAt(GameObject.Find(tv).transform.position);
        return Play.Do("press mouse0", "run 90", "show");
    }

    // Job 1: the splash images fade in and out, then the rain fades in and control is given.
    [Fact]
    public void SplashThenTheRain()
    {
        Play.Start("EAMenu");
        Assert.Contains("gui texture Splash0 alpha 0.2", Play.Do("run 180", "show"));
        Assert.Contains("gui texture Splash1", Play.Do("run 800", "show"));
        string screen = Play.Do("run 820", "show");
        Assert.DoesNotContain("Splash", screen);
        Assert.Contains("gui texture Fade0 alpha 0.9", screen);
        WalkTo(15);
    }

    // Job 1: back from a game (showSplash off) the splash is skipped, deep inside.
    [Fact]
    public void BackFromAGameTheSplashIsSkipped()
    {
        Play.Start("EAMenu");
        Play.Do("run 2");
        Menu.LoadGame();
        Play.Do("run 10", "press BtnEscape", "run 2", "click InGameMenu/MenuMain/Quit", "run 400");
        string screen = Play.Do("run 70", "show");
        Assert.Contains("scenes: EAMenu", screen);
        Assert.DoesNotContain("Splash", screen);
        Assert.Equal(-18, Cam.position.z, 1);
    }

    // Job 2: the door opens with its sound as the rain gets louder, and closes behind; the leaflet
    // blows, footsteps sound and the TV machine rises.
    [Fact]
    public void WalkIntoTheArcade()
    {
        Enter();
        WalkTo(16);
        Assert.True(GameObject.Find("Leaflet").animation.isPlaying);
        WalkTo(-2);
        AudioSource door = Menu.door.audio, rain = Menu.insideRainSound;
        Assert.Equal(1, door.plays);
        Assert.InRange(Menu.door.eulerAngles.y, 240, 359);
        Assert.Equal((360 - Menu.door.eulerAngles.y) * 0.8f / 120, rain.volume, 3);
        WalkTo(-13);
        Play.Do("run 300");
        Assert.Equal(0, Menu.door.eulerAngles.y, 1);
        Assert.Equal(2, door.plays);
        Assert.True(GameObject.Find("Player").audio.plays > 10);
        WalkTo(-21.5f);
        Assert.True(Menu.machineAnim.IsPlaying("TubeTVs01") && Menu.machineAnim["TubeTVs01"].speed == 1);
    }

    // Job 3: looking at a TV highlights it; a click flies the camera into its screen and opens its
    // panel; Back flies out.
    [Fact]
    public void UseATVAndGoBack()
    {
        Enter();
        WalkTo(-22);
        LookAt(GameObject.Find("TubeScreen04").transform.position);
        Assert.True(GameObject.Find("TubeScreen04/TubeScreenHighlight").active);
        Vector3 stand = Cam.position;
        string screen = Play.Do("press mouse0", "run 90", "show");
        Assert.Contains("label MenuUI/Panel3/SFXLabel: 0.80", screen);
        Assert.Equal(GameObject.Find("TubeScreen04/CamPos").transform.position, Cam.position);
        Play.Do("press BtnBack", "run 90");
        Assert.Equal(stand, Cam.position);
        Assert.DoesNotContain("Panel3", Play.Do("show"));
        Assert.DoesNotContain("Panel3", Play.Do("axis Mouse Y 1", "run 15", "axis Mouse Y 0", "run 8", "press mouse0", "run 90", "show"));
        // Without Steam, Back from the controls returns to the help screen.
        _Main.steamBuild = false;
        try
        {
            Enter();
            UseTV("TubeScreen05");
            Play.Do("click MenuUI/Panel4/Controls", "run 2");
            Assert.Contains("label MenuUI/Panel4/Controls", Play.Do("press BtnBack", "run 90", "show"));
        }
        finally { _Main.steamBuild = true; }
    }

    // Job 4: continue or restart the course, or choose and play a single hole.
    [Fact]
    public void CourseContinueRestartAndSingleHole()
    {
        Enter("holeNums\t3\n");
        string screen = UseTV("TubeScreen02");
        Assert.Contains("label MenuUI/Panel1/PlayContinue/Label: Continue Course", screen);
        Play.Do("click MenuUI/Panel1/RestartCourse", "run");
        Assert.Equal(1, _Main.holeNums[0]);
        Assert.Contains("label MenuUI/Panel1/PlayContinue/Label: Play Course", Play.Do("show"));
        Play.Do("click MenuUI/Panel1/SingleHole", "run", "set MenuUI/Panel8/HoleList Hole 4", "click MenuUI/Panel8/Play", "run 90");
        Assert.Equal(4, _Main.singleHoleNum);
        Assert.Equal("single", _Main.gameMode);
        Assert.Contains("label MenuUI/CourseInfo: Pinhoe Park | Hole 4", Play.Do("show"));
    }

    // Job 5: the player count and names; an empty name keeps the old one.
    [Fact]
    public void PlayersAndTheirNames()
    {
        Enter();
        UseTV("TubeScreen03");
        Play.Do("set MenuUI/Panel2/PlayerTotal 3 Players", "set MenuUI/Panel2/Name1 Bob", "run");
        Assert.Null(GameObject.Find("MenuUI/Panel2/Name3"));
        Assert.Contains("label MenuUI/PlayerTotalInfo: 3 players", Play.Do("click MenuUI/Panel2/OK", "run 90", "show"));
        Assert.Equal(new[] { "Player 1", "Bob", "Player 3" }, _Main.playerNames[..3]);
    }

    // Job 6: the options are saved and applied: volumes, quality and effects steps, look
    // sensitivity, invert Y and the tutorial.
    [Fact]
    public void OptionsAreSavedAndApplied()
    {
        Enter();
        UseTV("TubeScreen04");
        Play.Do("set MenuUI/Panel3/SFX 0.4", "set MenuUI/Panel3/Quality 0.6", "set MenuUI/Panel3/Effects 1",
            "set MenuUI/Panel3/Sensitivity 1", "click MenuUI/Panel3/InvertY", "click MenuUI/Panel3/Tutorial", "run");
        string screen = Play.Do("show");
        Assert.Contains("label MenuUI/Panel3/QualityLabel: Reasonable", screen);
        Assert.Contains("label MenuUI/Panel3/EffectsLabel: High", screen);
        Assert.Contains("Bloom SunShafts", screen);
        Assert.Equal(0.4f, GameObject.Find("Chair").audio.volume, 3);
        Assert.Equal(0.56f, GameObject.Find("SpeakerStand/Music").audio.volume, 3);
        Play.Do("click MenuUI/Panel3/Back", "run 90");
        Assert.Equal("70,40,2,100,2,0,1", PlayerPrefs.GetString("options"));
        SmoothMouseLook look = Cam.GetComponent<SmoothMouseLook>();
        Assert.Equal(3 * 1.75f, look.sensitivityX, 3);
        Assert.True(look.invertY);
    }

    // Job 9: Escape opens the quit dialog: Cancel returns, OK quits; walking back out opens it.
    [Fact]
    public void QuitDialog()
    {
        Enter();
        Assert.Contains("label MenuUI/Panel6/OK/Label: OK", Play.Do("press BtnEscape", "run", "show"));
        Play.Do("click MenuUI/Panel6/Cancel", "run");
        Assert.Null(GameObject.Find("MenuUI/Panel6"));
        WalkTo(-13);
        Play.Do("axis Vertical -1", "run 240", "axis Vertical 0");
        Assert.NotNull(GameObject.Find("MenuUI/Panel6"));
        Play.Do("click MenuUI/Panel6/OK", "run 320");
        Assert.True(Application.quitRequested);
    }

    // Job 10: the chair: the electric show, the sit, the fisheye and fade, then the hole: the
    // tutorial on a new course, with the profile saved.
    [Fact]
    public void SitInTheChair()
    {
        Vector3 camSit() => GameObject.Find("CamSitNull").transform.position;
        Enter();
        UseTV("TubeScreen01");
        Play.Do("axis Vertical 1", "run 40", "axis Vertical 0", "run 400");
        Assert.True(GameObject.Find("Chair/Electric/Spark0").active);
        Assert.Equal(camSit(), Cam.position);
        Play.Do("run 260");
        Assert.True(Cam.GetComponent<Fisheye>().strengthX > 0.3f);
        Assert.Contains("gui texture PleaseWait", Play.Do("show"));
        Assert.Contains("scenes: BaseScene, Hole0", Play.Do("run 400", "show"));
        Assert.Equal("1", PlayerPrefs.GetString("playerTotal"));
    }

    // Job 10: the hole the chair loads: the continued hole, a single hole, or hole 1 for
    // several players.
    [Theory]
    [InlineData("holeNums\t3\n", "course", 3)]
    [InlineData("", "single", 4)]
    [InlineData("playerTotal\t2\nholeNums\t5\n", "course", 1)]
    public void TheChairLoadsTheRightHole(string profile, string mode, int hole)
    {
        Enter(profile);
        _Main.gameMode = mode;
        _Main.singleHoleNum = 4;
        Menu.LoadGame();
        Assert.Contains("scenes: BaseScene, Hole" + hole, Play.Do("run 3", "show"));
    }

    // Job 20: with debug on, a number key in the menu picks the hole the chair loads.
    [Fact]
    public void DebugKeyPicksTheHole()
    {
        Environment.SetEnvironmentVariable("GOLF_DEBUG", "1");
        try { Play.Start("EAMenu"); }
        finally { Environment.SetEnvironmentVariable("GOLF_DEBUG", null); }
        Assert.Contains("gui label Course: 7", Play.Do("run 2", "press 7", "run 2", "show"));
        Menu.LoadGame();
        Assert.Contains("scenes: BaseScene, Hole7", Play.Do("run 3", "show"));
    }
}
