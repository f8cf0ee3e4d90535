/*
 * Records the pose of every registered object once per frame and plays it back, either forwards as
 * a replay or backwards for the ball alone as a rewind. Objects register through AddObject.
 * StartRecording must then run, because it empties each object's lists and finds the ball and
 * aftertouch objects that the rewind methods index. All state is static and shared, and the
 * component instance only supplies Update. Update calls Record, Replay and Rewind while their
 * flags are set, stepping one recorded frame per call. Ball and club scripts are told by method
 * name to enter and leave replay mode, while other registered scripts are disabled during
 * playback.
 */
using System;
using UnityEngine;

[Serializable]
public class ReplayManager : MonoBehaviour
{
    [NonSerialized]
    public static GameControl game;

    [NonSerialized]
    public static GameHUD gui;

    [NonSerialized]
    public static int playerNum;

    [NonSerialized]
    public static bool recording;

    [NonSerialized]
    public static bool playing;

    [NonSerialized]
    public static bool rewinding;

    [NonSerialized]
    public static int replayFrame;

    [NonSerialized]
    public static int rewindSpeed;

    [NonSerialized]
    public static int framesRecorded;

    [NonSerialized]
    public static int ballIndex;

    [NonSerialized]
    public static GameObject ballGO;

    [NonSerialized]
    public static GameObject afterTouchGO;

    [NonSerialized]
    public static BallTrail ballTrail;

    [NonSerialized]
    public static bool canQuit;

    /// <summary>
    /// All registered objects get their pos and rot lists filled in step during recording, so a
    /// single frame index addresses every one of them.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array allMoveRotaters = new UnityScript.Lang.Array();

    /// <summary>
    /// Per-object record. pos and rot hold one entry per recorded frame, and arr1 holds boost
    /// states for the aftertouch type. prevPos and prevRot hold the pose from before a replay, for
    /// EndReplay to restore. For clubs, prevStates[0] is the club at recording start and
    /// prevStates[1] the club in use when the replay began.
    /// </summary>
    [Serializable]
    public class MoveRotaters
    {
        public string type;

        public GameObject go;

        public MonoBehaviour js;

        public UnityScript.Lang.Array pos;

        public UnityScript.Lang.Array rot;

        public UnityScript.Lang.Array arr1;

        public Vector3 prevPos;

        public Quaternion prevRot;

        public UnityScript.Lang.Array prevStates;

        public MoveRotaters(string t, GameObject g, MonoBehaviour s)
        {
            type = t;
            go = g;
            js = s;
            pos = new UnityScript.Lang.Array();
            rot = new UnityScript.Lang.Array();
            arr1 = new UnityScript.Lang.Array();
            prevPos = Vector3.zero;
            prevRot = Quaternion.identity;
            prevStates = new UnityScript.Lang.Array();
        }
    }

    public static void SetGameControl(GameControl gc)
    {
        game = gc;
    }

    public static void SetGameHUD(GameHUD gh)
    {
        gui = gh;
    }

    public static void ClearAllObjects()
    {
        // Dropping the registrations also zeroes the frame count, so StartReplay and StartRewind
        // return early until something is recorded again.
        allMoveRotaters = new UnityScript.Lang.Array();
        EraseRecording();
    }

    public static void AddObject(string type, MonoBehaviour script)
    {
        MoveRotaters moveRotaters = new MoveRotaters(type, script.gameObject, script);
        allMoveRotaters.Add(moveRotaters);
    }

    public static void SetTrail(BallTrail bt)
    {
        ballTrail = bt;
    }

