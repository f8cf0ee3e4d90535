using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    static string Server(string version, string index, string message)
    {
        string dir = Play.NewDir();
        File.WriteAllText(Path.Combine(dir, "version.txt"), version);
        File.WriteAllText(Path.Combine(dir, "index.txt"), index);
        File.WriteAllText(Path.Combine(dir, "message.txt"), message);
        return "file://" + dir + "/";
    }

    // Job 7: a newer version is announced; then a new message is shown, and only once.
    [Fact]
    public void NewsShowsANewerVersionThenANewMessageOnce()
    {
        Play.Start("EAMenu", Server("1.5", "0", "Old news"));
        Assert.Contains("A new version of the game is out", Play.Do("run 5", "show"));
        Assert.Equal(1, _Main.versionDisplays);
        Assert.DoesNotContain("InfoLabel", Play.Do("click MenuUI/Panel7/OK", "run", "show"));

        // Keep the profile folder so that the next two starts share saved prefs.
        string profile = PlayerPrefs.folder;
        // Version 1.0 is below the first run's 1.5, so only the message label is expected, with
        // index 3.
        string news = Server("1.0", "3", "Hole in one week");
        Play.Start("EAMenu", news, profile);
        Assert.Contains("label MenuUI/Panel7/InfoLabel: Hole in one week", Play.Do("run 5", "show"));
        Assert.Equal(3, _Main.infoIndex);

        // This uses the same server and profile, so index 3 is already recorded and the message
        // must stay hidden.
        Play.Start("EAMenu", news, profile);
        Assert.DoesNotContain("Hole in one week", Play.Do("run 5", "show"));
    }

    // Job 11: the chair's LoadGame loads the base scene and the hole (the tutorial, on a new
    // course), which starts with its HUD, its fades and the opening fly-thru.
    [Fact]
    public void HoleLoadsFromTheMenuAndStarts()
    {
        Play.Start("EAMenu");
        Play.Do("run 2");
        Play.Find<Menu>().LoadGame();
        string screen = Play.Do("run 10", "show");
        Assert.Contains("scenes: BaseScene, Hole0", screen);
        Assert.Contains("label HUD/GaugePanel/HoleNum: TUT", screen);
        Assert.Contains("label HUD/GaugePanel/Par: 3", screen);
        Assert.Contains("game state 1 player 0 rewind 100.0 ball (0.0, 0.3, 0.0)", screen);
        Assert.Contains("gui texture Fade1 alpha 1.00", screen);

        // 240 frames carry the hole past its fades and fly-thru to state 6, where it waits for B.
        screen = Play.Do("run 240", "show");
        Assert.Contains("Press B to start the hole", screen);
        Assert.Contains("game state 6", screen);
        Assert.Contains("game state 1", Play.Do("press BtnOverview", "run 2", "show"));
    }

    [Fact]
    public void HoleSceneAloneBringsTheBaseScene()
    {
        // Opening a hole scene directly still loads BaseScene, listed after it.
        Play.Start("Hole3");
        Assert.Contains("scenes: Hole3, BaseScene", Play.Do("run 3", "show"));
        Assert.Contains("game state 1 player 0", Play.Do("show"));
    }

    [Fact]
    public void HoleLoadsFromAnAssetBundleFile()
    {
        Play.Start("BaseScene");
        Application.dataPath = Play.NewDir();
        Play.Find<LoadLevel>().testAssetBundles = true;
        // The new data directory holds no bundle, so only BaseScene loads.
        Assert.Equal("scenes: BaseScene", Play.Do("run 3", "show").Split('\n')[0]);

        Play.Start("BaseScene");
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "AssetBundles"));
        File.WriteAllText(Path.Combine(Application.dataPath, "AssetBundles", "Hole1.unity3d"), "Hole1");
        Play.Find<LoadLevel>().testAssetBundles = true;
        Assert.Contains("scenes: BaseScene, Hole1", Play.Do("run 3", "show"));
        Assert.Equal(1, _Main.sceneAssetBundleNum);
        // Unloading resets the bundle number to -1.
        Play.Find<LoadLevel>().UnloadBundle();
        Assert.Equal(-1, _Main.sceneAssetBundleNum);
    }
}
