using System.IO;
using UnityEngine;

// Plays a hole from the start: its tee, aim and shots.
public abstract class HoleTest
{
    protected static GameControl Game => Play.Find<GameControl>();
    protected static Vector3 Ball => Game.ball.position;

    // Starts a hole by its scene (the profile sets the player count, then the mode is chosen as the
    // menu would) and skips its opening fly-thru.
    protected static void Tee(string scene = "Hole1", int players = 1, string mode = "course")
    {
        string profile = Play.NewDir();
        File.WriteAllText(Path.Combine(profile, "PlayerPrefs.txt"), "playerTotal\t" + players + "\n");
        Play.Start(scene, "", profile);
        Play.Do("run 1");
        _Main.gameMode = mode;
        Play.Do("run 249", "press BtnOverview", "run 2");
    }

    // Turns toward the point by the left stick (2.1 degrees a frame), then draws the club back by
    // Mouse Y and releases.
    protected static void Shoot(int pull, Vector3? at = null)
    {
        Vector3 d = (at ?? new Vector3(0, 0, 6)) - Ball;
        int turn = Mathf.RoundToInt(Mathf.DeltaAngle(Camera.main.transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg) / 2.1f);
        if (turn != 0) Play.Do("axis LeftThumb X " + System.Math.Sign(turn), "run " + System.Math.Abs(turn), "axis LeftThumb X 0");
        Play.Do("hold mouse0", "run 1", "axis Mouse Y -1", "run " + pull, "axis Mouse Y 0", "release mouse0", "run 1");
    }

    protected static bool AtStart => (Ball - new Vector3(0, 0.3f, 0)).magnitude < 0.05f;

    protected static void HoleInOne() { Shoot(35); Play.Do("run 500"); }
}
