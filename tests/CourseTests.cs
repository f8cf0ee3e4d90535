using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CourseTests : HoleTest
{
    static Transform Cam => Camera.main.transform;

    // Runs frame by frame until the condition holds (at most max frames).
    static void RunUntil(Func<bool> done, int max = 600)
    {
        for (int i = 0; i < max && !done(); i++) Play.Do("run");
    }

    static float Speed => Game.ball.velocity.magnitude;

    // Job 21: the fan blows the ball across; the force field speeds it on; the force killer cuts
    // its speed once; the spinner turns it aside.
    [Fact]
    public void FanFieldKillerAndSpinnerPushOrStopTheBall()
    {
        Tee("Hole2");
        Shoot(25);
        Play.Do("run 60");
        Assert.True(Ball.x > 0.1f);

        Tee("Hole2");
        Shoot(30, new Vector3(-0.5f, 0, 6));
        RunUntil(() => Ball.z > 4.2f);
        float before = Speed;
        RunUntil(() => Ball.z > 4.3f, 10);
        Assert.InRange(Speed / before, 0.2f, 0.4f);

        Tee("Hole3");
        Shoot(15);
        RunUntil(() => Ball.z > 1.1f);
        before = Speed;
        Play.Do("run 20");
        Assert.True(Speed > before + 0.3f);
        RunUntil(() => Game.GetGameState() != 3, 900);
        Assert.NotEqual(0, Ball.x, 1);
    }

    // Job 22: a turntable carries the resting ball round; the carpet flips; the log moves.
    [Fact]
    public void PlatformsCarryTheBallAndTheCarpetFlips()
    {
        Tee("Hole4");
        Shoot(20);
        RunUntil(() => Game.GetGameState() == 1);
        Vector3 rest = Ball, centre = new Vector3(0, Ball.y, 3);
        Play.Do("run 60");
        Assert.True((Ball - rest).magnitude > 0.2f);
        Assert.Equal((rest - centre).magnitude, (Ball - centre).magnitude, 1);

        Tee("Hole5");
        Transform carpet = GameObject.Find("Carpet").transform, log = GameObject.Find("Log").transform;
        float angle = carpet.eulerAngles.y, x = log.position.x;
        Play.Do("run 120");
        Assert.Equal((angle + 90) % 360, carpet.eulerAngles.y, 1);
        Assert.NotEqual(x, log.position.x, 1);
    }

    // Job 23: the free-stroke hole gives a stroke back, then blocks once its limit is passed;
    // the pipe plays its sound.
    [Fact]
    public void FreeStrokeHoleAndPipe()
    {
        Tee("Hole6");
        Shoot(25);
        RunUntil(() => Game.GetGameState() == 1);
        Assert.Contains("label HUD/GaugePanel/Shot: 1", Play.Do("show"));
        Transform blocker = GameObject.Find("Blocker").transform;
        Assert.Equal(5000, blocker.position.y);
        Shoot(10);
        RunUntil(() => Game.GetGameState() == 1);
        Assert.Equal(0.15f, blocker.position.y, 3);
        Assert.Equal(1, Play.Find<BallControl>().pipeSFX.plays);
    }

    // Job 24: the mid-shot freeze offers the rewind; the tutorial then tours the hole; the camera
    // freeze holds its view while the ball crosses.
    [Fact]
    public void TutorialMidShotAndCameraFreezes()
    {
        Tee("Hole0");
        Shoot(35);
        RunUntil(() => Game.GetGameState() == 13);
        Assert.Contains("Press Z key or X button to rewind", Play.Do("show"));
        Play.Do("press BtnRewind");
        RunUntil(() => Game.GetGameState() == 7 && Cam.position == GameObject.Find("TourCam0").transform.position);
        Assert.Contains("Press SPACE or A key to continue", Play.Do("show"));
        Play.Do("press BtnMain", "run 2");
        Assert.Equal(GameObject.Find("TourCam1").transform.position, Cam.position);
        Play.Do("press BtnMain", "run 2");
        Assert.Equal(1, Game.GetGameState());

        Tee("Hole7");
        Shoot(30);
        Vector3 hold = GameObject.Find("FreezeCam").transform.position;
        RunUntil(() => Cam.position == hold);
        Assert.InRange(Ball.z, 2, 4);
        RunUntil(() => Cam.position != hold);
        Assert.True(Ball.z > 3.9f);
    }

    // Job 25: the speaker plays the music at the music volume; a sound square mutes its sounds
    // until the camera comes in; the listener follows the camera.
    [Fact]
    public void SpeakersSoundSquaresAndListener()
    {
        Tee("Hole8");
        AudioSource speaker = GameObject.Find("AudioSource").audio, birds = GameObject.Find("Birds").audio;
        Assert.True(speaker.isPlaying);
        Assert.Equal("Music" + _Main.musicTrack, speaker.clip.name);
        Assert.True(birds.isPlaying);
        Assert.Equal(0.8f * 0.7f, speaker.volume, 3);
        Play.Do("press BtnEscape", "run 2", "click InGameMenu/MenuMain/Options", "run 10", "set InGameMenu/MenuOptions/Music 0.2", "set InGameMenu/MenuOptions/SFX 0.4", "click InGameMenu/MenuOptions/Back", "click InGameMenu/MenuMain/Continue", "run");
        Assert.Equal(0.8f * 0.2f, speaker.volume, 3);
        Assert.Equal(0.01f, birds.maxDistance);
        Play.Do("press BtnFly", "run 2", "axis Vertical 1", "run 60", "axis Vertical 0", "run");
        Assert.Equal(500, birds.maxDistance);
        Assert.Equal(Cam.position, GameObject.Find("Listener").transform.position);
    }

    // Job 26: the lamp pulses, the pond ripples and the duck drifts about its place.
    [Fact]
    public void LightPondAndDuckMove()
    {
        Tee("Hole8");
        Light lamp = GameObject.Find("Lamp").light;
        float a = lamp.intensity;
        Play.Do("run 30");
        Assert.NotEqual(a, lamp.intensity, 2);
        Assert.InRange(lamp.intensity, 0, 1);

        Tee("Hole9");
        Mesh pond = GameObject.Find("Pond").GetComponent<MeshFilter>().mesh;
        Transform duck = GameObject.Find("Duck").transform;
        float y = pond.vertices[0].y;
        Vector3 d = duck.position;
        Play.Do("run 120");
        Assert.NotEqual(y, pond.vertices[0].y, 3);
        Assert.NotEqual(d, duck.position);
        Assert.InRange(duck.position.x, 1.75f, 2.75f);
    }

    // The force a body has been given for its next physics step (kept inside the stand-in).
    static readonly FieldInfo force = typeof(Rigidbody).GetField("force", BindingFlags.Instance | BindingFlags.NonPublic);

    // The fan pushes only below its pivot's 3.75 mark, fading linearly over its range.
    [Fact]
    public void FanFallsOffWithDepth()
    {
        Tee("Hole2");
        Fan fan = Play.Find<Fan>();
        fan.fallOff = 0.2f;
        fan.Awake();
        Rigidbody b = Game.ball;
        float At(float x)
        {
            b.transform.position = new Vector3(x, 0.3f, 3);
            force.SetValue(b, Vector3.zero);
            fan.FixedUpdate();
            return ((Vector3)force.GetValue(b)).x;
        }
        Assert.Equal(0, At(-1.5f));
        Assert.Equal(0.5f * 13.75f / 15, At(0), 3);
        Assert.Equal(0.5f * 8.75f / 15, At(5), 3);
        Assert.Equal(0, At(15));
    }

    // The killer cuts the speed once a pass, and re-arms only when the ball is nearly still.
    [Fact]
    public void ForceKillerRearmsBelowATenth()
    {
        Tee("Hole2");
        ForceKiller killer = Play.Find<ForceKiller>();
        Rigidbody b = Game.ball;
        b.transform.position = new Vector3(0, 0.3f, 4.5f);
        b.velocity = new Vector3(0, 0, 2);
        killer.FixedUpdate();
        killer.FixedUpdate();
        Assert.Equal(0.6f, b.velocity.z, 3);
        b.velocity = new Vector3(0, 0, 0.05f);
        killer.FixedUpdate();
        b.velocity = new Vector3(0, 0, 2);
        killer.FixedUpdate();
        Assert.Equal(0.6f, b.velocity.z, 3);
    }

    // The number shows the strokes left (index 9 past the limit); the blocker rises past the limit
    // and falls again for a lower count, as in a replay.
    [Fact]
    public void FreeStrokeNumberAndBlocker()
    {
        Tee("Hole6");
        FSHole fs = Play.Find<FSHole>();
        Renderer number = GameObject.Find("Number").renderer;
        Transform blocker = GameObject.Find("Blocker").transform;
        fs.Block(0, true);
        Assert.Equal("Number1", number.material.mainTexture.name);
        fs.Block(2, true);
        Assert.Equal("Number9", number.material.mainTexture.name);
        Assert.Equal(0.15f, blocker.position.y, 3);
        fs.Block(1, true);
        Assert.Equal("Number0", number.material.mainTexture.name);
        Assert.Equal(5000, blocker.position.y);
    }

    // The green box reports the ball on the green only when it last was in its forward half.
    [Fact]
    public void GreenBoxSide()
    {
        Tee();
        GreenAccess green = Play.Find<GreenAccess>();
        var onGreen = (UnityScript.Lang.Array)typeof(GameControl).GetField("onGreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
        bool Pass(float inside, float outside)
        {
            Game.ball.transform.position = new Vector3(0, 0.3f, inside);
            green.FixedUpdate();
            Game.ball.transform.position = new Vector3(0, 0.3f, outside);
            green.FixedUpdate();
            return (bool)onGreen[0];
        }
        Assert.True(Pass(4, 7));
        Assert.False(Pass(2, -1));
    }

    // A new object of the scene, its inspector values set before it wakes.
    static T Make<T>(Action<T> set) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<BoxCollider>();
        go.active = false;
        T c = go.AddComponent<T>();
        set(c);
        go.active = true;
        return c;
    }

    // Legs are eased (slow at the ends), and an offset of 1.25 starts a quarter along the second.
    [Fact]
    public void MoveRotateEasesItsLegsFromItsOffset()
    {
        Tee();
        MoveRotate m = Make<MoveRotate>(c =>
        {
            c.positions = new[] { new Vector3(0, 5, 0), new Vector3(0, 5, 4), new Vector3(4, 5, 4) };
            c.moveSpeed = 0.8f;
            c.positionOffset = 1.25f;
        });
        Play.Do("run 2");
        Assert.Equal(4, m.transform.position.z);
        Assert.InRange(m.transform.position.x, 4 * (1 - Mathf.Sqrt(0.5f)) / 2, 0.8f);
        Play.Do("run 14");
        Assert.InRange(m.transform.position.x, 1.8f, 2.2f);
    }

    // Each flip turns a quarter from the start angle; after four, ping-pong turns back the other way.
    [Fact]
    public void CarpetFlipsAndPingPongs()
    {
        Tee();
        RotateCarpet carpet = Make<RotateCarpet>(c => { c.transform.eulerAngles = new Vector3(0, 30, 0); c.flipPingPong = true; });
        foreach (float a in new float[] { 120, 210, 300, 30, 300, 210 })
        {
            carpet.Flip();
            Assert.Equal(a, carpet.transform.eulerAngles.y, 1);
        }
    }
}
