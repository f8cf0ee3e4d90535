using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game from the start, as a player does: typed commands in, the printed screen out.
public static class Play
{
    // A fresh start at the scene, with the given server and profile folder (a new one if none).
    public static void Start(string scene, string server = "", string profile = null)
    {
        Environment.SetEnvironmentVariable("GOLF_SERVER", server);
        PlayerPrefs.folder = profile ?? NewDir();
        Program.Start(scene);
    }

    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "golf-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Command));

    public static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
}
