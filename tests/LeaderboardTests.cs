/*
 * Tests the arcade leaderboard screen. They seed the Steam leaderboard directly, then walk into
 * the menu scene as a named Steam user and drive the screen's buttons. Each helper step returns
 * the printed screen, and assertions read its labels. OpenBoards sets STEAM_USER only for the
 * start and clears it in finally. Click and Ranks are used together: Click presses a Panel5 button
 * and returns the screen, and Ranks cuts the text of the Ranks label from it.
 */
using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    static Transform Cam => Camera.main.transform;

    // Into the arcade as the Steam user, up to the leaderboard machine, and into its screen.
    static string OpenBoards(string user)
    {
        Environment.SetEnvironmentVariable("STEAM_USER", user);
        try
        {
            Play.Start("EAMenu");
            Play.Do("run 1800", "axis Vertical 1");
            while (Cam.position.z > -22) Play.Do("run");
            Vector3 d = GameObject.Find("TubeScreens").transform.position - Cam.position;
            // The angle is divided by 3 because Mouse X turns 3 degrees a frame, which gives a
            // frame count whose sign is the direction. For example, 45 degrees gives 15 frames of
            // Mouse X 1.
            int turn = Mathf.RoundToInt(Mathf.DeltaAngle(Cam.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg) / 3);
            return Play.Do("axis Vertical 0", "axis Mouse X " + Math.Sign(turn), "run " + Math.Abs(turn), "axis Mouse X 0", "run 8", "press mouse0", "run 90", "show");
        }
        finally { Environment.SetEnvironmentVariable("STEAM_USER", null); }
    }

    static string Click(string button) => Play.Do("click MenuUI/Panel5/" + button, "run 2", "show");

    static string Ranks(string screen) => screen.Split("label MenuUI/Panel5/Ranks: ")[1].Split('\n')[0];

    // Job 8: browse the pages, switch course, global or friends, submit a score, and Back. Paging:
    // next and last stop at the last page, previous at the first; the course list wraps.
    [Fact]
    public void BrowseAndSubmitScores()
    {
        var board = SteamUserStats.FindOrCreateLeaderboard("Pinhoe Park");
        int before = SteamUserStats.GetLeaderboardEntryCount(board);
        // The 23 entries score from -5 up to 17, whatever entries the board held before.
        for (int i = 0; i < 23; i++) SteamUserStats.AddEntry(board, SteamFriends.IdOf("Golfer" + i), i - 5);
        // last is the first rank of the last page less one: with 0 entries before, count is 23,
        // last is 20, and the last page starts at rank 21.
        int count = before + 23, last = count / 10 * 10;

        string screen = OpenBoards("Ann");
        Assert.Contains("label MenuUI/Panel5/Course: Pinhoe Park", screen);
        Assert.Contains("label MenuUI/Panel5/RequestType: Global", screen);
        Assert.StartsWith("1 | 2 | 3", Ranks(screen));
        Assert.Contains("label MenuUI/Panel5/PlayerName: Ann", screen);
        // The page is requested on the first frame after Next, and the ranks for page 2 appear one
        // frame later.
        Assert.Contains("label MenuUI/Panel5/Names: Requesting Leaderboard...", Play.Do("click MenuUI/Panel5/Next", "run", "show"));
        Assert.StartsWith("11 | ", Ranks(Play.Do("run", "show")));
        Assert.StartsWith(last + 1 + " | ", Ranks(Click("Last")));
        Assert.StartsWith(last + 1 + " | ", Ranks(Click("Next")));
        Click("First");
        Assert.StartsWith("1 | ", Ranks(Click("Prev")));
        Click("Next");
        // The course change moves off page 2, and the ranks start again at 1.
        Assert.Contains("label MenuUI/Panel5/Course: Pinhoe Park", screen = Click("NextCourse"));
        Assert.StartsWith("1 | ", Ranks(screen));
        Assert.StartsWith("1 | ", Ranks(Click("PrevCourse")));

        Assert.Contains("No friends ranked yet on this leaderboard", Click("ToggleRequestType"));
        Play.Do("set MenuUI/Panel5/InputScore -30");
        // Ann's score of -30 makes her the only ranked friend, at rank 1.
        screen = Click("Update");
        Assert.Contains("label MenuUI/Panel5/Names: Ann", screen);
        Assert.Contains("label MenuUI/Panel5/PlayerRank: 1", screen);
        Assert.Contains("label MenuUI/Panel5/PlayerScore: -30", screen);
        Assert.Contains("label MenuUI/Panel5/RequestType: Friends", screen);
        Vector3 screenPos = Cam.position;
        // Back flies the camera out of the screen and closes Panel5.
        Play.Do("click MenuUI/Panel5/Back", "run 90");
        Assert.NotEqual(screenPos, Cam.position);
        Assert.Null(GameObject.Find("MenuUI/Panel5"));
    }

    // Without a Steam user, Steam does not start; with the service down the download fails.
    [Fact]
    public void SteamOffOrUnreachable()
    {
        Assert.Contains("label MenuUI/Panel5/Names: Steamworks is not enabled.", OpenBoards(""));
        // The offline flag is reset in finally so later tests see Steam reachable.
        SteamAPI.offline = true;
        try { Assert.Contains("could not be made", OpenBoards("Ann")); }
        finally { SteamAPI.offline = false; }
    }
}