    public static void StartRecording()
    {
        playerNum = game.GetPlayerNum();
        for (int i = 0; i < allMoveRotaters.Count; i++)
        {
            MoveRotaters obj = (MoveRotaters)allMoveRotaters[i];
            obj.pos = new UnityScript.Lang.Array();
            obj.rot = new UnityScript.Lang.Array();
            if (obj.type == "club")
            {
                // Slot 0 keeps the club selected when recording starts, so the replay can show the
                // same club; StartReplay fills slot 1.
                obj.prevStates = new UnityScript.Lang.Array(
                    new object[2]
                    {
                        Boo.Lang.Runtime.RuntimeServices.Invoke(obj.js, "GetClubNum", new object[0]),
                        0
                    }
                );
            }

            if (obj.type == "ball")
            {
                // StartRewind, Rewind and EndRewind all index this entry, so they depend on a
                // "ball" object having been registered before recording started.
                ballIndex = i;
                ballGO = obj.go;
            }

            if (obj.type == "aftertouch")
            {
                obj.arr1 = new UnityScript.Lang.Array();
                afterTouchGO = obj.go;
            }
        }

        // The counter restarts only after every list has been emptied, which keeps it equal to
        // each list's length.
        framesRecorded = 0;
        recording = true;
    }

    public static void StopRecording()
    {
        recording = false;
    }

    public static void EraseRecording()
    {
        // Only the counter and flag are cleared; the recorded lists stay until the next
        // StartRecording replaces them, but a zero count stops anything from replaying them.
        framesRecorded = 0;
        recording = false;
    }

    public static void StartReplay()
    {
        // With no frames there is nothing to show, so the game, HUD and objects are left
        // untouched.
        if (framesRecorded == 0)
        {
            return;
        }

        game.StartReplay();
        game.SetPlayerName(playerNum);
        ballTrail.HideTrail();
        gui.SetInfo("    Press N or BACK to end replay", 8f);
        for (int i = 0; i < allMoveRotaters.Count; i++)
        {
            MoveRotaters obj = (MoveRotaters)allMoveRotaters[i];
            // Each object's current pose is saved before playback moves it, so that EndReplay can
            // put it back.
            obj.prevPos = obj.go.transform.position;
            obj.prevRot = obj.go.transform.rotation;
            if (obj.type == "ball" || obj.type == "club")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "StartReplay", new object[0], typeof(MonoBehaviour));
            }
            else
            {
                obj.js.enabled = false;
            }

            if (obj.type == "club")
            {
                // The current club is read before the recorded one is selected; in the other
                // order, slot 1 would hold the recorded club and EndReplay could not restore the
                // player's choice.
                obj.prevStates[1] = Boo.Lang.Runtime.RuntimeServices.Invoke(obj.js, "GetClubNum", new object[0]);
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SelectClub", new object[] { obj.prevStates[0] }, typeof(MonoBehaviour));
            }

