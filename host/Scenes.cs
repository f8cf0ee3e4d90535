// The game's scenes, built in code in place of the engine's scene files: EAMenu (index 0),
// BaseScene (index 1) and the hole scenes (index courseNum*9+holeNum+2, named as _Main's
// holeNames), each with the objects, names, components and inspector values its scripts look up.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds every scene in code: Register pairs each scene name and index with a builder method, and
/// the engine calls that builder when the scene loads. Each builder creates objects through the
/// Build helpers and fills the fields that the game scripts read. UI controls are wired to a
/// receiver object and a function name. Menu and Base each start with a _Main object. Each hole
/// scene lays out the same strip of course, adds a camera, and takes its obstacles from
/// CourseObjects by hole number. In Base, the order in which objects are added matters at the end.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The hole scenes are Hole0 to Hole9, at scene indices 2 to 11.
    /// </summary>
    public const int Holes = 10;

    public static void Register()
    {
        Engine.RegisterScene("EAMenu", 0, Menu);
        Engine.RegisterScene("BaseScene", 1, Base);
        for (int h = 0; h < Holes; h++)
        {
            // The lambda captures this copy. Capturing h itself would leave every hole scene
            // seeing its final value of 10, since a for loop shares one variable across all
            // iterations.
            int hole = h;
            // For h = 3 this registers "Hole3" at index 5, which builds Hole(3).
            Engine.RegisterScene("Hole" + h, h + 2, () => Hole(hole));
        }
    }

    static void MainObject()
    {
        // Menu and Base both call this, so either scene loaded on its own has a _Main with two
        // music clips.
        Add<_Main>(Go("_Main"), m => m.music = new[] { Clip("Music0"), Clip("Music1") });
    }

    // The arcade: the player walks in from the rain at z 18, through the door at z 0, to the TV
    // machine at z -21 and beyond.
    public static void Menu()
    {
        MainObject();
        GameObject world = Go("World");
        // Box takes two corners: this floor spans x -10 to 10 and z -32 to 26, so it is centred at
        // (0, -0.5, -3) with size (20, 1, 58). It runs past the front wall to the player's start
        // outside.
        Box("Floor", world.transform, new Vector3(-10, -1, -32), new Vector3(10, 0, 26));
        Box("WallLeft", world.transform, new Vector3(-10.2f, 0, -32), new Vector3(-10, 4, 0));
        Box("WallRight", world.transform, new Vector3(10, 0, -32), new Vector3(10.2f, 4, 0));
        Box("WallBack", world.transform, new Vector3(-10, 0, -32.2f), new Vector3(10, 4, -32));
        Box("Ceiling", world.transform, new Vector3(-10, 4, -32), new Vector3(10, 4.2f, 0));
        // The two front wall pieces stop at x -0.8 and 0.8, leaving a doorway 1.6 wide at z 0.
        Box("WallFrontLeft", world.transform, new Vector3(-10, 0, -0.2f), new Vector3(-0.8f, 4, 0));
        Box("WallFrontRight", world.transform, new Vector3(0.8f, 0, -0.2f), new Vector3(10, 4, 0));

        GameObject player = Go("Player", null, 0, 1, 18);
        // A yaw of 180 turns the player toward -z, facing the door and the arcade.
        player.transform.eulerAngles = new Vector3(0, 180, 0);
        Add<CharacterController>(player);
        Add<CharacterMotor>(player);
        Add<FPSInputController>(player);
        // Without a clip, Sound leaves the source stopped and not looping.
        Sound(player, 0.5f);
        Add<Footsteps>(player, f => { f.indoorSounds1 = new[] { Clip("StepIn0"), Clip("StepIn1") }; f.outdoorSounds1 = new[] { Clip("StepOut0"), Clip("StepOut1") }; });

        // The camera starts at the player's x and z at eye height 1.8. The MainCamera tag makes it
        // Camera.main.
        GameObject camGO = Go("Main Camera", null, 0, 1.8f, 18);
        camGO.tag = "MainCamera";
        camGO.transform.eulerAngles = new Vector3(0, 180, 0);
        Add<Camera>(camGO);
        Add<AudioListener>(camGO);
        Add<SmoothMouseLook>(camGO);
        Add<FPSCameraControl>(camGO, f => f.player = player.transform);
        Add<Fisheye>(camGO);
        Effects(camGO);

        GameObject ui = Go("MenuUI");
        GameObject menuGO = Go("Menu");
        // Inside this class the name Menu means the method above, so the component type needs
        // global::.
        global::Menu menu = menuGO.AddComponent<global::Menu>();
        // Index 0 of both arrays stays null, which lets the panel numbers 1 to 9 below match their
        // indices.
        var panels = new UIPanel[10];
        var selected = new GameObject[10];
        for (int i = 1; i < 10; i++) panels[i] = Panel("Panel" + i, ui.transform);

        // 1 the course
        Transform p = panels[1].transform;
        menu.courseListPopup = Popup("CourseList", p, menuGO, "CourseListUpdate");
        menu.courseListLabel = Label("CourseListLabel", p);
        menu.courseListSprite = Add<UISprite>(Go("CourseListSprite", p)).gameObject;
        // The course toggle starts unchecked.
        Check("ToggleCourses", p, menuGO, "ToggleCourses").isChecked = false;
        UIButton play = Button("PlayContinue", p, menuGO, "ButtonBack");
        // This finds the "Label" child that Button creates, so Menu can change the caption.
        menu.playContinueLabel = play.GetComponentInChildren<UILabel>();
        menu.btnPlayContinue = Keys(play);
        UIButton restart = Button("RestartCourse", p, menuGO, "ButtonRestartCourse");
        menu.restartCourseBtn = restart.transform;
        menu.btnRestart = Keys(restart);
        menu.btnSingleHole = Keys(Button("SingleHole", p, menuGO, "ButtonChooseHole"));
        Button("Back", p, menuGO, "ButtonBack");
        // Each panel's control goes into selected at the panel's own index, which later becomes
        // Menu's selectedGOs.
        selected[1] = play.gameObject;

        // 2 the players
        p = panels[2].transform;
        UIPopupList total = Popup("PlayerTotal", p, menuGO, "PlayerTotalUpdate");
        // The item order maps to player counts 1 to 4.
        total.items = new List<string> { "1 Player", "2 Players", "3 Players", "4 Players" };
        menu.playerNames = new UILabel[4];
        menu.playerNameGOs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            menu.playerNames[i] = Label("Name" + i, p);
            menu.playerNameGOs[i] = menu.playerNames[i].gameObject;
        }
        selected[2] = Button("OK", p, menuGO, "ButtonPlayersOK").gameObject;

        // 3 the options
        p = panels[3].transform;
        (menu.sfxSlider, menu.sfxLabel) = Option("SFX", p, menuGO, "SFXUpdate");
        (menu.musicSlider, menu.musicLabel) = Option("Music", p, menuGO, "MusicUpdate");
        (menu.sensitivitySlider, menu.sensitivityLabel) = Option("Sensitivity", p, menuGO, "SensitivityUpdate");
        (menu.qualitySlider, menu.qualityLabel) = Option("Quality", p, menuGO, "QualityUpdate");
        (menu.effectsSlider, menu.effectsLabel) = Option("Effects", p, menuGO, "CameraEffectsUpdate");
        menu.checkboxInvertY = Check("InvertY", p, menuGO, "CheckInvertY");
        menu.checkboxTutorial = Check("Tutorial", p, menuGO, "CheckTutorial");
        menu.checkboxCameraFX = Check("CameraFX", p, menuGO, "CheckCameraFX");
        // These two checkboxes have an empty function name.
        menu.checkboxMusic = Check("MusicOn", p, menuGO, "");
        menu.checkboxSFX = Check("SFXOn", p, menuGO, "");
        selected[3] = Button("Back", p, menuGO, "ButtonBack").gameObject;

        // 4 help, with the way to the controls
        p = panels[4].transform;
        selected[4] = Button("Controls", p, menuGO, "ButtonControls").gameObject;
        Button("Back", p, menuGO, "ButtonBack");

        // 5 the leaderboards
        p = panels[5].transform;
        GameObject boardGO = p.gameObject;
        // The leaderboard component sits on panel 5 itself, and its buttons message that panel
        // instead of menuGO.
        LeaderboardPanel board = boardGO.AddComponent<LeaderboardPanel>();
        board.coursePanel = Go("CoursePanel", p);
        board.courseText = Label("Course", p);
        board.rankText = Label("Ranks", p);
        board.nameText = Label("Names", p);
        board.scoreText = Label("Scores", p);
        board.playerRankText = Label("PlayerRank", p);
        board.playerNameText = Label("PlayerName", p);
        board.playerScoreText = Label("PlayerScore", p);
        board.requestTypeText = Label("RequestType", p);
        board.playerInputScore = Label("InputScore", p);
        var steps = new List<UIButtonKeys>();
        // Each name becomes a button calling "Button" plus the name, such as "Prev" calling
        // ButtonPrev; stepBtns keeps this order.
        foreach (string b in new[] { "First", "Prev", "Next", "Last", "PrevCourse", "NextCourse", "ToggleRequestType", "Update" })
            steps.Add(Keys(Button(b, p, boardGO, "Button" + b)));
        board.stepBtns = steps.ToArray();
        selected[5] = Button("Back", p, boardGO, "ButtonBack").gameObject;
        Add<SteamManager>(Go("SteamManager"));

        // 6 quit, 7 news
        p = panels[6].transform;
        selected[6] = Button("OK", p, menuGO, "ButtonQuitOK").gameObject;
        Button("Cancel", p, menuGO, "ButtonQuitCancel");
        p = panels[7].transform;
        menu.infoLabel = Label("InfoLabel", p);
        selected[7] = Button("OK", p, menuGO, "ButtonInfoOK").gameObject;
        menu.neverAgainButton = Go("NeverAgain", p).transform;

        // 8 the hole chooser, 9 the controls
        p = panels[8].transform;
        menu.holeListPopup = Popup("HoleList", p, menuGO, "ChooseHoleUpdate");
        selected[8] = Button("Play", p, menuGO, "ButtonPlayHole").gameObject;
        Button("Back", p, menuGO, "ButtonBack");
        selected[9] = Button("Back", panels[9].transform, menuGO, "ButtonBack").gameObject;

        menu.GUIPanels = panels;
        menu.selectedGOs = selected;
        // These two labels hang from MenuUI directly, outside every panel.
        menu.courseInfoLabel = Label("CourseInfo", ui.transform);
        menu.playerTotalLabel = Label("PlayerTotalInfo", ui.transform);

        // the door, the rain and the machines
        GameObject door = Go("Door", world.transform, 0, 0, 0);
        Sound(door);
        menu.door = door.transform;
        menu.doorSoundClips = new[] { Clip("DoorOpen"), Clip("DoorClose") };
        GameObject rain = Go("InsideRain", world.transform, 0, 2, -6);
        // Given a clip, Sound loops it and starts it at once. The inside rain is kept for Menu,
        // while the outside rain at z 20 plays unreferenced.
        menu.insideRainSound = Sound(rain, 1, "Rain");
        Sound(Go("OutsideRain", world.transform, 0, 2, 20), 1, "Rain");
        GameObject machine = Go("TVMachine", world.transform, 0, 0, -26);
        menu.machineAnim = Anim(machine, "TubeTVs01");
        menu.machineSound = Sound(machine);
        menu.machineLeaderboardsAnim = Anim(Go("LeaderboardMachine", world.transform, 6, 0, -26), "HStv");
        menu.focusNull = Go("FocusNull", world.transform, 0, 1.8f, -10).transform;

        // the TVs, in menu order: the chair, the course, the players, the options, help, then
        // the leaderboard machine
        var tvs = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // With i from 0 to 5, x runs -5, -3, -1, 1, 3, 5, so the six TVs stand 2 apart along
            // the machine.
            float x = -5 + i * 2;
            // The first five are named TubeScreen01 to TubeScreen05, and the sixth, the
            // leaderboard screen, TubeScreens.
            GameObject tv = Go(i < 5 ? "TubeScreen0" + (i + 1) : "TubeScreens", machine.transform, x, 1.8f, 0);
            tv.tag = "TV";
            tv.transform.eulerAngles = new Vector3(0, 0, 0);
            Add<BoxCollider>(tv, b => b.size = new Vector3(1.6f, 1.2f, 0.4f));
            Ren(tv, 3);
            // CamPos sits 1.5 in front of each screen, turned 180 to face it.
            GameObject camPos = Go("CamPos", tv.transform, 0, 0, 1.5f);
            camPos.transform.eulerAngles = new Vector3(0, 180, 0);
            Ren(Go("TubeScreenHighlight", tv.transform));
            tvs.Add(tv);
        }
        menu.TVs = tvs.ToArray();
        menu.menuImages = Texs("MenuImage", 9);
        menu.helpImages = Texs("HelpImage", 2);

        // The chair stands 2 in front of the machine, at x -5 like the first TV.
        GameObject chair = Go("Chair", world.transform, -5, 0, -24);
        menu.chairAnim = Anim(chair, "Chair");
        Sound(chair);
        GameObject sit = Go("CamSitNull", chair.transform, 0, 1.2f, 0);
        sit.transform.eulerAngles = new Vector3(0, 180, 0);
        Sound(sit);
        menu.camSitNull = sit.transform;
        GameObject electric = Go("Electric", chair.transform);
        Sound(electric);
        // The three sparks are bare objects under Electric.
        for (int i = 0; i < 3; i++) Go("Spark" + i, electric.transform);
        menu.electric = electric;

        // the leaflet blowing by the door
        GameObject leaflet = Go("Leaflet", world.transform, 1, 0.1f, 15);
        Anim(leaflet, "Leaflet", "LoopLeaflet");
        // The clip is set after Sound has run without one, so this source neither loops nor starts
        // on its own.
        Sound(Go("LeafletSFX", leaflet.transform)).clip = Clip("Leaflet");
        Add<Leaflet>(leaflet, l => l.rustleFX = Clip("Rustle"));

        // music inside, and the sound of the rain kept outside
        GameObject speaker = Go("Music", Go("SpeakerStand", world.transform, -8, 0, -20).transform, 0, 3, 0);
        Sound(speaker, 0.8f);
        Add<Speaker>(speaker);
        GameObject outside = Go("OutsideSounds", world.transform, 0, 2, 13);
        // Centred at z 13, a unit box with a z scale of 26 reaches from the door at z 0 to z 26,
        // the end of the floor.
        outside.transform.localScale = new Vector3(20, 6, 26);
        Sound(Go("Traffic", outside.transform), 0.6f, "Traffic");
        // The square is measured against the camera's position.
        Add<SoundSquare>(outside, s => s.target = camGO.transform);

        menu.guiSkin = Skin();
        menu.pleaseWait = Tex("PleaseWait");
        menu.splashImages = Texs("Splash", 2);
        menu.fadeImage = Texs("Fade", 2);
        menu.centrePoint = Tex("CentrePoint", 16, 16);
    }

    // The game: the ball, club, bird, owl, HUD, in-game menu, scorecard and replay.
    public static void Base()
    {
        MainObject();
        // The ball starts at y -500, far from any course geometry.
        GameObject ball = Go("Ball", null, 0, -500, 0);
        // A unit sphere scaled by 0.56 has a radius of 0.28, the radius given to
        // DontGothroughThings below.
        ball.transform.localScale = Vector3.one * 0.56f;
        Rigidbody ballBody = Add<Rigidbody>(ball, r => { r.drag = 0.05f; r.angularDrag = 0.03f; });
        Add<SphereCollider>(ball, s => s.sharedMaterial = new PhysicMaterial("Ball") { dynamicFriction = 0.4f });
        Ren(Go("BallInner", ball.transform));
        GameObject electric = Go("Electric", ball.transform);
        // The ball's electric effect starts switched off.
        electric.active = false;
        Add<BallControl>(ball, b =>
        {
            b.electric = electric;
            b.rewindSFX = Sound(Go("RewindSFX", ball.transform));
            b.pipeSFX = Sound(Go("PipeSFX", ball.transform));
        });
        Add<DontGothroughThings>(ball, d => d.radius = 0.28f);

        // The opponent ball gets the ball's scale, collider and inner part, but no Rigidbody or
        // BallControl. It waits at y -2000.
        GameObject opp = Go("BallOppPrefab", null, 0, -2000, 0);
        opp.transform.localScale = Vector3.one * 0.56f;
        Add<SphereCollider>(opp);
        Ren(Go("BallInner", opp.transform));

        GameObject club = Go("Club");
        GameObject clubFX = Go("ClubFX", club.transform);
        Add<ClubControl>(club, c => c.clubFX = new[] { clubFX });
        Add<BirdFly>(Go("Bird"));
        GameObject owl = Go("Owl");
        // Gravity is off for the owl's body.
        Add<Rigidbody>(owl, r => r.useGravity = false);
        Add<SmoothMouseLook>(owl);
        Sound(owl);
        Add<OwlFly>(owl);
        GameObject after = Go("AfterTouch");
        Sound(after);
        Add<ParticleSystem>(Go("Particles", after.transform));
        Add<AfterTouch>(after);
        GameObject listener = Go("Listener");
        Add<AudioListener>(listener);
        Add<ListenerControl>(listener);
        // A testCourse of -1 is passed to LevelLoader.
        Add<LoadLevel>(Go("LevelLoader"), l => l.testCourse = -1);

        // the HUD
        GameObject hudGO = Go("HUD");
        GameHUD hud = hudGO.AddComponent<GameHUD>();
        GameObject gauges = Go("GaugePanel", hudGO.transform);
        hud.gaugePanel = gauges;
        // These sliders and the two buttons below have no receiver, and the sliders have no
        // function. The sliders go in as Power, Rewind, RewindCost, and the labels as HoleNum,
        // Par, Shot.
        hud.sliders = new[] { Slider("Power", gauges.transform, null, ""), Slider("Rewind", gauges.transform, null, ""), Slider("RewindCost", gauges.transform, null, "") };
        hud.labels = new[] { Label("HoleNum", gauges.transform), Label("Par", gauges.transform), Label("Shot", gauges.transform) };
        hud.debugLabel = Label("Debug", hudGO.transform);
        hud.birdOverlay = Go("BirdOverlay", hudGO.transform);
        hud.fadehookSlider = Slider("FadeHook", hudGO.transform, null, "");
        hud.playerNameLabel = Label("PlayerName", hudGO.transform);
        // The info overlay starts offset to x -400.
        GameObject overlay = Go("InfoOverlay", hudGO.transform, -400, 0, 0);
        hud.infoOverlayPanel = overlay;
        hud.infoLabel = Label("Info", overlay.transform);
        hud.camNumLabel = Label("CamNum", overlay.transform);
        hud.infoFadeStrip = Add<UISprite>(Go("InfoFadeStrip", hudGO.transform)).gameObject;
        // The no-chip label is the only one given text here.
        hud.noChip = Label("NoChip", hudGO.transform, "No chipping on the green").gameObject;
        Label("GameOverInfo", hudGO.transform);
        UIButton card = Button("ButtonCard", hudGO.transform, null, "ButtonCard");
        Keys(card);
        UIButton next = Button("ButtonNext", hudGO.transform, null, "ButtonNextHole");
        Keys(next);
        hud.guiSkin = Skin();
        hud.pleaseWait = Tex("PleaseWait");
        hud.fadeImage = Texs("Fade", 2);

        // the in-game menu: 0 main, 1 options, 2 controls
        GameObject menuGO = Go("InGameMenu");
        MenuInGame menu = menuGO.AddComponent<MenuInGame>();
        UIPanel main = Panel("MenuMain", menuGO.transform), options = Panel("MenuOptions", menuGO.transform), controls = Panel("MenuControls", menuGO.transform);
        menu.GUIPanels = new[] { main, options, controls };
        Transform p = main.transform;
        UIButton cont = Button("Continue", p, menuGO, "ButtonContinue");
        UIButton opts = Button("Options", p, menuGO, "ButtonOptions");
        menu.scorecardButton = Button("Scorecard", p, menuGO, "ButtonCardMenu");
        menu.scorecardButtonLabel = menu.scorecardButton.GetComponentInChildren<UILabel>();
        menu.restartButton = Button("Restart", p, menuGO, "ButtonRestart");
        menu.restartButtonLabel = menu.restartButton.GetComponentInChildren<UILabel>();
        UIButton ctrls = Button("Controls", p, menuGO, "ButtonControls");
        UIButton quit = Button("Quit", p, menuGO, "ButtonQuit");
        // The tab keys follow the buttons' order on the main panel.
        menu.btnTabs = new[] { Keys(cont), Keys(opts), Keys(menu.scorecardButton), Keys(menu.restartButton), Keys(ctrls), Keys(quit) };
        p = options.transform;
        (menu.sfxSlider, menu.sfxLabel) = Option("SFX", p, menuGO, "SFXUpdate");
        (menu.musicSlider, menu.musicLabel) = Option("Music", p, menuGO, "MusicUpdate");
        (menu.sensitivitySlider, menu.sensitivityLabel) = Option("Sensitivity", p, menuGO, "SensitivityUpdate");
        (menu.qualitySlider, menu.qualityLabel) = Option("Quality", p, menuGO, "QualityUpdate");
        (menu.effectsSlider, menu.effectsLabel) = Option("Effects", p, menuGO, "CameraEffectsUpdate");
        menu.checkboxInvertY = Check("InvertY", p, menuGO, "CheckInvertY");
        Button("Back", p, menuGO, "ButtonBack");
        UIButton back2 = Button("Back", controls.transform, menuGO, "ButtonBack");
        // One selected control per panel, in GUIPanels order: Continue, the SFX slider, and the
        // controls Back button.
        menu.selectedGOs = new[] { cont.gameObject, menu.sfxSlider.gameObject, back2.gameObject };

        // the scorecard: a panel a player
        GameObject cardGO = Go("Scorecard");
        Scorecard scorecard = cardGO.AddComponent<Scorecard>();
        for (int i = 0; i < 4; i++)
        {
            GameObject panel = Go("Panel" + i, cardGO.transform);
            Add<UISprite>(Go("Card", panel.transform));
            // Each player panel gets a par and a score label for each of holes 1 to 9, 18 in all.
            for (int h = 1; h <= 9; h++) { Label("p" + h, panel.transform); Label("s" + h, panel.transform); }
            Label("name", panel.transform);
            Label("score", panel.transform);
            panel.AddComponent<ScorecardPanel>();
        }
        // The close button messages the scorecard object, calling ButtonQuit.
        Button("ButtonClose", cardGO.transform, cardGO, "ButtonQuit");

        // last, so that the parts it starts have woken; the replay after it, so that the press that
        // ends a replay does not start the next
        Add<GameControl>(Go("GameControl"), g => { g.ball = ballBody; g.ballOpp = opp.transform; g.ballColours = Texs("BallColour", 4); });
        Add<ReplayManager>(Go("ReplayManager"));
    }

    // A plain hole: a fenced strip from the start at z 0 to the cup at z 6, a fairway between
    // grass on the left and water on the right, the green box before the cup and no fence
    // behind it, so that a ball hit too hard is lost.
    public static void Hole(int hole)
    {
        Add<Loader>(Go("Loader"));
        Transform course = Go("Course").transform;
        // c is half the cup opening and f half the fairway width. The fairway runs x -1.5 to 1.5
        // and stops at z 5.65. The left and right pieces flank a 0.7 by 0.7 gap from z 5.65 to
        // 6.35, and the far piece resumes at z 6.35.
        Vector3 cup = new Vector3(0, 0, 6);
        float c = 0.35f, f = 1.5f;
        Box("Fairway", course, new Vector3(-f, -1, -3), new Vector3(f, 0, cup.z - c), "Course");
        Box("FairwayLeft", course, new Vector3(-f, -1, cup.z - c), new Vector3(-c, 0, cup.z + c), "Course");
        Box("FairwayRight", course, new Vector3(c, -1, cup.z - c), new Vector3(f, 0, cup.z + c), "Course");
        Box("FairwayFar", course, new Vector3(-f, -1, cup.z + c), new Vector3(f, 0, 9), "Course");
        // Grass covers x -3 to -1.5 and water x 1.5 to 3, both the full length from z -3 to 9.
        Box("Grass", course, new Vector3(-3, -1, -3), new Vector3(-f, 0, 9), "Grass");
        Box("Water", course, new Vector3(f, -1, -3), new Vector3(3, 0, 9), "Water");
        // The cup box fills that gap lower down, its top at y -0.4, 0.4 below the surface.
        Box("Cup", course, new Vector3(-c, -1.4f, cup.z - c), new Vector3(c, -0.4f, cup.z + c), "Course");
        Box("WallLeft", course, new Vector3(-3.5f, -1, -3.5f), new Vector3(-3, 0.5f, 9.5f));
        Box("WallRight", course, new Vector3(3, -1, -3.5f), new Vector3(3.5f, 0.5f, 9.5f));
        Box("WallFront", course, new Vector3(-3.5f, -1, -3.5f), new Vector3(3.5f, 0.5f, -3));
        GameObject green = Go("GreenBox", course, 0, 0.5f, 3);
        // Scaled 6 by 1 by 1 at z 3, a unit box would span the full width between the walls, from
        // z 2.5 to 3.5.
        green.transform.localScale = new Vector3(6, 1, 1);
        Ren(green);
        Add<GreenAccess>(green);
        // The Hole and StartPoint markers are root objects. The hole marker sits at the cup 0.12
        // below the surface, and the start 1 above z 0.
        Go("Hole", null, cup.x, -0.12f, cup.z);
        Go("StartPoint", null, 0, 1, 0);

        // The camera starts behind and above the start, at z -6 and height 4.
        GameObject camGO = Go("Main Camera", null, 0, 4, -6);
        camGO.tag = "MainCamera";
        Add<Camera>(camGO);
        Add<VGCamera>(camGO);
        Effects(camGO);
        // The four fly-through points circle the course and are children of FlyThru in the order
        // P0 to P3.
        Transform fly = Go("FlyThru").transform;
        Go("P0", fly, 0, 10, -8);
        Go("P1", fly, 8, 7, 3);
        Go("P2", fly, 0, 6, 14);
        Go("P3", fly, -6, 5, 4);
        // The camera is passed on for the hole 8 sound square to measure against.
        CourseObjects(hole, course, camGO.transform);
    }

    // A marker whose position and x scale a freeze zone reads.
    static GameObject Zone(string name, Transform parent, float x, float z, float size)
    {
        GameObject go = Go(name, parent, x, 0.3f, z);
        go.transform.localScale = Vector3.one * size;
        return go;
    }

    // An invisible box volume of the given size.
    static GameObject Volume(string name, Transform parent, float x, float y, float z, Vector3 size)
    {
        GameObject go = Go(name, parent, x, y, z);
        go.transform.localScale = size;
        Ren(go);
        return go;
    }

    // The course objects of each hole, on the line from the start to the cup: hole 0 the
    // tutorial, hole 1 clean, holes 2-9 a couple of objects each.
    static void CourseObjects(int hole, Transform course, Transform cam)
    {
        // Hole 1, and any number not listed, gets no course objects.
        switch (hole)
        {
            case 0: // a camera tour once the ball has passed, and the rewind hint
                Add<TutorialFreeze>(Go("TutorialFreeze", course), t =>
                {
                    // The tutorial entry zone sits at z 2.5 with size 2. The two tour cameras look
                    // at z 3 and z 6.
                    t.entryObj = Zone("TutorialEntry", course, 0, 2.5f, 2);
                    t.camPositions = new[] { Go("TourCam0", course, 4, 6, 0).transform, Go("TourCam1", course, -4, 6, 9).transform };
                    t.camTargets = new[] { Go("TourTarget0", course, 0, 0, 3).transform, Go("TourTarget1", course, 0, 0, 6).transform };
                });
                Add<MidShotFreeze>(Go("MidShotFreeze", course), m => m.entryObj = Zone("MidShotEntry", course, 0, 4.5f, 1.5f));
                break;
            case 2: // a fan blowing across from the left, and a force killer before the cup
                // The fan stands at x -5, beyond the left wall, turned 90 about z.
                GameObject fan = Go("Fan", course, -5, 0.3f, 3);
                fan.transform.eulerAngles = new Vector3(0, 0, 90);
                Add<Fan>(fan, f => f.power = 0.01f);
                // A 3 by 0.5 volume at z 4.5 covers the fairway's width, x -1.5 to 1.5, just
                // before the cup.
                Add<ForceKiller>(Volume("ForceKiller", course, 0, 0.3f, 4.5f, new Vector3(3, 1, 0.5f)), k => k.kill = 0.3f);
                break;
            case 3: // a force field pushing on, and a spinner beside the line
                // The force field covers x -1.5 to 1.5 and z 1 to 3. The spinner sits 0.07 below
                // the surface, off the line at x 0.6.
                Add<ForceField>(Volume("ForceField", course, 0, 0.3f, 2, new Vector3(3, 1, 2)), f => f.power = 0.05f);
                GameObject spinner = Go("Spinner", course, 0.6f, -0.07f, 4.5f);
                spinner.transform.localScale = new Vector3(2, 1, 2);
                Add<Spinner>(spinner, sp => sp.power = 0.05f);
                break;
            case 4: // a turntable in the fairway
                // The turntable's top is at y 0.01, just above the fairway surface, over z 2 to 4.
                // With no positions it only turns, at 0.3 about y.
                GameObject table = Box("Turntable", course, new Vector3(-1.3f, -0.99f, 2), new Vector3(1.3f, 0.01f, 4)).gameObject;
                Add<MoveRotate>(table, m => { m.positions = new Vector3[0]; m.rotateSpeed = new Vector3(0, 0.3f, 0); });
                break;
            case 5: // a carpet that flips across the line, and a log moving to and fro behind it
                // The carpet runs from x -0.3 on the line to x 2.1, past the water's edge, from z
                // 2.85 to 3.15.
                Add<RotateCarpet>(Box("Carpet", course, new Vector3(-0.3f, 0, 2.85f), new Vector3(2.1f, 0.5f, 3.15f)).gameObject,
                    c => { c.flipPause = 2; c.flipPingPong = true; });
                GameObject log = Box("Log", course, new Vector3(-0.3f, 0, 4.85f), new Vector3(0.3f, 0.5f, 5.15f)).gameObject;
                // The log moves between x -1 and x 1 at z 5, at speed 0.2.
                Add<MoveRotate>(log, m => { m.positions = new[] { new Vector3(-1, 0.25f, 5), new Vector3(1, 0.25f, 5) }; m.moveSpeed = 0.2f; });
                break;
            case 6: // a free-stroke hole on the line, and a pipe before the cup
                GameObject fs = Go("FSHole", course, 0, 0, 3);
                Ren(Go("Number", fs.transform, 0, 1, 0));
                // A 1.4 by 0.3 by 1.4 blocker sits over the free-stroke hole, with its own silent
                // sound source.
                Sound(Add<BoxCollider>(Go("Blocker", fs.transform, 0, 0.15f, 0), b => b.size = new Vector3(1.4f, 0.3f, 1.4f)).gameObject);
                Go("HoleNull", fs.transform);
                // Ten number textures, Number0 to Number9, go to the free-stroke hole.
                Add<FSHole>(fs, f => f.numbers = Texs("Number", 10));
                // The pipe floor is tagged Metal and rises 0.01 above the surface, from z 4.5 to
                // 5.5.
                Box("PipeFloor", course, new Vector3(-0.5f, -0.99f, 4.5f), new Vector3(0.5f, 0.01f, 5.5f)).tag = "Metal";
                Add<PipeSFX>(Go("Pipe", course, 0, 0.3f, 5));
                break;
            case 7: // the camera holds its view while the ball crosses the middle
                Add<CameraFreeze>(Go("CameraFreeze", course), c =>
                {
                    // The entry zone is at z 3 with size 2, and the frozen view looks from (3, 3,
                    // 3) at (0, 0, 3).
                    c.entryObj = Zone("CameraFreezeEntry", course, 0, 3, 2);
                    c.camPosition = Go("FreezeCam", course, 3, 3, 3).transform;
                    c.camTarget = Go("FreezeTarget", course, 0, 0, 3).transform;
                });
                break;
            case 8: // music from a speaker, birdsong heard only near the cup, and a lamp
                // The speaker's source sits 2 above its stand at (-2.5, 0, 7).
                GameObject speaker = Go("AudioSource", Go("SpeakerStand", course, -2.5f, 0, 7).transform, 0, 2, 0);
                Sound(speaker, 0.8f);
                Add<Speaker>(speaker);
                GameObject square = Go("BirdSquare", course, 0, 3, 7);
                // Centred at z 7 and scaled 5 deep, a unit box would span z 4.5 to 9.5, taking in
                // the cup at z 6.
                square.transform.localScale = new Vector3(7, 6, 5);
                Sound(Go("Birds", square.transform), 0.5f, "Birds");
                Add<SoundSquare>(square, q => q.target = cam);
                GameObject lamp = Go("Lamp", course, 2.5f, 3, 6);
                Add<Light>(lamp);
                Add<AnimateLight>(lamp, a => a.duration = 2);
                break;
            case 9: // a rippling pond and a duck bobbing on it
                // The pond lies over the water strip at x 2.25. Its flat quad, 1 wide and 6 long,
                // covers z 1 to 7.
                GameObject pond = Go("Pond", course, 2.25f, 0.05f, 4);
                Add<MeshFilter>(pond, m => m.sharedMesh = new Mesh { vertices = new[] { new Vector3(-0.5f, 0, -3), new Vector3(0.5f, 0, -3), new Vector3(-0.5f, 0, 3), new Vector3(0.5f, 0, 3) }, triangles = new[] { 0, 2, 1, 2, 3, 1 } });
                Add<SinusCurveModifier>(pond, c => c.scale = 0.05f);
                // The duck starts at the pond's centre, 0.2 up.
                Add<SmoothRandomPosition>(Go("Duck", course, 2.25f, 0.2f, 4), d => d.range = new Vector3(0.5f, 0.05f, 1));
                break;
        }
    }
}
