using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests : HoleTest
{
    // Job 12: aim, pull back, release; the ball rolls, the shot ends and the next is set up.
    [Fact]
    public void PuttRollsAndTheShotEnds()
    {
        Tee();
        Shoot(25);
        Assert.Contains("game state 3", Play.Do("run 30", "show"));
        Play.Do("run 400");
        Assert.Equal(1, Game.GetGameState());
        Assert.InRange(Ball.z, 2.5f, 5f);
        Assert.Contains("label HUD/GaugePanel/Shot: 2", Play.Do("show"));
    }

    [Fact]
    public void ChipLiftsTheBallButNotFromTheGreen()
    {
        Tee();
        Play.Do("press mouse1", "run 1");
        Shoot(30);
        float top = 0;
        for (int i = 0; i < 20; i++) { Play.Do("run"); top = Mathf.Max(top, Ball.y); }
        Assert.True(top > 0.33f);
        Play.Do("run 500", "press mouse1", "run 1");
        Shoot(28, new Vector3(0.8f, 0, 9));
        Play.Do("run 600");
        Assert.True(Ball.z > 6.5f);
        Assert.DoesNotContain("No chipping", Play.Do("show"));
        Assert.Contains("label HUD/NoChip: No chipping on the green", Play.Do("press mouse1", "run 5", "show"));
    }

    [Fact]
    public void GrassAndWaterStopTheBallSoonerThanTheFairway()
    {
        float[] travelled = new float[3];
        float[] aims = { -3, 3, 0.4f };
        for (int i = 0; i < 3; i++)
        {
            Tee();
            Shoot(30, new Vector3(aims[i], 0, 6));
            Play.Do("run 600");
            travelled[i] = Ball.magnitude;
        }
        Assert.True(travelled[0] < travelled[2] - 1 && travelled[1] < travelled[2] - 1);
        Assert.True(travelled[1] < travelled[0]);
        // Out of the water onto ground with no material (the turntable), the shot has full force.
        Tee("Hole4");
        Shoot(26, new Vector3(3, 0, 2));
        Play.Do("run 600");
        Shoot(5);
        Game.ball.position = new Vector3(0, 0.31f, 3);
        Play.Do("run 600");
        Assert.Equal(100, Game.GetPutt(50).magnitude, 1);
    }

    [Fact]
    public void ResetButtonAndALostBallPutTheBallBackWithTheStroke()
    {
        Tee();
        Shoot(25);
        Play.Do("run 30", "press BtnReset", "run 2");
        Assert.True(AtStart);
        Assert.Contains("label HUD/GaugePanel/Shot: 2", Play.Do("show"));
        Shoot(50, new Vector3(0.8f, 0, 6));
        Play.Do("run 270");
        Assert.True(Ball.y < -5);
        Play.Do("run 200");
        Assert.Equal(1, Game.GetGameState());
        Assert.True(AtStart);
    }

    // A ball that keeps moving but gets nowhere has its shot replayed after six checks.
    [Fact]
    public void StuckBallReplaysTheShotWithoutTheStroke()
    {
        Tee();
        Shoot(10);
        Play.Do("run 5");
        for (int i = 0; i < 5; i++) Game.CheckIfStuck();
        Assert.Equal(3, Game.GetGameState());
        Game.CheckIfStuck();
        Assert.Equal(1, Game.GetGameState());
        Assert.Contains("label HUD/GaugePanel/Shot: 1", Play.Do("run 2", "show"));
    }

    // Jobs 12 and 13: turns pass to the players who have not holed; each score is the strokes
    // less par; the game is over when all have holed.
    [Fact]
    public void SeveralPlayersTakeTurnsUntilAllHaveHoled()
    {
        Tee("Hole1", 3);
        HoleInOne();
        Assert.Equal(1, Game.GetPlayerNum());
        Shoot(12, new Vector3(-3, 0, 3));
        Play.Do("run 400");
        Assert.Equal(2, Game.GetPlayerNum());
        HoleInOne();
        Assert.Equal(1, Game.GetPlayerNum());
        Shoot(32);
        Play.Do("run 600");
        Assert.Equal(4, Game.GetGameState());
        Assert.Equal(new[] { -2, -1, -2 }, _Main.scores[..3]);
        Assert.Contains("label HUD/GameOverInfo: Player 1: -2 | Player 2: -1 | Player 3: -2", Play.Do("show"));
    }

    // Job 13: in a course the card is saved and the next hole follows; after the last hole, or a
    // single hole, the menu.
    [Fact]
    public void HoleOutSavesTheCardAndGoesOn()
    {
        Tee();
        HoleInOne();
        Assert.Contains("Score: -2", Play.Do("show"));
        Assert.Equal("0,1,0,0,0,0,0,0,0,0", PlayerPrefs.GetString("card0"));
        Assert.Equal(2, _Main.holeNums[0]);
        Assert.Contains("scenes: BaseScene, Hole2", Play.Do("click HUD/ButtonNext", "run 400", "show"));

        Tee("Hole9");
        HoleInOne();
        Assert.Equal(1, _Main.holeNums[0]);
        Assert.Contains("scenes: EAMenu", Play.Do("click HUD/ButtonNext", "run 400", "show"));

        Tee("Hole1", 1, "single");
        HoleInOne();
        Assert.Equal(-2, _Main.scores[0]);
        Assert.Contains("scenes: EAMenu", Play.Do("click HUD/ButtonNext", "run 400", "show"));
    }

    // Job 14: the ball runs back to where it was hit; the rewind spent is paid and the stroke
    // does not count.
    [Fact]
    public void RewindRunsTheBallBackForItsCost()
    {
        Tee();
        Shoot(25);
        Play.Do("run 60", "press BtnRewind", "run 2");
        Assert.Equal(7, Game.GetGameState());
        Play.Do("run 60");
        Assert.Equal(1, Game.GetGameState());
        Assert.True(AtStart);
        float left = Game.GetRewind();
        Assert.InRange(left, 90f, 99f);
        Assert.Contains("label HUD/GaugePanel/Shot: 1", Play.Do("show"));
        Shoot(25);
        Play.Do("run 60");
        Assert.True(Game.GetRewind() > left);
    }

    // The replay steps one recorded frame a frame; the rewind steps back by frames/100 (held to
    // 6..16) and slows by one a frame in the last 50.
    [Fact]
    public void ReplayAndRewindStepThroughTheRecording()
    {
        Tee();
        Shoot(25);
        Play.Do("run 120");
        int recorded = ReplayManager.framesRecorded;
        Play.Do("press BtnRewind", "run 1");
        Assert.Equal(6, ReplayManager.rewindSpeed);
        Assert.Equal(recorded - 12, ReplayManager.replayFrame);
        while (ReplayManager.rewinding && ReplayManager.replayFrame >= 45) Play.Do("run");
        Assert.Equal(5, ReplayManager.rewindSpeed);
        Play.Do("run 60");
        Assert.False(ReplayManager.rewinding);
        Shoot(25);
        Play.Do("run 600", "press BtnReplay", "run 10");
        Assert.Equal(10, ReplayManager.replayFrame);
        var ball = (ReplayManager.MoveRotaters)ReplayManager.allMoveRotaters[ReplayManager.ballIndex];
        Assert.Equal((Vector3)ball.pos[9], Ball);
    }

    // Job 15: the recorded shot plays again and returns; the button ends it early.
    [Fact]
    public void ReplayPlaysTheShotAgain()
    {
        Tee();
        Shoot(25);
        Play.Do("run 600");
        Vector3 rest = Ball;
        Assert.Contains("Press N or BACK to end replay", Play.Do("press BtnReplay", "run 30", "show"));
        Assert.True(Ball.z < rest.z - 1);
        Play.Do("run 600");
        Assert.Equal(1, Game.GetGameState());
        Assert.Equal(rest, Ball);
        Play.Do("press BtnReplay", "run 30", "press BtnReplay", "run 2");
        Assert.Equal(1, Game.GetGameState());
        Assert.Equal(rest, Ball);
    }

    // Job 16: the right stick steers the rolling ball and drains rewind.
    [Fact]
    public void AfterTouchSteersTheRollingBall()
    {
        Tee();
        Shoot(25);
        Play.Do("run 30", "axis RightThumb X 1", "run 30", "axis RightThumb X 0");
        Assert.True(Ball.x > 0.3f);
        Assert.InRange(Game.GetRewind(), 90f, 99f);
    }

    // Job 17: a fly-thru of the hole and back, and a flight as the owl.
    [Fact]
    public void FlyThruAndOwlFlight()
    {
        Tee();
        string screen = Play.Do("press BtnOverview", "run 60", "show");
        Assert.Contains("Press B to return to shot", screen);
        Assert.Contains("game state 6", screen);
        Assert.Contains("game state 1", Play.Do("press BtnOverview", "run 2", "show"));
        Vector3 start = Camera.main.transform.position;
        Assert.Contains("to fly", Play.Do("press BtnFly", "run 2", "show"));
        Play.Do("axis Vertical 1", "run 60", "axis Vertical 0");
        Assert.True(Camera.main.transform.position.z > start.z + 10);
        Assert.True(GameObject.Find("Owl").audio.isPlaying);
        Play.Do("press BtnFly", "run 2");
        Assert.Equal(1, Game.GetGameState());
        Assert.Equal(start, Camera.main.transform.position);
    }

    // Job 18: the in-game menu's continue, options, controls, scorecard, restart and quit.
    [Fact]
    public void InGameMenu()
    {
        Tee("Hole1", 1, "single");
        Play.Do("press BtnEscape", "run 2", "click InGameMenu/MenuMain/Options", "run 10", "set InGameMenu/MenuOptions/SFX 0.3", "run 1");
        Assert.Equal(30, _Main.options[1]);
        Assert.StartsWith("70,30,", PlayerPrefs.GetString("options"));
        Assert.Contains("label InGameMenu/MenuOptions/SFXLabel: 0.30", Play.Do("show"));
        Assert.Contains("nothing to click", Play.Do("click InGameMenu/MenuOptions/Back", "run 1", "click InGameMenu/MenuMain/Scorecard"));
        Play.Do("click InGameMenu/MenuMain/Controls", "run 1", "click InGameMenu/MenuControls/Back", "run 1", "click InGameMenu/MenuMain/Continue", "run 1");
        Assert.Equal(1, Game.GetGameState());
        Shoot(25);
        Play.Do("run 500", "press BtnEscape", "run 2", "click InGameMenu/MenuMain/Restart", "run 2");
        Assert.True(AtStart);
        Assert.Contains("scenes: EAMenu", Play.Do("press BtnEscape", "run 2", "click InGameMenu/MenuMain/Quit", "run 400", "show"));
    }

    // Job 19: the scorecard shows each player's hole scores and total.
    [Fact]
    public void ScorecardShowsTheCard()
    {
        Tee();
        HoleInOne();
        string card = Play.Do("click HUD/ButtonCard", "run 2", "show");
        Assert.Contains("label Scorecard/Panel0/s1: 1", card);
        Assert.Contains("label Scorecard/Panel0/s2: -", card);
        Assert.Contains("label Scorecard/Panel0/score: -2", card);
        Assert.DoesNotContain("Panel1", card);
    }

    // Job 20: with debug on, u adds rewind, y clears trails, g hides the fly overlay and r opens
    // the re-hit fields.
    [Fact]
    public void DebugKeys()
    {
        System.Environment.SetEnvironmentVariable("GOLF_DEBUG", "1");
        try { Tee(); }
        finally { System.Environment.SetEnvironmentVariable("GOLF_DEBUG", null); }
        Play.Do("press BtnFly", "run 2", "press g", "run 2");
        Assert.False(Play.Find<GameHUD>().birdOverlay.active);
        Play.Do("press BtnFly", "run 2");
        Shoot(25);
        Play.Do("run 150", "press BtnRewind", "run 150");
        Shoot(25);
        Play.Do("run 150", "press BtnRewind", "run 150");
        float spent = Game.GetRewind();
        Assert.True(spent < 80);
        Play.Do("press u", "run 1");
        Assert.Equal(spent + 20, Game.GetRewind(), 3);
        Assert.NotNull(Play.Find<BallTrail>());
        Play.Do("press y", "run 2");
        Assert.Null(Play.Find<BallTrail>());
        Play.Do("press r", "run 2", "set field:0 0", "set field:1 40", "run 1", "click REHIT", "run 600");
        Assert.Equal(1, Game.GetGameState());
        Assert.Contains("label HUD/GaugePanel/Shot: 2", Play.Do("show"));
    }
}
