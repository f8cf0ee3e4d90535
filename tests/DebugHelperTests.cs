/*
 * Two tests of debug helpers. The first records 30 frames through a ReplayTester after a shot and
 * 600 frames, then checks the replay. The second wires a checkbox to a UIMenuReceiver and reads
 * what the receiver prints to the console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DebugHelperTests : HoleTest
{
    // Job 28: ReplayTester drives the replay of what it recorded.
    [Fact]
    public void ReplayTesterDrivesTheReplay()
    {
        Tee();
        Shoot(25);
        Play.Do("run 600");
        ReplayTester tester = new GameObject("Tester").AddComponent<ReplayTester>();
        tester.StartRecord();
        Play.Do("run 30");
        tester.StopRecord();
        // One frame is recorded for each of the 30 frames run between StartRecord and StopRecord.
        Assert.Equal(30, ReplayManager.framesRecorded);
        tester.StartReplay();
        Play.Do("run 10");
        Assert.True(ReplayManager.playing);
        // Ten frames after StartReplay the replay is at frame 10, so it advances one recorded
        // frame per frame.
        Assert.Equal(10, ReplayManager.replayFrame);
        tester.EndReplay();
        Assert.False(ReplayManager.playing);
    }

    // Job 28: UIMenuReceiver prints the UI events sent to it, and the slider each frame.
    [Fact]
    public void UIMenuReceiverPrintsUIEvents()
    {
        Play.Start("Hole1");
        GameObject go = new GameObject("Receiver");
        // Unity delays Awake on an inactive GameObject, so the object is kept inactive until
        // sliderUI and the checkbox wiring are set.
        go.active = false;
        UIMenuReceiver receiver = go.AddComponent<UIMenuReceiver>();
        receiver.sliderUI = go.AddComponent<UISlider>();
        receiver.sliderUI.sliderValue = 0.5f;
        UICheckbox check = new GameObject("Music").AddComponent<UICheckbox>();
        check.eventReceiver = go;
        check.functionName = "CheckMusic";
        go.active = true;
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is restored in finally, so a failing command cannot leave later tests
        // printing into this StringWriter.
        Console.SetOut(output);
        try { Play.Do("click Music", "run"); }
        finally { Console.SetOut(console); }
        Assert.Contains("music : False", output.ToString());
        Assert.Contains("slider : 0.5", output.ToString());
    }
}
