/*
 * Runs one hole of a golf game for one or more players, driven by an integer gameState that Update
 * dispatches on every frame. InitGame retries until the camera and options exist, then places the
 * ball at the start point and creates a parked ghost ball for each player. From there StartGame
 * leads to NextPlayer, then StartShot (aiming, state 1), then HitBall (rolling, state 3). Rolling
 * runs each frame until EndShot, which either schedules BallInHole or passes the turn to the next
 * player. Per-player data lives in parallel arrays indexed by playerNum and in the static _Main
 * arrays. Replay, rewind, fly-thru, free flight, the menu and the tutorial freeze move gameState
 * aside and then set it back.
 */
using UnityEngine;

[System.Serializable] public class GameControl : MonoBehaviour
{
    private bool RELEASE = (false);
    public bool REMOTE = (false);
    public Transform audioListenerTransform;
    public Rigidbody ball;
    public Transform ballOpp;
    /// <summary>
    /// Scales putt force in GetPutt along with the power and the ball's mass.
    /// </summary>
    public float powerFactor = (2);
    /// <summary>
    /// SetDrag copies one of these three values into ball.angularDrag, picked by the physic
    /// material name under the ball; Rolling also uses waterDrag to damp velocity in water.
    /// </summary>
    public float courseDrag = (0.03f);
    public float grassDrag = (10);
    public float waterDrag = (50);
    /// <summary>
    /// Rewind regained per unit of ball speed per second while a ground shot rolls; rewindDepletion
    /// is the base cost per second of the shot in progress.
    /// </summary>
    public float rewindCharge = (0.1f);
    public float rewindDepletion = (5);
    /// <summary>
    /// Indexed by player number, so it needs at least playerTotal entries.
    /// </summary>
    public Texture2D[] ballColours;

    private _Main main;
    private GameHUD gui;
    private MenuInGame menu;
    private VGCamera cam;
    private CameraFX cameraFX;
    private ClubControl club;
    private DontGothroughThings dontGoThru;
    private BallControl ballControl;
    private FSHole[] fsHoles;
    private CameraFreeze[] cameraFreezes;
    private AfterTouch afterTouch;
    private SmoothMouseLook smoothMouseLook;

    /// <summary>
    /// Codes used here: 0 shot ended, 1 aiming, 2 no per-frame work, 3 rolling, 4 hole finished, 6
    /// fly-thru or orbit, 7 frozen (replay, rewind, menu, tutorial), 8 free flight, 13 mid-shot
    /// freeze waiting for the rewind button.
    /// </summary>
    private int gameState = (0);
    /// <summary>
    /// Saved by StartReplay and StartRewind; EndReplay restores it.
    /// </summary>
    private int prevGameState;
    private bool paused = (false);

    /// <summary>
    /// Counters for FPS: timeleft counts down updateInterval seconds while accum and frames collect
    /// samples.
    /// </summary>
    private float updateInterval = (1);
    private float accum = (0);
    private int frames = (0);
    private float timeleft = (0);

    /// <summary>
    /// These parallel arrays hold one slot per player; NextPlayer saves the outgoing player's
    /// values into them and loads the incoming player's.
    /// </summary>
    private UnityScript.Lang.Array shotNums;
    private UnityScript.Lang.Array clubNums;
    private UnityScript.Lang.Array playerHoled;
    private UnityScript.Lang.Array balls;
    private UnityScript.Lang.Array ballPos;
    private UnityScript.Lang.Array ballInnerRens;
    /// <summary>
    /// Inner renderer of the ball in play; NextPlayer swaps its texture to the current player's
    /// colour.
    /// </summary>
    private Renderer ballInner;
    private int playerTotal;
    private int playerNum;
    private int prevPlayerNum = (0);

    private int score;
    [System.NonSerialized] public static int holeNum;
    /// <summary>
    /// Par for this hole, read from _Main.pars in InitGame and used by BallInHole for scoring.
    /// </summary>
    [System.NonSerialized] public static int holePar;
    private int shotNum;
    /// <summary>
    /// Current player's rewind meter, kept within 0..100 by UpdateRewind; rewindCost is what the
    /// shot in progress would cost to undo.
    /// </summary>
    private float rewind;
    private float rewindCost;
    private float power;
    private float powerInc;
    private float powerMax;
    /// <summary>
    /// Set to club index times 45 in HitBall and read by GetPutt to tilt the launch; Rolling only
    /// gives back rewind when it is 0.
    /// </summary>
    private float elevation = (0);
    private float boost = (0);
    /// <summary>
    /// Sideways push worked out from the fade/hook input in HitBall; HitObjectOrLanded zeroes it.
    /// </summary>
    private Vector3 fadehookPower;
    /// <summary>
    /// Packs the last shot as (camera yaw, power, club index) in x, y, z for ResetShot, ReHitShot
    /// and GetPrevShotData.
    /// </summary>
    private Vector3 prevShotData;
    private Vector3 prevShotPosition;
    /// <summary>
    /// One anchor transform per player slot. EndShot parents it to a moving object so a ball that
    /// stopped on a mover can be put back where the mover has carried it.
    /// </summary>
    private UnityScript.Lang.Array prevShotNull;
    private Transform startNull;
    private Vector3 startPosition;
    private Vector3 shotStartPosition;
    private Vector3 holePosition;
    /// <summary>
    /// ballSlowTime is how long the ball has been slow on the ground; ballLostTime is how long it
    /// has been falling with no ground found; ballStuckCount counts the CheckIfStuck checks that
    /// found little movement.
    /// </summary>
    private float ballSlowTime = (0);
    private float ballLostTime = (0);
    private int ballStuckCount = (0);
    private Vector3 ballCheckPosition;
    private float slowSpeed = (2);
    private float ballDrag;
    private bool inWater = (false);
    private bool underForce = (false);
    /// <summary>
    /// Per-player flag, set from outside through SetOnGreen; StartShot copies it to shotOnGreen so
    /// ResetBall can restore it.
    /// </summary>
    private UnityScript.Lang.Array onGreen;
    private bool shotOnGreen;

    /// <summary>
    /// Distance from the ball down to the ground minus an offset, set by GetGround; 1000 means no
    /// usable ground was found.
    /// </summary>
    private float height;
    private string surface;
    private string groundType;
    private string groundTag;
    private Transform groundTransform;
    private Transform groundTransformPrevious;
    private Vector3 groundOffset;
    /// <summary>
    /// Per-player flag: true when that player's last shot stopped on a moving object, so the ball
    /// is placed from the anchor in prevShotNull.
    /// </summary>
    private UnityScript.Lang.Array shotFromMover;
    private bool inAir = (false);

    private float shotTime = (0);
    private float replayTime = (0);
    private float maxSpeed = (0);
    private int tutorialState = (0);
    private TutorialFreeze tutorialFreeze;
    private BirdFly bird;

    private AudioSource swipeFX;
    private AudioSource waveFX;
    private bool mute = (false);
    private AudioSource[] sfxSources;
    private UnityScript.Lang.Array sfxVolumes;
    [System.NonSerialized] public static float sfxVolume;
    private Speaker[] speakers;

    private bool mouseDown = (false);
    private bool rightMouseDown = (false);
    private float prevMouseY;
    private Vector3 camRotate = (Vector3.zero);
    private Vector2 aimRotate = (Vector2.zero);
    private float inputSensitivity;

// FUNCTIONS
    public virtual _Main GetMain()
    {
        // Returns the first _Main whose IsTheMain is true; if none is, it returns the last one
        // found, or null when there are none.
        _Main ret = null;
        UnityScript.Lang.Array mains = (UnityScript.Lang.Array) (_Main[])Object.FindObjectsOfType(typeof(_Main));
        foreach(_Main o in mains)
        {
            ret = o;
            if (ret.IsTheMain()) return ret;
        }
        return ret;
    }

    public virtual void  Awake()
    {
        main = GetMain();
        gui = (GameHUD) Object.FindObjectOfType(typeof(GameHUD));
        menu = (MenuInGame) Object.FindObjectOfType(typeof(MenuInGame));
        afterTouch = (AfterTouch) Object.FindObjectOfType(typeof(AfterTouch));
        smoothMouseLook = (SmoothMouseLook) Object.FindObjectOfType(typeof(SmoothMouseLook));

        // Picks a random music track index before the game is set up.
        _Main.musicTrack = Random.Range(0, main.music.Length);
        InitGame();

        ReplayManager.SetGameControl(this);
    }

    public virtual void  Start()
    {
    }

    public virtual void  InitGame()
    {
        cam = (VGCamera) Object.FindObjectOfType(typeof(VGCamera));
        // Everything below needs both the camera and the loaded options, so it tries again every
        // 0.1 s until both exist.
        if (cam==null || _Main.options==null)
        {
            Invoke("InitGame", 0.1f);
            return;
        }

        cameraFX = (CameraFX) Object.FindObjectOfType(typeof(CameraFX));
        club = (ClubControl) Object.FindObjectOfType(typeof(ClubControl));
        dontGoThru = (DontGothroughThings) Object.FindObjectOfType(typeof(DontGothroughThings));
        ballControl = (BallControl) Object.FindObjectOfType(typeof(BallControl));
        fsHoles = (FSHole[]) Object.FindObjectsOfType(typeof(FSHole));
        cameraFreezes = (CameraFreeze[]) Object.FindObjectsOfType(typeof(CameraFreeze));
        bird = (BirdFly) Object.FindObjectOfType(typeof(BirdFly));

        // options[1] is a percentage; for example 80 gives a factor of 0.8 that SetSFX applies to
        // every source.
        sfxVolume = _Main.options[1] / 100.0f;
        sfxSources = (AudioSource[]) Object.FindObjectsOfType(typeof(AudioSource));
        sfxVolumes = new UnityScript.Lang.Array();
        int i = 0;
        // Records each source's starting volume so SetSFX always scales from that value rather
        // than from a volume it already scaled. Sources on objects named "AudioSource" are set to
        // null so SetSFX skips them, while the volume list stays aligned by index.
        foreach(AudioSource sfxSource in sfxSources)
        {
            sfxVolumes.Push(sfxSource.volume);
            if (sfxSource.gameObject.name==("AudioSource")) sfxSources[i] = null;
            ++i;
        }

        prevShotNull = new UnityScript.Lang.Array();
        // Four anchors, one for each per-player slot.
        for(int i3 = (0); i3 < (4); ++i3)
        {
            GameObject go = new GameObject(("PreviousShotNull" + i3));
            prevShotNull.Push(go.transform);
        }

        startNull = GameObject.Find("StartPoint").transform;
        RaycastHit hit = new RaycastHit();
        // Drops the start point onto the ground below it, 0.3 above the hit. If the ray finds
        // nothing, startPosition keeps its earlier value.
        if (Physics.Raycast(startNull.position, -Vector3.up, out hit, (500)))
        {
            startNull.position = (startPosition = hit.point + Vector3.up * (0.3f));
        }
        ball.position = startPosition;
        shotStartPosition = startPosition;

        // The authored drag is kept because BallSleep raises drag to 1000 during aiming and
        // HitBall puts this value back.
        ballDrag = ball.drag;
        holePosition = GameObject.Find("Hole").transform.position;
        powerMax = 100 * ball.transform.localScale.x;
        powerInc = powerMax;

        elevation = 0;
        groundType = ("normal");
        Screen.lockCursor = (false);

        Loader ld = (Loader) Object.FindObjectOfType(typeof(Loader));

        holePar = (int) _Main.pars[_Main.courseNum][_Main.holeNum];

        // Shot numbers start at 1 because shotNum counts the stroke about to be played; BallInHole
        // therefore subtracts 1 extra when scoring.
        shotNums = new UnityScript.Lang.Array(new object[]{1,
                1,
                1,
                1});
        clubNums = new UnityScript.Lang.Array(new object[]{0,
                0,
                0,
                0});
        playerHoled = new UnityScript.Lang.Array(new object[]{false,
                false,
                false,
                false});
        onGreen = new UnityScript.Lang.Array(new object[]{false,
                false,
                false,
                false});
        // The rewind meters refill only on hole 1, so in course play the remaining rewind carries
        // from hole to hole.
        if (_Main.holeNum==(1)) _Main.rewinds = new UnityScript.Lang.Array(new object[]{100,
                100,
                100,
                100});

        ballInner = (Renderer) GameObject.Find(ball.gameObject.name + ("/BallInner")).GetComponent(typeof(Renderer));
        playerTotal = _Main.playerTotal;
        balls = new UnityScript.Lang.Array();
        ballPos = new UnityScript.Lang.Array();
        ballInnerRens = new UnityScript.Lang.Array();
        shotFromMover = new UnityScript.Lang.Array();
        // Each player gets a ghost ball parked at y = -1000. NextPlayer shows the ghosts of
        // waiting players at their saved spots, while the active player uses the real ball.
        for(int i4 = (0); i4 < playerTotal; ++i4)
        {
            Transform go = (Transform) Object.Instantiate(ballOpp, Vector3.up * (-1000), Quaternion.identity);
            go.gameObject.name = ("BallOpp" + i4);
            balls.Push(go);
            ballPos.Push(startPosition);
            Renderer ren = (Renderer) GameObject.Find(go.gameObject.name + ("/BallInner")).GetComponent(typeof(Renderer));
            ren.material.SetTexture("_MainTex", ballColours[i4]);
            ballInnerRens.Push(ren);
            shotFromMover.Push(false);
        }

        speakers = (Speaker[]) Object.FindObjectsOfType(typeof(Speaker));
        ListenerControl lc = (ListenerControl) Object.FindObjectOfType(typeof(ListenerControl));
        lc.AttachToCamera(cam.transform);
        SetSFX();
        SetSensitivity();
        cameraFX.UpdateFX(_Main.options[4]);

        gui.SetPlayerName((""));
        // StartGame picks the first player and sets up the first shot before the HUD is
        // initialised.
        StartGame();
        gui.InitGame();
    }

    public virtual void  StartGame()
    {
        // A playerNum of -1 tells NextPlayer there is no outgoing player to save, and it moves on
        // to player 0.
        playerNum = (-1);
        prevPlayerNum = (0);
        NextPlayer();
    }

    public virtual void  NextPlayer()
    {
        int curNum = (-1);
        // Saves the outgoing player's shot number, rewind, club and ball position.
        if (playerNum>=(0))
        {
            shotNums[playerNum] = shotNum;
            _Main.rewinds[playerNum] = rewind;
            clubNums[playerNum] = club.GetClubNum();
            ballPos[playerNum] = ball.position;
            curNum = playerNum;
        }
        // Moves round the players in a cycle and skips anyone who has holed. With 3 players and
        // playerNum 2, it goes to 0, or to 1 if player 0 has holed. Callers only get here while at
        // least one player has not holed, which is what lets the loop end.
        while(true)
        {
            playerNum = (playerNum!=playerTotal - 1) ? playerNum + (1) : 0;
            if (!(bool) playerHoled[playerNum]) break;
        }

        if (curNum>=(0)) prevPlayerNum = curNum;
        shotNum = (int) shotNums[playerNum];
        rewind = System.Convert.ToSingle(_Main.rewinds[playerNum]);

        club.SelectClub((int) clubNums[playerNum]);
        // In single-hole mode the first shot always starts with a full rewind meter.
        if (_Main.gameMode==("single") && shotNum==(1)) rewind = (100);
        dontGoThru.SetCheck(false);
        // The real ball moves to the incoming player's spot, the outgoing player's ghost shows
        // where their ball lies (unless they holed), and the incoming player's ghost is parked out
        // of sight.
        ball.position = (Vector3) ballPos[playerNum];
        if (curNum>=(0) && !(bool) playerHoled[curNum])
        {
            Transform ballTransform = (Transform) balls[curNum];
            ballTransform.position = (Vector3) ballPos[curNum];
        }

        Transform transform0 = (Transform) balls[playerNum];
        transform0.position = Vector3.up * (-1000);
        ballInner.material.SetTexture("_MainTex", ballColours[playerNum]);
        SetPlayerName(playerNum);

        if (playerTotal>(1)) cam.SetDistanceFactor((2));

        // The camera's start-of-hole aim only plays on a player's first shot.
        if (shotNum==(1)) StartCamera();
        StartShot();
    }

    public virtual void  StartCamera()
    {
        cam.StartAim(startNull);
    }

    public virtual void  Update()
    {
        FPS();
        MoveBalls();
        // While the ball rests on a moving object during aiming, it is moved every frame to its
        // anchor, which travels with that object.
        if (groundType==("moving") && (gameState==(1) || gameState==(2))) ball.MovePosition((Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(prevShotNull[playerNum], ("position")));
        if (_Main.debug)
        {
            if (Input.GetKeyDown(("u"))) UpdateRewind((20));
            if (Input.GetKeyDown(("y"))) ClearAllTrails();
            if (Input.GetKeyDown(("r"))) gui.SetMode((23));
        }

        if (gameState==(1)) Aiming();
        else if (gameState==(2));
        else if (gameState==(3)) Rolling();
        else if (gameState==(4))
        {
            if (Input.GetButtonDown(("BtnReplay"))) ReplayManager.StartReplay();
        }
        else if (gameState==(6)) FlyThru();
        else if (gameState==(7));
        else if (gameState==(8)) Flying();
        else if (gameState==(13) && Input.GetButtonDown(("BtnRewind")))
        {
            ball.isKinematic = (false);
            ReplayManager.StartRewind();
            gui.ClearInfo();
        }
    }

    public virtual void  FreeStroke()
    {
        // Gives back one stroke, never dropping below 1, and restarts the shot timer.
        shotNum -= (1);
        if (shotNum<(1)) shotNum = (1);
        shotTime = (0);
    }

    public virtual void  StartShot()
    {
        // Stops the stuck check left over from the previous shot.
        CancelInvoke(("CheckIfStuck"));

        dontGoThru.SetCheck(false);
        ball.velocity = Vector3.zero;
        ball.angularVelocity = Vector3.zero;
        underForce = (false);
        // A ball that stopped on a mover keeps the "moving" ground type, so Update goes on
        // carrying it with its anchor.
        if ((bool) shotFromMover[playerNum]) groundType = ("moving");
        else GetGround();
        // BallSleep raises drag shortly after the reset so the ball stays put while aiming;
        // HitBall puts the drag back.
        Invoke("BallSleep", 0.01f);
        shotStartPosition = ball.position;

        club.Aim();
        gameState = (1);
        cam.SetMode((1));
        gui.SetMode((0));
        gui.SetShotNum(shotNum);
        gui.ResetGauges(rewind);
        ballControl.SetElectric(false);
        ballControl.DropTrail();
        elevation = power = 0;
        // Snapshot of the on-green flag so ResetBall can restore it if the shot is undone.
        shotOnGreen = (bool) onGreen[playerNum];
        club.SetCanChip(!(bool) onGreen[playerNum]);
        bird.FlyBackToClub();
        afterTouch.StartAim();

        FSHole[] holes = fsHoles;
        // Each FSHole is told the current shot number before the shot.
        foreach(FSHole ua in holes) ua.Block(shotNum, false);
        CameraFreeze[] freezes = cameraFreezes;
        foreach(CameraFreeze ua in freezes) ua.Reset();

        // A tutorial freeze is scheduled only when SetTutorialState has set a positive state, and
        // StartTutorialFreeze clears it.
        if (tutorialState>(0)) Invoke("StartTutorialFreeze", 0.1f);
    }

    public virtual void  ReAim()
    {
        gameState = (1);
        cam.SetMode((1));
        gui.SetMode((0));
    }

    public virtual void  BallSleep()
    {
        ball.drag = (1000);
    }

    public virtual void  ClearAllTrails()
    {
        UnityScript.Lang.Array shotTrails = (UnityScript.Lang.Array) (BallTrail[])Object.FindObjectsOfType(typeof(BallTrail));
        foreach(BallTrail ta in shotTrails)
        {
            Destroy(ta.gameObject);
        }
    }

    /// <summary>
    /// Full restart of the hole for the current player: back to the start point, club 0, shot 1,
    /// full rewind and no trails.
    /// </summary>
    public virtual void  RestartHole()
    {
        shotFromMover[playerNum] = false;
        shotStartPosition = startPosition;
        onGreen[playerNum] = (shotOnGreen = false);
        club.SelectClub((0));
        ClearAllTrails();
        rewind = (100);
        shotNum = (1);
        ResetBall();
    }

    /// <summary>
    /// Puts the ball back where the current shot started, or at the mover anchor, and begins a new
    /// aim. It does not change shotNum; ReplayShot lowers it first.
    /// </summary>
    public virtual void  ResetBall()
    {
        dontGoThru.SetCheck(false);
        if ((bool) shotFromMover[playerNum])
        {
            ball.MovePosition((Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(prevShotNull[playerNum], ("position")));
            groundType = ("moving");
        }
        else ball.MovePosition(shotStartPosition);
        onGreen[playerNum] = shotOnGreen;

        cam.ResetCamera();
        StartShot();
        ReplayManager.StopRecording();
    }

    /// <summary>
    /// Each frame, the ghost balls of other players that stopped on movers follow their anchors.
    /// </summary>
    public virtual void  MoveBalls()
    {
        if (playerTotal>(1))
        {
            for(int i = (0); i < playerTotal; ++i)
            {
                if (i!=playerNum && (bool) shotFromMover[i])
                {
                    Transform ballTransform = (Transform) balls[i];
                    ballTransform.position = (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(prevShotNull[i], ("position"));
                }
            }
        }
    }

    public virtual void  StartReplay()
    {
        // Remembers the current state so EndReplay can go back to it.
        prevGameState = gameState;
        ballControl.StartReplay(prevGameState);
        afterTouch.StartReplay();
        FSHole[] holes = fsHoles;
        // HitBall has already raised shotNum, so shotNum - 1 is the shot being replayed.
        foreach(FSHole ua in holes) ua.Block(shotNum - 1, true);
        // Hides every ghost ball's inner mesh during the replay; EndReplay shows them again.
        for(int i = (0); i < playerTotal; ++i) ((Renderer) ballInnerRens[i]).enabled = (false);

        gameState = (7);
    }

    public virtual Texture2D GetReplayBallColour()
    {
        // By the time a replay plays, NextPlayer has usually moved on, so the colour comes from
        // prevPlayerNum, the player who took the shot.
        return ballColours[prevPlayerNum];
    }

    public virtual void  ReplayAtEnd()
    {
        // Waits one second after the replay ends before handing back to ReplayManager.
        Invoke("CallEndReplay", (1));
    }

    public virtual void  CallEndReplay()
    {
        ReplayManager.EndReplay();
    }

    public virtual void  EndReplay()
    {
        ballControl.EndReplay();
        afterTouch.EndReplay();
        FSHole[] holes = fsHoles;
        foreach(FSHole ua in holes) ua.Block(shotNum, true);
        for(int i = (0); i < playerTotal; ++i) ((Renderer) ballInnerRens[i]).enabled = (true);
        SetPlayerName(playerNum);
        gameState = prevGameState;
    }

    public virtual void  StartRewind()
    {
        // Same freeze as a replay, but with camera mode 9; once playback ends, EndRewind undoes
        // the shot through ReplayShot.
        prevGameState = gameState;
        ballControl.StartReplay(prevGameState);
        cam.SetMode((9));
        gameState = (7);
    }

    public virtual void  EndRewind()
    {
        ballControl.EndReplay();
        ReplayShot();
    }

    /// <summary>
    /// Uses state 6, so Update runs FlyThru input while orbiting.
    /// </summary>
    public virtual void  StartOrbit()
    {
        gameState = (6);
        cam.SetMode((3));
        club.Deactivate();
        gui.SetInfo(("Press X to change camera and Space to return to shot"), (8));
    }

    public virtual void  Orbiting()
    {
        if (Input.GetButtonDown(("BtnOverview"))) if (!cam.NextOrbit()) EndOrbit();
        if (Input.GetButtonUp(("BtnMain"))) EndOrbit();
    }

    public virtual void  SetOrbitGUI(int i, int tot)
    {
        // Shows a label such as "Camera 2/5".
        gui.SetCamNum(("Camera " + i + ("/") + tot));
    }

    public virtual void  EndOrbit()
    {
        gameState = (1);
        cam.ResetCamera();
        cam.SetMode((1));
        club.Aim();
        gui.ClearInfo();
        gui.SetCamNum(("") as string);
    }

    public virtual void  OpeningFlyThru()
    {
        StartFlyThru(true);
    }

    /// <summary>
    /// startOfHole tells the opening fly-thru apart from one the player asks for while aiming; the
    /// "unavailable" message only shows for the second kind.
    /// </summary>
    public virtual void  StartFlyThru(bool startOfHole)
    {
        if (!cam.CanFlyThru())
        {
            if (!startOfHole) gui.SetInfo(("Fly thru unavailable on this hole"), (6));
            return;
        }

        gameState = (6);
        club.Deactivate();
        gui.SetDisplay(false);
        if (startOfHole)
        {
            cam.StartFirstFlyThru();
            gui.SetInfo(("       Press B to start the hole"), (15));
        }
        else
        {
            cam.SetMode((8));
            gui.SetInfo(("       Press B to return to shot"), (12));
        }
    }

    public virtual void  FlyThru()
    {
        // Leaves the fly-thru when the overview button is pressed or the main button is released.
        if (Input.GetButtonDown(("BtnOverview")) || Input.GetButtonUp(("BtnMain")))
        {
            cam.QuitFlyThru();
            EndFlyThru();
        }
    }

    public virtual void  EndFlyThru()
    {
        gameState = (1);
        cam.EndFlyThru();
        cam.ResetCamera();
        cam.SetMode((1));
        club.Aim();
        gui.ClearInfo();
        gui.SetCamNum(("") as string);
        gui.SetDisplay(true);
    }

    public virtual void  StartFly()
    {
        // Free-flight camera: the club and bird are set aside, the HUD is hidden and the cursor is
        // locked until EndFly.
        gameState = (8);
        cam.SetMode((6));
        club.Deactivate();
        bird.Freeze();
        gui.SetDisplay(false);
        Screen.lockCursor = true;
    }

    public virtual void  StartFlyView()
    {
        SetFlyOverlay(true);
    }

    public virtual void  Flying()
    {
        if (_Main.debug && Input.GetKeyDown(("g"))) SetFlyOverlay(false);
        if (Input.GetButtonUp(("BtnMain")) || Input.GetButtonDown(("BtnFly"))) EndFly();
    }

    public virtual void  SetFlyOverlay(bool ol)
    {
        if (ol) gui.SetInfo(("Use Mouse & WASD/Arrow keys or\n" + ("Thumbsticks and Triggers to fly.\n") + ("Space or V key, A or Y buttons\nto return to shot")), (15));
        gui.SetFlyOverlay(ol);
    }

    public virtual void  EndFly()
    {
        gameState = (1);
        cam.ResetCamera();
        cam.SetMode((1));
        club.Aim();
        gui.ClearInfo();
        gui.SetCamNum(("") as string);
        gui.SetDisplay(true);
        bird.FlyBackToClub();
        SetFlyOverlay(false);
        Screen.lockCursor = false;
    }

    public virtual void  Aiming()
    {
        // Clears any spin every aiming frame so the resting ball does not creep.
        ball.angularVelocity = Vector3.zero;
        if (Input.GetButtonDown(("BtnReplay"))) ReplayManager.StartReplay();
        if (Input.GetButtonDown(("BtnEscape"))) OpenMenu();
        if (Input.GetButtonDown(("BtnOverview"))) StartFlyThru(false);
        if (Input.GetButtonDown(("BtnFly"))) StartFly();
    }

    /// <summary>
    /// p is power, c is club index and fh is fade/hook. elevation has to be set before GetPutt,
    /// which reads it: c = 0 gives a flat putt, c = 1 gives 45.
    /// </summary>
    public virtual void  HitBall(float p, int c, float fh)
    {
        elevation = c * (45);
        // Undoes BallSleep's high drag so the ball can travel.
        ball.drag = ballDrag;
        prevShotPosition = ball.position;
        prevShotData = new Vector3(Camera.main.transform.eulerAngles.y, p, c);
        ball.AddForce(GetPutt((int) p));

        ballCheckPosition = ball.position;
        // sr = 1 - cos(fh*pi) grows with fh: fh = 0 gives 0, fh = 0.5 gives 1 and a push of 7.5
        // along camera right, fh = 1 gives 2.
        float sr = 1 - Mathf.Cos(fh * (float) Mathf.PI);
        fadehookPower = Camera.main.transform.right * fh * sr * 15;

        ballStuckCount = (0);
        ballSlowTime = 0;
        shotTime = (0);
        shotNum += 1;
        rewindCost = (0);
        replayTime = p * (0.1f);
        maxSpeed = (0);
        inAir = (false);

        gameState = (3);
        cam.SetMode((2));
        gui.SetMode((2));
        dontGoThru.SetCheck(true);
        ballControl.SetElectric(true);
        ballControl.AddTrail(playerNum);
        bird.FlyToCamera();
        afterTouch.StartShot();

        // Starts checking for a stuck ball 30 s after the hit and repeats every 5 s until
        // StartShot or EndShot cancels it.
        InvokeRepeating("CheckIfStuck", (30), (5));
    }

    /// <summary>
    /// Returns the ball to the last shot's spot and turns the camera back to that shot's yaw,
    /// without refunding the stroke.
    /// </summary>
    public virtual void  ResetShot()
    {
        dontGoThru.SetCheck(false);
        shotStartPosition = (bool) shotFromMover[playerNum] ? (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(prevShotNull[playerNum], ("position")) : prevShotPosition;
        ball.MovePosition(shotStartPosition);
        Vector3 angles = Camera.main.transform.eulerAngles;
        angles.y = prevShotData.x;
        Camera.main.transform.eulerAngles = angles;
        StartShot();
    }

    public virtual void  ReplayShot()
    {
        // Charges the shot's rewind cost, gives back the stroke and resets the ball to where the
        // shot started.
        UpdateRewind(-rewindCost);
        shotNum -= (1);
        ResetBall();
    }

    /// <summary>
    /// Replays the last shot with a new angle and power parsed from text. The club index stays as
    /// stored and fade/hook is zero.
    /// </summary>
    public virtual void  ReHitShot(string ang, string pow)
    {
        prevShotData.x = UnityScript.Lang.UnityBuiltins.parseFloat(ang);
        prevShotData.y = UnityScript.Lang.UnityBuiltins.parseFloat(pow);
        shotStartPosition = (bool) shotFromMover[playerNum] ? (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(prevShotNull[playerNum], ("position")) : prevShotPosition;
        ball.MovePosition(shotStartPosition);
        club.AimForRehit();

        Vector3 angles = Camera.main.transform.eulerAngles;
        angles.y = prevShotData.x;
        Camera.main.transform.eulerAngles = angles;
        HitBall((float) prevShotData.y, (int) prevShotData.z, (float)0);
    }

    public virtual void  Rolling()
    {
        GetGround();
        // A height above 900 can only be the 1000 "no ground" value. Falling faster than 20 with
        // no ground for over 2 s, or pressing reset, puts the ball back.
        if (height>(900) && !(ball.velocity.y>=(-20))) ballLostTime += Time.deltaTime;
        else if (!(ballLostTime<=(0))) ballLostTime = (0);

        if (ballLostTime>(2) || Input.GetButtonDown(("BtnReset")))
        {
            ResetBall();
            return;
        }

        shotTime += Time.deltaTime;
        // Shots still running after 90 s are undone as if rewound.
        if (shotTime>(90)) ReplayShot();
        rewindCost += Time.deltaTime * rewindDepletion;
        // Below speed 5 the cost grows faster for weaker shots: r = clamp((30 - power) * 0.06, 0,
        // 1.3), so power 10 adds 1.2 times the base rate, power 5 is capped at 1.3, and power 30
        // or more adds nothing.
        if (!(ball.velocity.magnitude>=(5)))
        {
            float r = Mathf.Clamp((30 - power) * (0.06f), (0), (1.3f));
            rewindCost += Time.deltaTime * rewindDepletion * r;
        }

        gui.SetRewindCost(rewindCost);
        // Ground shots give rewind back in proportion to speed; with rewindCharge 0.1, speed 10
        // gives 1 point per second.
        if (elevation==(0)) UpdateRewind(rewindCharge * ball.velocity.magnitude * Time.deltaTime);
        if (!(ball.velocity.magnitude>=(5))) replayTime -= Time.deltaTime * (1.5f);

        // The ball's electric effect goes off once the cost is more than the meter, and rewind is
        // only offered while the meter covers the cost.
        if (rewindCost>rewind) ballControl.SetElectric(false);
        if (rewind>=rewindCost && Input.GetButtonDown(("BtnRewind")))
        {
            ReplayManager.StartRewind();
            return;
        }

        // In water near the ground, velocity is scaled each frame by 1 - dt * waterDrag * 0.1;
        // with 50 and dt 0.02 that is 0.9.
        if (inWater && !(height>=(0.2f))) ball.velocity = ball.velocity * (1 - Time.deltaTime * waterDrag * (0.1f));

        // Settle time before a slow ball counts as stopped: 1 s normally, 8 s while an outside
        // force acts (SetUnderForce).
        float st = !underForce ? 1 : 8;
        if (!(ball.velocity.magnitude>=(0.3f)) && !(ballSlowTime<=st))
        {
            EndShot();
            return;
        }

        // On the ground and slower than slowSpeed (unless sliding), the slow timer counts up; once
        // past the settle time, velocity is bled off by (1 - dt) each frame. The return skips the
        // timer reset below.
        if (!(height>=(0.2f)))
        {
            if (!(ball.velocity.magnitude>=(slowSpeed)) &&
                   groundType != ("sliding"))
            {
                if (!(ballSlowTime<=st)) ball.velocity = ball.velocity * (1 - Time.deltaTime);
                else ballSlowTime += Time.deltaTime;
                return;
            }
        }
        if (!(ballSlowTime<=(0))) ballSlowTime = (0);
    }

    public virtual void  CheckIfStuck()
    {
        // Counts checks where the ball moved less than 20 units since the last one. The count is
        // only reset by HitBall, so the sixth such check undoes the shot, at 55 s after the hit at
        // the earliest.
        float d = Vector3.Distance(ball.position, ballCheckPosition);
        if (!(d>=(20)))
        {
            ++ballStuckCount;
            if (ballStuckCount>(5)) ReplayShot();
        }
        ballCheckPosition = ball.position;
    }

    public virtual void  EndShot()
    {
        CancelInvoke(("CheckIfStuck"));
        gameState = (0);
        ballControl.SetElectric(false);
        _Main.rewinds[playerNum] = (float) rewind;

        // A ball stopped on a mover gets its anchor placed at the ball and parented to the mover,
        // so the resting spot rides along until the next turn.
        if (groundType==("moving"))
        {
            groundTransformPrevious = groundTransform;
            groundOffset = ball.position - groundTransform.position;
            Boo.Lang.Runtime.RuntimeServices.SetProperty(prevShotNull[playerNum], ("position"), (Vector3) ball.position);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(prevShotNull[playerNum], ("parent"), (Transform) groundTransform);
            shotFromMover[playerNum] = true;
        }
        else shotFromMover[playerNum] = false;

        // Within 0.5 of the hole, the hole is scored after 2 s with gameState left at 0; otherwise
        // the turn passes at once.
        if (Vector3.Distance(ball.position, holePosition) < (0.5f)) Invoke("BallInHole", (2));
        else NextPlayer();
        ReplayManager.StopRecording();
    }

    public virtual void  BallInHole()
    {
        playerHoled[playerNum] = true;
        // Hole number 0 skips scoring; EndHole treats it as the tutorial. In single mode the score
        // is overwritten, otherwise it accumulates; shotNum - 1 is the strokes taken, so 3 strokes
        // on a par 4 adds 4 - 4 - 1 = -1.
        if (_Main.holeNum>(0))
        {
            if (_Main.gameMode==("single")) _Main.scores[playerNum] = shotNum - holePar - 1;
            else
            {
                _Main.scores[playerNum] = System.Convert.ToInt32(_Main.scores[playerNum]) + shotNum - holePar - 1;
                _Main.scoreCards[playerNum][_Main.holeNum] = shotNum - 1;
                _Main.rewinds[playerNum] = (float) rewind;

                if (playerTotal==(1))
                {
                    gui.SetGameOver(System.Convert.ToInt32(_Main.scores[playerNum]));
                    if (_Main.gameMode==("course"))
                    {
                        main.SaveCard();

                        // Saves the next hole to play, wrapping to 1 after the last: with 9 holes,
                        // finishing hole 9 saves 1.
                        _Main.holeNums[_Main.courseNum] = _Main.holeNum != _Main.holeTotals[_Main.courseNum] ? _Main.holeNum + (1) : 1;
                        main.SaveProfile();
                    }
                }
            }
        }
        // The hole ends only once every player has holed; otherwise play moves to the next unholed
        // player.
        int holedNum = (0);
        for(int i = (0); i < playerTotal; ++i) if ((bool) playerHoled[i]==(true)) ++holedNum;
        if (holedNum==playerTotal) EndHole();
        else NextPlayer();
    }

    public virtual void  EndHole()
    {
        gameState = (4);
        cam.SetMode((4));
        if (_Main.holeNum==(0)) gui.SetGameOverTutorial();
        else if (playerTotal==(1)) gui.SetGameOver(System.Convert.ToInt32(_Main.scores[0]));
        else gui.SetGameOverMulti(playerTotal);
        // Lets GetReplayBallColour show the last player's colour in a replay after the hole.
        prevPlayerNum = playerNum;
    }

    public virtual void  StartEndFade()
    {
        gui.SetFade((1), (5), (1));
        // The 6 s delay lets the 5 s fade finish before the next scene loads.
        Invoke("NextHole", (6));
    }

    public virtual void  NextHole()
    {
        if (_Main.gameMode==("single")) main.LoadLevel(("EAMenu"));
        else
        {
            // Course play moves to the next hole, or back to the menu after the last one.
            _Main.holeNum += 1;
            if (_Main.holeNum>_Main.holeTotals[_Main.courseNum]) main.LoadLevel(("EAMenu"));
            else main.LoadLevel(("BaseScene"));
        }
    }

    public virtual void  OpenMenu()
    {
        gameState = (7);
        menu.OpenMenu();
        cam.SetMode(0);
        gui.SetDisplay(false);
        club.Deactivate();
    }

    public virtual void  CloseMenu(bool toMenu)
    {
        // Quitting fades out and loads the menu after the fade; otherwise aiming resumes.
        if (toMenu)
        {
            gui.SetFade((1), (5), (1));
            Invoke("QuitGame", (6));
        }
        else
        {
            gameState = (1);
            cam.ResetCamera();
            cam.SetMode((1));
            club.Aim();
            gui.SetDisplay(true);
        }
    }

    public virtual void  QuitGame()
    {
        main.LoadLevel(("EAMenu"));
    }

    public virtual void  UpdateRewind(float r)
    {
        // Clamps the meter to 0..100, so 90 + 20 gives 100, and mirrors it into _Main.rewinds so
        // it survives a change of player.
        rewind = Mathf.Clamp(rewind + r, 0, 100);
        gui.SetRewind(rewind);
        _Main.rewinds[playerNum] = (float) rewind;
    }

    public virtual float GetRewind()
    {
        return rewind;
    }

    public virtual void  SetGameState(int s)
    {
        gameState = s;
    }

    public virtual void  SetOnGreen(bool og)
    {
        onGreen[playerNum] = (og);
    }

    public virtual void  SetUnderForce(bool f)
    {
        underForce = (f);
    }

    public virtual int GetGameState()
    {
        return gameState;
    }

    public virtual Vector3 GetPrevShotData()
    {
        return prevShotData;
    }

    public virtual Vector3 GetPutt(int p)
    {
        Quaternion yaw = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, (0));
        power = (float)p;

        // The direction goes from flat forward towards straight up by elevation / 91 and is turned
        // to the camera yaw. Power 50 with powerFactor 2, elevation 0 and mass 1 gives a forward
        // force of 100, halved in water. It also stores power, which Rolling uses to work out the
        // slow-roll cost.
        Vector3 pt = yaw * Vector3.Lerp(Vector3.forward, Vector3.up, elevation / (91)) * power * powerFactor;
        return pt * ball.mass * (!inWater ? 1 : (0.5f));
    }

    public virtual Vector2 GetAim(float dx, float dy)
    {
        // options[6] equal to 1 inverts vertical aim, matching SetSensitivity's invertY.
        dy = _Main.options[6] != (1) ? dy : -dy;
        // A moving ball within 0.05 of the ground is put to sleep so aiming starts from rest.
        if (!(ball.velocity.magnitude<=(0)))
        {
            GetGround();
            if (!(height>=(0.05f))) ball.Sleep();
        }

        Vector3 move;
        if (Input.GetMouseButton(0))
        {
            move = new Vector3(Input.GetAxis("Mouse X") * dx * (0.07f), Input.GetAxis("Mouse Y") * dy * (1.2f), (0));
            move *= inputSensitivity;
            // A Lerp weight of 1 sets camRotate to move outright; mouse drags double the vertical
            // output.
            camRotate = Vector3.Lerp(camRotate, move, (1));
            return new Vector2(camRotate.x, -camRotate.y * 2);
        }
        else
        {
            float rotH = Input.GetAxis("LeftThumb X");
            // Small stick values are reshaped with 1 - cos(x * 2.5 * pi), scaled by 0.2: 0.1
            // becomes about 0.06, and 0.2 maps to 0.2, so there is no jump at the edge.
            if (!(Mathf.Abs(rotH)>=(0.2f))) rotH = (1 - Mathf.Cos(rotH * 2.5f * (float) Mathf.PI)) * Mathf.Sign(rotH) * (0.2f);
            move = new Vector3(rotH * dx * (0.07f), Input.GetAxis("LeftThumb Y") * dy * (1.2f), (0));
            if (move!=Vector3.zero)
            {
                move *= inputSensitivity;
                camRotate = Vector3.Lerp(camRotate, move, (1));
                return new Vector2(camRotate.x, -camRotate.y);
            }
            else
            {
                camRotate = Vector3.zero;
                return Vector2.zero;
            }
        }
    }

    public virtual float GetAimForCamera()
    {
        // Faces opposite the club, so the camera looks along the shot.
        return club.transform.eulerAngles.y + (180);
    }

    public virtual void  SetClubTransform()
    {
        UnityScript.Lang.Array ct = (UnityScript.Lang.Array) GetClubTransform(0);
        club.SetTransform((Vector3) ct[0], (Quaternion) ct[1]);
    }

    /// <summary>
    /// Returns {position, rotation}: 6.7 above the ball and 0.7 along a yaw facing away from the
    /// camera, or identity when there is no camera.
    /// </summary>
    public virtual object[] GetClubTransform(float ry)
    {
        Vector3 beh = ball.position + Vector3.up * (6.7f);
        Quaternion yaw = cam == null ? Quaternion.identity : Quaternion.Euler(0, cam.transform.eulerAngles.y + (180), (0));
        beh += yaw * new Vector3(0, 0, 0.7f);
        return new object[]{beh, yaw};
    }

    public virtual Vector2 GetFollowView(float dx, float dy)
    {
        dy = _Main.options[6] != (1) ? dy : -dy;
        // Mouse and left stick are added together; the turn rate grows with horizontal ball speed,
        // clamped 1..6, so speed 15 gives 3. The result is smoothed over time.
        Vector3 move = new Vector3((Input.GetAxis("Mouse X") + Input.GetAxis("LeftThumb X")) * dx * (0.07f), (Input.GetAxis("Mouse Y") + Input.GetAxis("LeftThumb Y")) * dy * (0.7f), (0));
        Vector3 ballVel = new Vector3(ball.velocity.x, 0, ball.velocity.z);
        move *= inputSensitivity * Mathf.Clamp(ballVel.magnitude * (0.2f), 1f, 6f);
        move.x = Mathf.Clamp(move.x, -100f, 100f);
        camRotate = Vector3.Lerp(camRotate, move, Time.deltaTime * 10);
        return new Vector2(camRotate.x, -camRotate.y);
    }

    public virtual bool GetInPipe()
    {
        return groundTag == ("Metal");
    }

    public virtual bool GetInAir()
    {
        // Uses a looser height threshold (1) than the inAir flag that GetGround keeps (0.2).
        return height>(1);
    }

    public virtual void  HitObjectOrLanded()
    {
        fadehookPower = Vector3.zero;
    }

    public virtual void  GetGround()
    {
        RaycastHit hit;
        hit = new RaycastHit();

        int loop = (5);
        Vector3 start = ball.position;
        float offset = (0.28f);
        height = (1000);
        // The first hit ends the loop; only a miss tries again, up to 5 times, each starting 10
        // higher with the offset raised to match so height is still measured from the ball. On the
        // second try, a hit at 10.4 gives 10.4 - 10.28 = 0.12. A hit more than 0.2 above the ball
        // counts as no ground.
        while (loop>(0))
        {
            if (Physics.Raycast(start, -Vector3.up, out hit, (500)))
            {
                height = hit.distance - offset;
                if (!(height>=(-0.2f))) height = (1000);
                loop = (-1);
                if (!(height>=(0.1f)) && hit.collider.sharedMaterial) SetDrag(hit.collider.sharedMaterial.name);
                else if (!(height>=(0.1f))) SetDrag("");
                groundTag = hit.collider.gameObject.tag;
                groundType = ("air");
                // Within 0.1 of the ground the ground type is set. A surface with a rigidbody
                // counts as "moving" if its collider has friction and "sliding" if not; anything
                // else is "static".
                if (!(height>=(0.1f)))
                {
                    if (ball.collider.material.dynamicFriction==(0)) ball.collider.material.dynamicFriction = (0.4f);
                    Rigidbody hor = hit.collider.gameObject.rigidbody;
                    if (hor)
                    {
                        groundType = hit.collider.material.dynamicFriction != (0) ? ("moving") : ("sliding");
                        groundTransform = hit.collider.gameObject.transform;
                    }
                    else groundType = ("static");
                }
            }
            start.y += (10);
            offset += (10);
            --loop;
        }

        // Leaving the ground clears spin once. While airborne, spin decays each frame; when
        // falling, it predicts the next height as height + vy * dt * 1.2, so height 0.5 at vy -30
        // and dt 0.02 gives -0.22 and counts as a landing.
        if (!(height<=(0.2f)) && !inAir)
        {
            ball.angularVelocity = Vector3.zero;
            inAir = (true);
        }
        else if (inAir)
        {
            ball.angularVelocity = ball.angularVelocity * ((0.9f) - Time.deltaTime);
            if (!(ball.velocity.y>=(0)))
            {
                offset = height + ball.velocity.y * Time.deltaTime * (1.2f);
                if (height<(0.2f) || !(offset>=(0)))
                {
                    inAir = false;
                    ball.angularVelocity = Vector3.zero;
                    HitObjectOrLanded();
                }
            }
        }
    }

    public virtual void  SetDrag(string surf)
    {
        // Only acts when the surface name changes, so repeated frames on the same material do
        // nothing.
        if (surf != surface)
        {
            surface = surf;
            inWater = surface == ("Water");
            if (surface==("Grass")) ball.angularDrag = grassDrag;
            else if (surface==("Water")) ball.angularDrag = waterDrag;
            else ball.angularDrag = courseDrag;
        }
    }

    public virtual Transform GetBallTransform()
    {
        return ball.transform;
    }

    public virtual int GetPlayerNum()
    {
        return playerNum;
    }

    public virtual void  SetPlayerName(int i)
    {
        gui.SetPlayerName((string) _Main.playerNames[i]);
    }

    /// <summary>
    /// A positive state makes StartShot schedule a tutorial freeze; StartTutorialFreeze clears it
    /// so the freeze happens once.
    /// </summary>
    public virtual void  SetTutorialState(int i, TutorialFreeze tf)
    {
        tutorialState = i;
        tutorialFreeze = tf;
    }

    public virtual void  StartTutorialFreeze()
    {
        gameState = (7);
        club.Deactivate();
        tutorialFreeze.Freeze();
        tutorialState = (0);
    }

    public virtual void  EndTutorialFreeze()
    {
        gameState = (1);
        cam.ResetCamera();
        cam.SetMode((1));
        club.Aim();
        gui.SetDisplay(true);
    }

    public virtual void  MidShotFreeze()
    {
        // Freezes the ball in place; Update in state 13 waits for the rewind button to unfreeze it
        // and rewind.
        gameState = (13);
        ReplayManager.StopRecording();
        ball.isKinematic = (true);
    }

    public virtual int GetOption(int i)
    {
        return _Main.options[i];
    }

    public virtual void  SetSFX()
    {
        int i = (0);
        foreach(AudioSource ua in sfxSources)
        {
            // Scales each source's recorded starting volume; entries set to null in InitGame are
            // skipped.
            if (ua) ua.volume = (float) sfxVolumes[i] * sfxVolume;
            ++i;
        }
        foreach (SoundSquare ua in (SoundSquare[]) Object.FindObjectsOfType(typeof(SoundSquare))) ua.Init();
    }

    public virtual void  SetMusic()
    {
        foreach(Speaker ua in speakers) ua.SetVolume();
    }

    public virtual void  SetSensitivity()
    {
        // Maps the option to a multiplier: 50 gives 1.0, 100 gives 1.75, 0 gives 0.25.
        inputSensitivity = 1f + (_Main.options[3] - (50)) * (0.015f);
        smoothMouseLook.invertY = _Main.options[6] == (1);
    }

    public virtual float GetSensitivity()
    {
        return inputSensitivity;
    }

    public virtual void  FPS()
    {
        // Frames with zero deltaTime are skipped, which also avoids dividing by zero below.
        if (Time.deltaTime==(0)) return;
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Every updateInterval seconds the HUD shows the average of timeScale / deltaTime; 60
        // frames of 1/60 s give 60.
        if (!(timeleft>(0)) && frames>(1))
        {
            float fps = accum / frames;
            gui.SetFPS(Mathf.RoundToInt(fps));
            timeleft = updateInterval;
            accum = 0.0f;
            frames = (0);
        }
    }
}