            if (obj.type == "aftertouch")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SetBoost", new object[] { 2 }, typeof(MonoBehaviour));
            }
        }

        replayFrame = 0;
        playing = true;
        // A fresh press only ends the replay once the button has been seen released during
        // playback, so a press still held when playback begins does not end it.
        canQuit = false;
    }

    public static void StopReplay()
    {
        // Objects stay at the last recorded frame; restoring poses and re-enabling scripts waits
        // for EndReplay.
        playing = false;
        game.ReplayAtEnd();
    }

    public static void EndReplay()
    {
        game.EndReplay();
        ballTrail.ShowTrail();
        gui.ClearInfo();
        for (int i = 0; i < allMoveRotaters.Count; i++)
        {
            MoveRotaters obj = (MoveRotaters)allMoveRotaters[i];
            // Puts each object back where StartReplay found it, not where the recording left it.
            obj.go.transform.position = obj.prevPos;
            obj.go.transform.rotation = obj.prevRot;
            if (obj.type == "ball" || obj.type == "club")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "EndReplay", new object[0], typeof(MonoBehaviour));
            }
            else
            {
                obj.js.enabled = true;
            }

            if (obj.type == "club")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SelectClub", new object[] { obj.prevStates[1] }, typeof(MonoBehaviour));
            }

            if (obj.type == "aftertouch")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SetBoost", new object[] { 2 }, typeof(MonoBehaviour));
            }
        }

        playing = false;
    }

    public static void StartRewind()
    {
        if (framesRecorded == 0)
        {
            return;
        }

        game.StartRewind();
        MoveRotaters obj = (MoveRotaters)allMoveRotaters[ballIndex];
        UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "StartReplay", new object[0], typeof(MonoBehaviour));
        UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "PlayRewindSFX", new object[0], typeof(MonoBehaviour));
        if (obj.type == "aftertouch")
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SetBoost", new object[] { 2 }, typeof(MonoBehaviour));
        }

        // The step is framesRecorded / 100, rounded down and held to 6..16. For example, 300
        // frames give 3, raised to 6, so the rewind starts at frame 294; 1200 frames give 12; 2500
        // give 25, capped at 16.
        rewindSpeed = (int)Mathf.Clamp(
            Mathf.Floor(framesRecorded * 0.01f),
            6f,
            16f
        );
        replayFrame = framesRecorded - rewindSpeed;
        // Keeps the first index at 1 or more on short recordings, so Rewind never reads a negative
        // index, nor frame 0 unless it is the only frame recorded.
        if (replayFrame < 1)
        {
            replayFrame = framesRecorded > 1 ? 1 : 0;
        }

        rewinding = true;
        canQuit = false;
    }

    public static void EndRewind()
    {
        game.EndRewind();
        // Only the ball entered replay mode in StartRewind, so only the ball is told to leave it.
        MoveRotaters obj = (MoveRotaters)allMoveRotaters[ballIndex];
        UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "EndReplay", new object[0], typeof(MonoBehaviour));
        rewinding = false;
    }

    public void Awake()
    {
    }

    public void Update()
    {
        // The three checks are independent; each runs on every frame its flag is set.
        if (recording)
        {
            Record();
        }

        if (playing)
        {
            Replay();
        }

        if (rewinding)
        {
            Rewind();
        }
    }

    public void Record()
    {
        for (int i = 0; i < allMoveRotaters.Count; i++)
        {
            MoveRotaters obj = (MoveRotaters)allMoveRotaters[i];
            // Entries are appended in the same order for every object, so index n is frame n for
            // all of them.
            obj.pos.Add(obj.go.transform.position);
            obj.rot.Add(obj.go.transform.rotation);
            if (obj.type == "aftertouch")
            {
                obj.arr1.Add(Boo.Lang.Runtime.RuntimeServices.Invoke(obj.js, "GetBoostState", new object[0]));
            }
        }

        framesRecorded++;
    }

    public void Replay()
    {
        for (int i = 0; i < allMoveRotaters.Count; i++)
        {
            MoveRotaters obj = (MoveRotaters)allMoveRotaters[i];
            obj.go.transform.position = (Vector3)obj.pos[replayFrame];
            obj.go.transform.rotation = (Quaternion)obj.rot[replayFrame];
            if (obj.type == "aftertouch")
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(obj.js, "SetBoost", new object[] { obj.arr1[replayFrame] }, typeof(MonoBehaviour));
            }
        }

        replayFrame++;
        // Playback stops once the last index has been applied: with 120 frames, the call that
        // shows frame 119 also calls StopReplay.
        if (replayFrame == framesRecorded)
        {
            StopReplay();
        }

        if (!canQuit && Input.GetButtonUp("BtnReplay"))
        {
            canQuit = true;
        }

        if (canQuit && Input.GetButtonDown("BtnReplay"))
        {
            EndReplay();
        }
    }

    public void Rewind()
    {
        MoveRotaters obj = (MoveRotaters)allMoveRotaters[ballIndex];
        // The aftertouch object is placed on the ball's recorded pose; afterTouchGO is only set
        // when StartRecording finds an "aftertouch" object.
        obj.go.transform.position = (afterTouchGO.transform.position = (Vector3)obj.pos[replayFrame]);
        obj.go.transform.rotation = (afterTouchGO.transform.rotation = (Quaternion)obj.rot[replayFrame]);
        // Within the first 50 frames, the step shrinks by one per call down to 1, so the rewind
        // slows near the start. Starting at frame 45 with step 6, the frames shown are 45, 40, 36,
        // 33, 31, 30, 29 and so on down to 1.
        if (replayFrame < 50)
        {
            rewindSpeed = (int)Mathf.Clamp(
                rewindSpeed - 1,
                1f,
                100f
            );
        }

        replayFrame -= rewindSpeed;
        // Once the index reaches 0 or below, the rewind ends without reading that index.
        if (replayFrame <= 0)
        {
            EndRewind();
        }
    }
}
