/*
 * Runs the front-end scene. OnGUI draws the splash sequence and the screen fades. Update follows
 * the camera's position to open and close a door, raise and lower a bank of TV screens, and start
 * a leaflet animation. A crosshair raycast picks a TV, and the camera then flies into that screen
 * and shows its UI panel. menuState is the shared mode (-1 screens down, 0 idle, 1 flying in, 2
 * viewing, 3 flying out, 4 quit or info dialog), and menuActive indexes GUIPanels, selectedGOs,
 * menuRenderers and menuCams alike. Picking screen 0 runs chairState through a sit-down, a fade
 * and a fisheye warp that end in LoadGame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Menu : MonoBehaviour 
{
	//editor setup
	public GUISkin guiSkin;
	public bool skipToMenu = false;
	public Transform focusNull;
	public Transform door;
	public AudioClip[] doorSoundClips;
	public AudioSource insideRainSound;
	public Animation machineAnim;
	public Animation machineLeaderboardsAnim;
	public AudioSource machineSound;
	public UIPanel[] GUIPanels;
	public GameObject[] selectedGOs;
	public UICheckbox checkboxMusic;
	public UICheckbox checkboxSFX;
	public UISlider sfxSlider;
	public UILabel sfxLabel;
	public UISlider musicSlider;
	public UILabel musicLabel;
	public UISlider sensitivitySlider;
	public UILabel sensitivityLabel;
	public UISlider qualitySlider;
	public UILabel qualityLabel;
	public UISlider effectsSlider;
	public UILabel effectsLabel;
	public UICheckbox checkboxCameraFX;
	public UICheckbox checkboxInvertY;
	public UICheckbox checkboxTutorial;
	public UILabel courseListLabel;
	public GameObject courseListSprite;
	public UIPopupList courseListPopup;
	public UIPopupList holeListPopup;
	public UILabel infoLabel;
	public Transform neverAgainButton;
	public Transform restartCourseBtn;
	public UILabel playContinueLabel;
	public UILabel playerTotalLabel;
	public UILabel[] playerNames;
	public GameObject[] playerNameGOs;
	public UIButtonKeys btnSingleHole;
	public UIButtonKeys btnPlayContinue;
	public UIButtonKeys btnRestart;
	public UILabel courseInfoLabel;
	public Texture2D pleaseWait;
	public Texture2D[] menuImages;
	public Texture2D[] helpImages;
	public GameObject[] TVs;
	public Transform camSitNull;
	public Animation chairAnim;
	public GameObject electric;
	
	//private
		//menu screens
	const int CAMPAIGN_HOLE = 1;
	const int PLAYER_INPUTS = 2;
	const int OPTIONS = 3;
	const int INFO = 4;
	const int STEAM_CONTROLS = 5;
	const int HOLE_CHOOSER = 8;
	const int CONTROLS = 9;
		//objects and classes
	_Main main;
	Transform cam;
	CameraFX cameraFX;
	LeaderboardPanel leaderboardPanel;
	Leaflet leaflet;
	Transform player;
	FPSCameraControl fpsCameraControl;
	FPSInputController fpsInputController;
	CharacterMotor fpsCharacterController;
	SmoothMouseLook smoothMouseLook;
	Fisheye fishEye;
	AudioSource doorSound;
	AudioSource sitSound;
	List<Renderer> menuRenderers = new List<Renderer>();
	List<Renderer> menuHighlights = new List<Renderer>();
	List<Transform> menuCams = new List<Transform>();
	List<Transform> electricComps;
		//numbers
	int doorState = 0;
	int focusState = 0;
	int machineState = 0;
	int chairState = 0;
	int leafletState = 0;
		//bool
	public Texture2D centrePoint;
	bool initGUI = false;
	int guiPanelActive = -1; // bitwise
	bool courseListActive = false;
	bool courseListReady = false;
	/// <summary>
	/// Indexed by the QLT option 0–4; QualityUpdate maps the slider with floor(val*4), so only a
	/// slider value of exactly 1 reaches "Splendid".
	/// </summary>
	List<string> qualityNames = new List<string>{"Simple","Satisfactory","Reasonable","Pleasing","Splendid"};
	/// <summary>
	/// Indexed by the FX option 0–2 through floor(val*2).
	/// </summary>
	List<string> effectsNames = new List<string>{"Off","Medium","High"};
	GUIStyle textMED;
		//states
	int menuRO = -1;
	int menuActive = -1;
	/// <summary>
	/// -1 screens lowered, 0 idle and picking, 1 flying in, 2 viewing a panel, 3 flying out, 4
	/// modal quit or info; prevMenuState keeps the value to return to after a modal closes.
	/// </summary>
	int menuState = -1;
	int prevMenuState = -1;
	/// <summary>
	/// Alpha of the please-wait image, raised by FadeToGame and never lowered.
	/// </summary>
	float pwFadeTime = 0;
	bool fadeToGame = false;
	bool beenInside = false;
		//debug
	int debugHole = -1;
		//cam
	float menuCamTimer = 0;
	float menuCamSpeed = 0;
	Vector3 camStartPos;
	Quaternion camStartRot;
	Vector3 camEndPos;
	Quaternion camEndRot;
		//sounds
	Speaker[] speakers;
	AudioSource[] sfxSources;
	/// <summary>
	/// Runs parallel to sfxSources and holds each source's volume as found in Awake, so SetSFX
	/// scales from these bases and repeated changes don't compound.
	/// </summary>
	List<float> sfxVolumes;
	float sfxVolume;
	SoundSquare[] soundSquares;
	float inputSensitivity = 1;
	/// <summary>
	/// Base look and walk speeds captured in Awake; SetSensitivity multiplies the look pair instead
	/// of the live values, so calling it twice gives the same result.
	/// </summary>
	Vector2 smlSensitivity;
	Vector3 walkSensitivity;
	CharacterMotorMovement movement;
		//splash
	public Texture2D[] splashImages;
	int splashIndex = 0;
	float splashHoldTime = 1.5f;
	/// <summary>
	/// 1 fading in, 0 holding, -1 fading out, -2 a blank gap before the next image;
	/// CueNextSplashImage steps it down.
	/// </summary>
	int splashFade = 0;
	float splashFadeTimer = 0;
	bool splashActive = false;
	bool fadeRain = false;
	/// <summary>
	/// Starts below zero so the listener stays silent for a moment; at 0.02 per second in
	/// FadeImages it reaches 0 after 2.5 s.
	/// </summary>
	float fadeRainTimer = -0.05f;
		//fades
	public Texture2D[] fadeImage;
	int fadeMode = 0;
	float fadeTime = 0;
	float fadeSpeed = 0;
	int fadeImageNum = 0;

	/// <summary>
	/// Returns the first _Main for which IsTheMain() is true; if none is, the last one found is
	/// returned, and null when there are none.
	/// </summary>
	public virtual _Main GetMain()
	{
		_Main main = null;
		_Main[] mains = (_Main[]) FindObjectsOfType(typeof(_Main)); foreach(_Main m in mains) { main = m; if (main.IsTheMain()) break; }
		return main;
	}
	
	public virtual void Awake () 
	{
		//get main
		main = GetMain();
		// The int overload of Random.Range excludes its upper bound, so the index stays within
		// 0..music.Length-1.
		_Main.musicTrack = Random.Range(0,main.music.Length);
		
			// set-up
		leaderboardPanel = (LeaderboardPanel) FindObjectOfType(typeof(LeaderboardPanel));
		cameraFX = (CameraFX) FindObjectOfType(typeof(CameraFX));
		cam = Camera.main.transform;	
		fpsCameraControl = (FPSCameraControl) FindObjectOfType(typeof(FPSCameraControl));
		fpsInputController = (FPSInputController) FindObjectOfType(typeof(FPSInputController));
		fpsCharacterController = (CharacterMotor) FindObjectOfType(typeof(CharacterMotor));		
		smoothMouseLook = (SmoothMouseLook) FindObjectOfType(typeof(SmoothMouseLook));
		fishEye = (Fisheye) FindObjectOfType(typeof(Fisheye));
		leaflet = (Leaflet) FindObjectOfType(typeof(Leaflet));
		
		// Once a game has been loaded, LoadGame clears showSplash, so coming back to this scene
		// skips the splash.
		if (!_Main.showSplash) skipToMenu = true;
		
		//set valid position for player
		player = GameObject.Find("Player").transform;
		Vector3 pos = player.position;
		// -18 puts the player inside, between the door's far trigger at -12 and the screen trigger
		// at -21; 18 puts them outside, one unit short of the leaflet trigger at z<17.
		pos.z = skipToMenu?-18:18;
		player.position = pos;
		
		//make unique material per TV
		menuRenderers = new List<Renderer>();
		menuHighlights = new List<Renderer>();
		menuCams = new List<Transform>();
		foreach(GameObject go in TVs)
		{
			Renderer renderer = (Renderer) go.GetComponent(typeof(Renderer));
			GameObject camGO = GameObject.Find(go.name+"/CamPos");
			GameObject highlightGO = GameObject.Find(go.name+"/TubeScreenHighlight");
			Renderer highlight = (Renderer) highlightGO.GetComponent(typeof(Renderer));
			// Highlights start hidden; MenuSelect shows only the one under the crosshair.
			highlight.gameObject.active = false;
			menuRenderers.Add(renderer);
			menuHighlights.Add(highlight);
			menuCams.Add(camGO.transform);
		}

		//doorway
		doorSound = (AudioSource) door.gameObject.GetComponent(typeof(AudioSource));
		
		//cam sit
		sitSound = (AudioSource) camSitNull.gameObject.GetComponent(typeof(AudioSource));

		//inside rain
		insideRainSound.volume = 0;

		// The source on an object named "Music" is nulled in sfxSources, but its volume is still
		// added, so both lists keep the same indices and SetSFX skips it; insideRainSound was
		// zeroed above, so its stored base is 0.
		int c = 0;
		sfxSources = (AudioSource[]) FindObjectsOfType(typeof(AudioSource));
		sfxVolumes = new List<float>();
		foreach(AudioSource source in sfxSources) 
		{
			sfxVolumes.Add(source.volume);
			if (source.gameObject.name == "Music") sfxSources[c] = null;
			c++;
		}
		speakers = (Speaker[]) FindObjectsOfType(typeof(Speaker));
		soundSquares = (SoundSquare[]) FindObjectsOfType(typeof(SoundSquare));
		smlSensitivity = new Vector2(smoothMouseLook.sensitivityX,smoothMouseLook.sensitivityY);
		movement = fpsCharacterController.movement as CharacterMotorMovement;
		walkSensitivity = new Vector3(movement.maxSidewaysSpeed,movement.maxBackwardsSpeed,movement.maxForwardSpeed);
		
		//leadboards
		Invoke("RewindAnim",1);
		Screen.lockCursor = true;

		//electric circus
		electricComps = new List<Transform>(electric.GetComponentsInChildren<Transform>());
		SetElectric(false);
		
		//splash
		if (skipToMenu) 
		{
			AudioListener.volume = 0;
			SetFade(2,30,1);
			Invoke("BeginStartFade",1);
			beenInside = true;
		}
		else 
		{
			// Fade image 0 is held until the splash begins two seconds later.
			Invoke("StartSplash",2);
			SetFade(2,30,0);
		}
		
		
	}
	
	public virtual void Start () 
	{
		//init values
		AudioListener.volume = !skipToMenu?0:(float)_Main.options[(int)_Main.OPS.SFX] * 0.01f;
		cameraFX.UpdateFX(_Main.options[(int)_Main.OPS.FX]);
		fishEye.enabled = false;
		// The mode resets to campaign on each load of this scene, before InitGUI builds
		// courseInfoLabel, so the label shows campaign progress instead of a single-hole pick.
		_Main.gameMode = "course";
		InitGUI();
		
		SetSensitivity();
		
		// A 0–1 fraction used by SetSFX and by the rain volume in Door.
		sfxVolume = (float) _Main.options[(int)_Main.OPS.SFX] / 100;
		SetSFX();
	}

	public virtual void BeginStartFade()
	{
		// A speed of 5 gives 0.1 per second in Fade, about ten seconds to clear; fadeRain lets the
		// listener volume rise as the image clears.
		SetFade(-1,5,1);
		fadeRain = true;
	}
	
	public virtual void InitGUI() 
	{
		//values
		checkboxTutorial.isChecked = _Main.options[(int)_Main.OPS.TUT]==1;
		checkboxInvertY.isChecked = _Main.options[(int)_Main.OPS.INY]==1;
		//get rid of all GUIPanels
		foreach(UIPanel panel in GUIPanels) if (panel) panel.gameObject.SetActiveRecursively(false);
		//set property on player total
		playerTotalLabel.text = _Main.playerTotal+" player"+(_Main.playerTotal>1?"s":"");
		courseInfoLabel.text = _Main.courseNames[_Main.courseNum] + "\nHole " + (_Main.gameMode ==  "single" ? _Main.singleHoleNum : _Main.holeNums[_Main.courseNum]);
		initGUI = true;
	}

	public virtual void ActivateGUI() 
	{
		// Non-Steam builds open the CONTROLS panel (9) in place of index 5, so menuActive holds 9
		// while it is open; DeactivateGUI maps it back.
		if (menuActive == STEAM_CONTROLS && !_Main.steamBuild) menuActive = CONTROLS;
		GUIPanels[menuActive].gameObject.SetActiveRecursively(true);
		if (menuActive == CAMPAIGN_HOLE) {
			// The course list stays hidden, and ToggleCourses ignores input until ReadyCourseList
			// runs one second later.
			courseListLabel.gameObject.active = courseListSprite.active = false;
			courseListReady = false;	
			Invoke("ReadyCourseList",1);
			courseListPopup.items = _Main.courseNames;
			courseListPopup.selection = _Main.courseNames[_Main.courseNum];
			SetupCourses();
		}
		if (menuActive == PLAYER_INPUTS) ShowPlayerInputs();
		else if (menuActive == OPTIONS) {
			//set start values
			float vst = (float) _Main.options[(int)_Main.OPS.SFX] / 100;
			sfxSlider.sliderValue = vst;
			sfxLabel.text = vst.ToString("f2");
			float mst = (float) _Main.options[(int)_Main.OPS.MST] / 100;
			musicSlider.sliderValue = mst;
			musicLabel.text = mst.ToString("f2");
			float sst = (float) _Main.options[(int)_Main.OPS.SIT] / 100;
			sensitivitySlider.sliderValue = sst;
			sensitivityLabel.text = sst.ToString("f2");
			// QLT 0–4 times 0.25 spans the slider from 0 to 1; for example 3 gives 0.75 and
			// "Pleasing". FX 0–2 times 0.5; 2 gives 1.0 and "High".
			qualitySlider.sliderValue = (float) _Main.options[(int)_Main.OPS.QLT] * 0.25f;
			qualityLabel.text = (string) qualityNames[_Main.options[(int)_Main.OPS.QLT]];
			effectsSlider.sliderValue = (float) _Main.options[(int)_Main.OPS.FX] * 0.5f;
			effectsLabel.text = (string) effectsNames[_Main.options[(int)_Main.OPS.FX]];
		}
		else if (menuActive == STEAM_CONTROLS)
		{
			leaderboardPanel.OpenPanel();
		}
		else if (menuActive == HOLE_CHOOSER)
		{
			List<string> s = new List<string>();
			// A course with 9 holes yields "Hole 1" to "Hole 9", and the selection shows the saved
			// campaign hole.
			int max = (int) _Main.holeTotals[_Main.courseNum];
			for (int i=1; i<=max; i++) s.Add("Hole "+i); 
			holeListPopup.items = s;
			holeListPopup.selection = "Hole " + _Main.holeNums[_Main.courseNum];
		}
		// select UI
		UICamera.selectedObject = selectedGOs[menuActive];
	}
	
	public virtual void DeactivateGUI()
	{
		// Also rebuilds the two labels that IntoScreen blanked, and reapplies sensitivity in case
		// the options panel changed it.
		GUIPanels[menuActive].gameObject.SetActiveRecursively(false);
		//restart player info
		playerTotalLabel.text = _Main.playerTotal+" player"+(_Main.playerTotal>1?"s":"");
		courseInfoLabel.text = _Main.courseNames[_Main.courseNum] + "\nHole " + (_Main.gameMode ==  "single" ? _Main.singleHoleNum : _Main.holeNums[_Main.courseNum]);
		SetSensitivity();
		// Restores the logical id after a CONTROLS panel closes, so the rest of the code only sees
		// STEAM_CONTROLS.
		if (menuActive == CONTROLS) menuActive = STEAM_CONTROLS;
	}
	
	
	/* 
	 * UI CALLBACK FUNCTIONS 
	 */
	 
	public virtual void ReadyCourseList() { courseListReady = true; }
	
	public virtual void ShowPlayerInputs()
	{
		// Entry 0 is never toggled; with two players entry 1 is shown and entries 2 and 3 are
		// hidden.
		for (int i=1; i<=3; i++) playerNameGOs[i].SetActiveRecursively(i<_Main.playerTotal);
	}
	
	public virtual void SetupCourses()
	{
		// show restart button
		restartCourseBtn.gameObject.SetActiveRecursively(false);
		playContinueLabel.text = "Play Course";
		btnPlayContinue.selectOnUp = btnSingleHole;
		btnSingleHole.selectOnDown = btnPlayContinue;
		if (_Main.gameMode == "course" && _Main.playerTotal == 1 && _Main.holeNums[_Main.courseNum] > 1)
		{
			restartCourseBtn.gameObject.SetActiveRecursively(true);
			playContinueLabel.text = "Continue Course";
			btnPlayContinue.selectOnUp = btnRestart;
			btnSingleHole.selectOnDown = btnRestart;
		}
	}
	
	public virtual void ButtonBack(bool val)
	{
		// This check runs before menuActive changes, so a "single" mode set from the hole chooser
		// survives the return through the campaign panel.
		if (menuActive == CAMPAIGN_HOLE) _Main.gameMode = "course";
		if (menuActive == STEAM_CONTROLS || menuActive == CONTROLS)
		{
			DeactivateGUI();
			menuActive = INFO;
			ActivateGUI();
		}
		else if (menuActive == HOLE_CHOOSER)
		{
			DeactivateGUI();
			menuActive = CAMPAIGN_HOLE;
			ActivateGUI();
			// Reached after ButtonPlayHole, so picking a hole closes the screen at once; other
			// backs from the chooser stay on the campaign panel.
			if (_Main.gameMode == "single") OutFromScreen();
		}
		else OutFromScreen();
	}
	
	public virtual void ButtonControls(bool val)
	{
		DeactivateGUI();
		menuActive = STEAM_CONTROLS;
		ActivateGUI();
	}
	
	public virtual void ButtonPlayersOK(bool val)
	{
		// Empty name fields keep the previously stored name; playerNames needs four entries.
		for (int i=0; i<=3; i++) if (playerNames[i].text.Length > 0) _Main.playerNames[i] = playerNames[i].text;
		OutFromScreen();
	}

	public virtual void CheckTutorial(bool val) 
	{
		if (!initGUI) return;
		
		print("tutorial : " + val);
		
		main.ChangeOption((int)_Main.OPS.TUT,val?1:0);
	}
	
	public virtual void SFXUpdate(float val) 
	{
		if (!initGUI) return;
		sfxLabel.text = val.ToString("f2");
		// Stores the slider as a rounded percentage, for example 0.456 becomes 46.
		main.ChangeOption((int)_Main.OPS.SFX,(int) Mathf.Round(val * 100));
		sfxVolume = val;
		SetSFX();
	}
	
	public virtual void MusicUpdate(float val) 
	{
		if (!initGUI) return;
		musicLabel.text = val.ToString("f2");
		// SetMusic has each Speaker reapply its volume after the new value is stored.
		main.ChangeOption((int)_Main.OPS.MST,(int) Mathf.Round(val * 100));
		SetMusic();
	}
	
	public virtual void CheckCameraFX(bool val)
	{
		if (!initGUI) return;
	}
	
	public virtual void ToggleCourses(bool val)
	{
		if (!initGUI) return;
		if (!courseListReady) return;
		courseListActive = val;
		courseListLabel.gameObject.active = courseListActive;
		// The label is drawn with depth 51 while the list is open and 6 when closed, which sets
		// its order among other widgets.
		courseListLabel.depth = courseListActive ? 51 : 6;
		courseListSprite.active = courseListActive;
	}
	
	public virtual void CourseListUpdate(string val) 
	{
		// The popup's items are courseNames, so the selected text's index is the course number.
		int index = _Main.courseNames.IndexOf(val);
		_Main.courseNum = index;
		SetupCourses();
	}
	
	public virtual void ButtonRestartCourse(bool val) 
	{
		// Resets saved campaign progress to hole 1 and restores the layout SetupCourses gives when
		// there is no progress.
		_Main.holeNums[_Main.courseNum] = 1;
		restartCourseBtn.gameObject.SetActiveRecursively(false);
		playContinueLabel.text = "Play Course";
		btnPlayContinue.selectOnUp = btnSingleHole;
		btnSingleHole.selectOnDown = btnPlayContinue;
	}
	
	public virtual void ButtonChooseHole(bool val)
	{
		DeactivateGUI();
		menuActive = HOLE_CHOOSER;
		ActivateGUI();
	}
	
	public virtual void ChooseHoleUpdate(string val)
	{
		// "Hole 7" yields Substring(5,1) = "7", so singleHoleNum becomes 7.
		int i = int.Parse(val.Substring(5,1));
		_Main.singleHoleNum = i;
	}

	public virtual void ButtonPlayHole(bool val)
	{
		// Set before ButtonBack so its hole-chooser branch leaves the screen.
		_Main.gameMode = "single";
		ButtonBack(true);
	}
	
	public virtual void PlayerTotalUpdate(string val)
	{
		// Reads the leading digit of the popup text, for example "3 players" gives 3.
		_Main.playerTotal = int.Parse(val.Substring(0,1));
		ShowPlayerInputs();
	}
	
	public virtual void SensitivityUpdate(float val)
	{
		if (!initGUI) return;
		sensitivityLabel.text = val.ToString("f2");
		// Only stores the value; it takes effect when DeactivateGUI calls SetSensitivity.
		main.ChangeOption((int)_Main.OPS.SIT,(int) Mathf.Round(val * 100));
	}
	
	public virtual void SetSensitivity()
	{
		// Option 50 gives a multiplier of 1.0, 0 gives 0.25 and 100 gives 1.75.
		inputSensitivity = 1 + ((float)_Main.options[(int)_Main.OPS.SIT]-50) * 0.015f;
		smoothMouseLook.sensitivityX = smlSensitivity.x * inputSensitivity;
		smoothMouseLook.sensitivityY = smlSensitivity.y * inputSensitivity;
		smoothMouseLook.invertY = _Main.options[(int)_Main.OPS.INY]==1;
	}
	
	public virtual void QualityUpdate(float val)
	{
		if (!initGUI) return;
		// Slider 0.6 gives floor(2.4) = 2, "Reasonable".
		int i = (int)Mathf.Floor(val * 4);
		qualityLabel.text = qualityNames[i];
		main.ChangeOption((int)_Main.OPS.QLT,i);
	}
	
	public virtual void CameraEffectsUpdate(float val)
	{
		if (!initGUI) return;
		// Slider 0.4 gives 0 "Off", 0.5 gives 1 "Medium" and 1.0 gives 2 "High"; the camera effect
		// changes at once.
		int i = (int)Mathf.Floor(val * 2);
		effectsLabel.text = effectsNames[i];
		main.ChangeOption((int)_Main.OPS.FX,i);
		cameraFX.UpdateFX(i);
	}
	
	public virtual void CheckInvertY(bool val) 
	{
		if (!initGUI) return;
		
		print("invert Y : " + val);
		
		main.ChangeOption((int)_Main.OPS.INY,val?1:0);
	}
	
	public virtual void ButtonQuitOK(bool val) { CloseQuit(true); }
	
	public virtual void ButtonQuitCancel(bool val) { CloseQuit(false); }
	
	public virtual void ButtonInfoOK(bool val) { CloseInfo(false); }
	
	/*
	 * METHODS
	 */
	 
	public virtual void RewindAnim()
	{
		// Playing at speed -1 runs the raise animations backwards to their lowered pose.
		machineAnim["TubeTVs01"].speed = -1;
		machineAnim.Play();
		machineLeaderboardsAnim["HStv"].speed = -1;
		machineLeaderboardsAnim.Play();
	}
	
	public virtual void OnGUI()
	{
		Vector2 mid = new Vector2(Screen.width*0.5f,Screen.height*0.5f);
		// The crosshair is drawn only while idle and picking screens.
		if (menuState == 0) GUI.Label(new Rect(mid.x-centrePoint.width*0.5f,mid.y-centrePoint.height*0.5f,centrePoint.width,centrePoint.height),centrePoint);
		if (debugHole >= 0) GUI.Label(new Rect(10,10,100,20),"Course: "+debugHole);
		// Later draws cover earlier ones, so the splash sits over the fade and the please-wait
		// image over both.
		if (fadeMode != 0) Fade();
		if (splashActive) FadeImages(splashImages);
		if (fadeToGame) FadeToGame();
	}
	
	public virtual void Update () 
	{
		// These checks all read the camera position each frame; Escape opens the quit dialog only
		// when no fly-in, panel or dialog is active.
		CheckLeaflet();
		Door();
		Machine();
		Focus();
		Chair();
		MenuSelect();
		if (_Main.debug) CourseSelectDebug();
		if (menuState <= 0 && Input.GetButtonDown("BtnEscape")) OpenQuit();
	}
	
	public virtual void CourseSelectDebug() 
	{
		for(int i=0;i<=9;i++) if (Input.GetKeyDown(i.ToString())) debugHole = i;
	}

	public virtual void LoadGame() 
	{
		// -1 matches no branch in Chair, so no chair stage runs after the load starts.
		chairState = -1;
		_Main.showSplash = false;
		// Hole priority: a single-hole pick, else hole 1 for multiplayer, else hole 0 when the
		// tutorial option is on and the first course is at hole 1, else saved progress; debugHole
		// overrides all of them.
		_Main.holeNum = _Main.holeNums[_Main.courseNum];
		//tutorial check
		if (_Main.gameMode == "single") _Main.holeNum = _Main.singleHoleNum;
		else if (_Main.playerTotal > 1) _Main.holeNum = 1;
		else if (_Main.courseNum == 0 && _Main.holeNum == 1 && _Main.options[(int)_Main.OPS.TUT]==1) _Main.holeNum = 0;
		if (debugHole >= 0) _Main.holeNum = debugHole;
		//score card stuff
		if (_Main.gameMode == "course" && _Main.playerTotal == 1) main.LoadCard();
		else if (_Main.gameMode == "course" && _Main.playerTotal > 1) main.ClearAllCards();
		//combined stuff
		main.SaveProfile();
		main.LoadLevel("BaseScene");
	}

	
	public virtual void IntoScreen(int i) 
	{
		// menuImages 0–5 are the idle screen images; 6 and 7 are shown while a screen is open.
		menuRenderers[i].materials[2].mainTexture = i==1 ? menuImages[7] : menuImages[6];
		menuHighlights[i].gameObject.active = false;
		menuActive = i;
		// The opened panel replaces these labels, and DeactivateGUI rebuilds them.
		if (menuActive == CAMPAIGN_HOLE) courseInfoLabel.text = string.Empty;
		if (menuActive == PLAYER_INPUTS) playerTotalLabel.text = string.Empty;
		menuState = 1;
		menuCamTimer = 0;
		DisableControl();
		//CAM LOCK
		camStartPos = cam.position;
		camStartRot = cam.rotation;
		camEndPos = (Vector3)menuCams[menuActive].position;
		camEndRot = (Quaternion)menuCams[menuActive].rotation;
		// Gives about 4 units per second: an 8-unit trip makes the speed 0.5, so the timer reaches
		// 1 in 2 s.
		menuCamSpeed = 4 / Vector3.Distance(camStartPos,camEndPos);
	}

	public virtual void OutFromScreen() 
	{
		// Must run while menuActive still names the open panel; the texture line below also reads
		// it.
		DeactivateGUI();
		menuRenderers[menuActive].materials[2].mainTexture = menuImages[menuActive];
		menuActive = menuRO = -1;
		menuState = 3;
		menuCamTimer = 0;
		//CAM LOCK
		camEndPos = camStartPos;
		camEndRot = camStartRot;
		camStartPos = cam.position;
		camStartRot = cam.rotation;
		//lock mouse
		Screen.lockCursor = true;
	}

	public virtual void OpenInfo()
	{
		// Moves the button 1000 units down, out of the panel's view.
		Vector3 pos = neverAgainButton.position;
		pos.y = -1000;
		neverAgainButton.position = pos;
		// A newer version takes precedence; otherwise a message index above the last one seen
		// shows that message once. When neither applies, nothing opens.
		if ((float) main.GetLoadedInfo((int)_Main.ENDPOINTS.VER) > _Main.version)
		{
			infoLabel.text = "A new version of the game is out.\n\nGo to game-updates.example/update\nto download the latest version.";
			_Main.versionDisplays++;
			main.SaveProfile();
		}
		else if ((float) main.GetLoadedInfo((int)_Main.ENDPOINTS.IDX) > _Main.infoIndex)
		{
			infoLabel.text = (string) main.GetLoadedInfo((int)_Main.ENDPOINTS.MSG);
			// The loaded value arrives boxed as a float, so it is unboxed to float and then
			// truncated to int.
			_Main.infoIndex = (int) (float) main.GetLoadedInfo((int)_Main.ENDPOINTS.IDX);
			main.SaveProfile();
		}
		else return;
		prevMenuState = menuState;
		menuState = 4;
		Screen.lockCursor = false;
		menuActive = 7;
		DisableControl();
		ActivateGUI();
	}
	
	public virtual void CloseInfo(bool na) 
	{
		DeactivateGUI();
		// Returns to whatever state was active when the dialog opened, for example 0 when opened
		// while idle.
		menuState = prevMenuState;
		Screen.lockCursor = true;
		EnableControl();
	}

	public virtual void OpenQuit()
	{
		prevMenuState = menuState;
		menuState = 4;
		Screen.lockCursor = false;
		menuActive = 6;
		DisableControl();
		ActivateGUI();
	}
	
	public virtual void CloseQuit(bool q) 
	{
		DeactivateGUI();
		menuState = prevMenuState;
		Screen.lockCursor = true;
		if (q) {
			// Starts a fade to image 0 at 0.125 per second; the application quits after 5 s, and
			// controls stay disabled meanwhile.
			SetFade(1,4,0);
			Invoke("QuitGame",5);
		}
		else EnableControl();
	}

	public virtual void QuitGame() 
	{
		print("QUIT GAME");
		Application.Quit();
	}

	public virtual void MenuSelect()
	{
		if (menuState == 0) // idle state : watching
		{
			RaycastHit hit = new RaycastHit();
			Vector3 screenPoint = new Vector3(Screen.width*0.5f,Screen.height*0.5f, 0);
			if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit)) {
			    GameObject go = hit.collider.gameObject;
				if (go.tag == "TV") 
				{
					// "TubeScreens" maps to index 5; other names contribute characters 10–11,
					// minus one, so "03" there gives 2.
					int menuNum = go.name == "TubeScreens" ? 5 : int.Parse(go.name.Substring(10,2))-1;
					if (menuRO >= 0 && menuRO != menuNum) menuHighlights[menuRO].gameObject.active = false;
				   	menuRO = menuNum;
				   	// The chair screen highlights only while the chair hasn't been used, so it can
				   	// be picked once.
				   	if ((menuRO == 0 && chairState == 0) || (menuRO > 0)) menuHighlights[menuRO].gameObject.active = true;
				}
				else if (menuRO >= 0) 
				{
					menuHighlights[menuRO].gameObject.active = false;
					menuRO = -1;
				}
			}
			
			// Picking screen 0 starts the sit sequence; any other index flies into that screen.
			if (menuRO >= 0 && (Input.GetMouseButtonDown(0) || Input.GetButtonDown("BtnMain")))
			{ 
				if (menuRO == 0)
				{
					if (chairState == 0) 
					{
						chairState = 1;
						chairAnim.Play();
						((AudioSource)chairAnim.gameObject.GetComponent(typeof(AudioSource))).Play();
						((Renderer) menuRenderers[0]).materials[2].mainTexture = menuImages[8];
						// The electric objects switch on six seconds after the chair is chosen.
						Invoke("StartElectric",6);
					}
				}
				else IntoScreen(menuRO);
			}
		}
		else if (menuState == 1) // moving into screen
		{
			// Both moves ease by sin(t·π/2), which is fast early and slow late; at t = 0.5 the
			// pose is about 71 % of the way.
			menuCamTimer += Time.deltaTime * menuCamSpeed;
			if (menuCamTimer > 1) 
			{
				menuCamTimer = 1;
				menuState = 2;
				Screen.lockCursor = false;
				// The panel opens and the cursor frees only once the camera arrives.
				ActivateGUI();
			}
			cam.position = Vector3.Lerp(camStartPos,camEndPos,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
			cam.rotation = Quaternion.Lerp(camStartRot,camEndRot,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
		}
		else if (menuState == 2) // screen viewing
		{
			if (Input.GetButtonDown("BtnBack")) ButtonBack(true);
		}
		else if (menuState == 3) // moving out of screen
		{
			menuCamTimer += Time.deltaTime * menuCamSpeed;
			if (menuCamTimer > 1) 
			{
				menuCamTimer = 1;
				menuState = 0;
				// Player control returns only when the camera is back at its start pose.
				EnableControl();
			}
			cam.position = Vector3.Lerp(camStartPos,camEndPos,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
			cam.rotation = Quaternion.Lerp(camStartRot,camEndRot,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
		}
	}
	
	public virtual void CheckLeaflet()
	{
		//check for leaflet state
		if (leafletState == 0) if(cam.position.z < 17)
		{
			leaflet.StartAnim();
			leafletState = 1;
		}
	}
	
	public virtual void Chair()
	{
		if (chairState == 1) //moving into chair
		{
			// The player keeps walking after choosing the chair; the sit starts within 3.5 units
			// of the seat and takes 1/0.2 = 5 s. The character controller stays enabled.
			if (Vector3.Distance(cam.position,camSitNull.position) < 3.5f)
			{
				chairState = 2;
				menuState = -1;
				camEndPos = camSitNull.position;
				camEndRot = camSitNull.rotation;
				camStartPos = cam.position;
				camStartRot = cam.rotation;
				fpsCameraControl.enabled = fpsInputController.enabled = smoothMouseLook.enabled = false;
				menuCamSpeed = 0.2f;
				menuCamTimer = 0;
				sitSound.Play();
			}
		}
		else if (chairState == 2) //moving into chair
		{
			menuCamTimer += Time.deltaTime * menuCamSpeed;
			if (menuCamTimer > 1) 
			{
				menuCamTimer = 1;
				chairState = 3;
				Invoke("StartFade",3);
				
			}
			// sin(πt) arches up and back, and sin(6πt)·0.5 adds a ripple; both are 0 at t = 1, so
			// the camera ends exactly on the seat.
			float rmp = Mathf.Sin(menuCamTimer * Mathf.PI )+Mathf.Sin(menuCamTimer * Mathf.PI * 6)*0.5f;
			cam.position = Vector3.Lerp(camStartPos,camEndPos,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
			float f = cam.position.y+rmp * 0.5f;
			Vector3 pos = cam.position;
			pos.y = f;
			cam.position = pos;
			cam.rotation = Quaternion.Lerp(camStartRot,camEndRot,Mathf.Sin(menuCamTimer * Mathf.PI * 0.5f));
			// Adds a 0.3° pitch jitter that runs 16 cycles over the sit.
			cam.Rotate(Mathf.Sin(menuCamTimer * Mathf.PI * 32)*0.3f,0,0);
		}
		else if (chairState == 3)
		{
			// The timer carries on from 1 in seconds, so the jitter amplitude 0.3/timer decays:
			// 0.1 by the time it reaches 3.
			menuCamTimer += Time.deltaTime;
			cam.Rotate(Mathf.Sin(menuCamTimer * Mathf.PI * 8)*0.3f/menuCamTimer,0,0);
		}
		else if (chairState == 4)
		{
			// Fisheye strength grows by 0.5 per second until it passes 2.5, which triggers
			// LoadGame.
			fishEye.strengthX += Time.deltaTime * 0.5f;
			fishEye.strengthY = fishEye.strengthX;
			if (fishEye.strengthX > 2.5f) 
			{
				chairState = 5;
				LoadGame();
			}
		}
		else if (chairState == 5) 
		{
			//nothing
		}
	}
	
	public virtual void StartFade() 
	{
		chairState = 4;
		fadeRain = true;
		// Fades to image 1 at 0.1 per second with audio tied in; the please-wait fade starts, and
		// LoadGame is also scheduled six seconds later.
		SetFade(1,5,1);
		// The fisheye turns on only when the FX option is above 0.
		fishEye.enabled = _Main.options[(int)_Main.OPS.FX]>0;
		fadeToGame = true;
		Invoke("LoadGame",6);
	}
	
	public virtual void StartElectric() 
	{
		SetElectric(true);
		((AudioSource)electric.GetComponent(typeof(AudioSource))).Play();
	}
	
	public virtual void SetElectric(bool eon) 
	{
		foreach(Transform t in electricComps) t.gameObject.active = eon;
	}
	
	public virtual void Door()
	{
		if (doorState == 0) //door is not in use
		{
			//check if in position
			if (Mathf.Abs(cam.position.x) < 0.8f)
			{
				if (cam.position.z < 2)
				{
					if (cam.position.z > -9)
					{
						doorState = 1;
						//play sound
						doorSound.clip = doorSoundClips[0];
						doorSound.Play();
					}
				}
			}
		}
		else if (doorState == 1) //open doors
		{
			door.Rotate(0,Time.deltaTime*-40,0);
			// Rotating down from 0 wraps eulerAngles to just under 360, so opening stops once y
			// drops below 240, 120° later, which takes 3 s at 40° per second.
			if (door.eulerAngles.y < 240)
			{
				Vector3 euler = door.eulerAngles;
				euler.y = 240;
				door.eulerAngles = euler;
				doorState = 2;
			}
			// As y goes from 360 to 240, the factor (360-y)/120 goes from 0 to 1; at y = 300 the
			// rain plays at half of sfxVolume.
			insideRainSound.volume = (float)(360 - door.eulerAngles.y)*sfxVolume/120;
		}
		else if (doorState == 2)
		{
			// The doors close once the camera leaves the range from z -12 to 3.
			if (cam.position.z < -12 || cam.position.z > 3) 
			{
				doorState = -1;
			}
		}
		else if (doorState == -1) //close doors
		{
			door.Rotate(0,Time.deltaTime * 40,0);
			// Closing turns y up from 240 past 360, where it wraps to a small angle, so a value
			// below 10 means the door has shut.
			if (door.eulerAngles.y < 10)
			{
				Vector3 euler = door.eulerAngles;
				euler.y = 0;
				door.eulerAngles = euler;
				doorState = 0;
				//play sound
				doorSound.clip = doorSoundClips[1];
				doorSound.Play();
			}
			// The rain fades at 0.22·sfxVolume per second, and only while the camera is inside.
			if (cam.position.z < -3) insideRainSound.volume -= (Time.deltaTime * 0.22f * sfxVolume);
		}
		if (beenInside)
		{
			// After going deeper than z -12, walking back past z 0 opens the quit dialog once; the
			// flag is set again only after re-entering.
			if (cam.position.z > 0) if (menuState <= 0)
			{ 
				OpenQuit();
				beenInside = false;
			}
		}
		else if (cam.position.z < -12) beenInside = true;
	}
	
	public virtual void Machine()
	{
		if (machineState == 0) // is down
		{
			// Raising at z below -21 and lowering above -18 leaves a 3-unit gap, so the screens
			// don't toggle every frame near one line.
			if (cam.position.z < -21)
			{
				machineState = 1;
				// menuState 0 enables picking; lowering sets -1 to stop it.
				menuState = 0;
				machineAnim["TubeTVs01"].speed = 1;
				machineLeaderboardsAnim["HStv"].speed = 1;
				machineAnim.Play();
				machineLeaderboardsAnim.Play();
				machineSound.Play();
			}
		}
		else if (machineState == 1) //is up
		{
			if (cam.position.z > -18)
			{
				machineState = 0;
				menuState = -1;
				// Jumps to the clip's end before playing backwards, so lowering always starts from
				// the raised pose.
				machineAnim["TubeTVs01"].time = machineAnim.clip.length;
				machineAnim["TubeTVs01"].speed = -1;
				machineLeaderboardsAnim["HStv"].time = machineLeaderboardsAnim.clip.length;
				machineLeaderboardsAnim["HStv"].speed = -1;
				machineAnim.Play();
				machineLeaderboardsAnim.Play();
				machineSound.Play();
			}
		}
	}
	
	public virtual void Focus()
	{
		RaycastHit hit = new RaycastHit();
		Vector3 screenPoint = new Vector3(Screen.width*0.5f,Screen.height*0.5f, 0);
		if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit)) {
			// Moves a share of the remaining distance each frame, so focusNull eases toward the
			// hit point instead of jumping.
			focusNull.position = Vector3.Lerp(focusNull.position, hit.point, Time.deltaTime * 0.5f);
		}
	}
	
	
	/*
	 *	sounds
	 */
	
	public virtual void SetSFX() 
	{
		int i = 0;
		foreach(AudioSource source in sfxSources) 
		{
			// A base of 0.6 with sfxVolume 0.5 gives 0.3; the nulled Music entry is skipped but
			// still advances i.
			if (source) source.volume = ((float)sfxVolumes[i] * sfxVolume);
			i++;
		}
		// SoundSquares are re-initialised after each volume change.
		SetSoundSquares();
	}
	
	public virtual void SetMusic()
	{
		foreach(Speaker s in speakers) s.SetVolume();
	}
	
	public virtual void SetSoundSquares() { foreach(SoundSquare s in soundSquares) s.Init(); }
	
	
	/*
	 * CROSS FADE SPLASH
	 */

	
	
	public virtual void CrossFadeImages(Texture2D[] images)  
	{
		Vector2 mid = new Vector2(Screen.width*0.5f-256,Screen.height*0.5f-256);
		if (splashFade == 0) GUI.DrawTexture(new Rect(mid.x, mid.y, images[splashIndex].width, images[splashIndex].height), images[splashIndex], ScaleMode.StretchToFill, false);
		else if (splashFade == 1)
		{
			GUI.DrawTexture(new Rect(mid.x, mid.y, images[splashIndex].width, images[splashIndex].height), images[splashIndex], ScaleMode.StretchToFill, false);
			Texture2D next = images[splashIndex+1];
			splashFadeTimer = Mathf.Clamp01(splashFadeTimer + Time.deltaTime);
			float mod = splashFadeTimer;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, mod);
			GUI.DrawTexture(new Rect(mid.x, mid.y, next.width, next.height), next, ScaleMode.StretchToFill, false);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			if (splashFadeTimer == 1) EndCrossFade();
		}
		else if (splashFade == -1)
		{
			Texture2D last = images[splashIndex];
			splashFadeTimer = Mathf.Clamp01(splashFadeTimer + Time.deltaTime);
			float mod = 1-splashFadeTimer;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, mod);
			GUI.DrawTexture(new Rect(mid.x, mid.y, last.width, last.height), last, ScaleMode.StretchToFill, false);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			if (splashFadeTimer == 1) EndCrossFade();
		}
		fadeRainTimer = Mathf.Clamp01(fadeRainTimer + Time.deltaTime * 0.1f);
		AudioListener.volume = fadeRainTimer;
	}

	
	public virtual void StartCrossFade()
	{
		splashFade = splashIndex >= splashImages.Length-1 ? -1 : 1;
		splashFadeTimer = 0;
	}
	
	public virtual void EndCrossFade()
	{
		splashFade = 0;
		splashIndex++;
		if (splashIndex == splashImages.Length) EndSplash();
		else Invoke("StartCrossFade",splashHoldTime);
	}
	
	/*
	 * FADE SPLASH
	 */
	 
	public virtual void FadeImages(Texture2D[] images)  
	{
		Vector2 mid = new Vector2(Screen.width*0.5f-256,Screen.height*0.5f-256);
		// Each image is shown in one cycle: fade in over 5 s at 0.2 per second, hold 1.5 s, fade
		// out over 5 s, then a 1 s blank while splashFade is -2, which neither branch draws.
		Texture2D next = images[splashIndex];
		if (splashFade == 0) GUI.DrawTexture(new Rect(mid.x, mid.y, next.width, next.height), next, ScaleMode.StretchToFill, false);
		else if (splashFade == 1 || splashFade == -1)
		{
			splashFadeTimer = Mathf.Clamp01(splashFadeTimer + Time.deltaTime * 0.2f);
			float mod = splashFade == 1 ? splashFadeTimer : 1-splashFadeTimer;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, mod);
			GUI.DrawTexture(new Rect(mid.x, mid.y, next.width, next.height), next, ScaleMode.StretchToFill, false);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			if (splashFadeTimer == 1) CueNextSplashImage();
		}
		// version
		GUI.Label(new Rect(10,10,500,20),_Main.versionString);
		// The listener volume rises by 0.02 per second during the splash.
		fadeRainTimer += Time.deltaTime * 0.02f;
		AudioListener.volume = Mathf.Clamp01(fadeRainTimer);
	}
	 
	public virtual void CueNextSplashImage()
	{
		// Stepping splashFade down leaves 0 (hold) after a fade-in and -2 (blank) after a
		// fade-out, and each step schedules the next.
		if (splashFade == 1) Invoke("SplashFadeOut",splashHoldTime);
		else if (splashFade == -1) Invoke("NextSplashImage",1);
		splashFade--;
	}
	 
	public virtual void SplashFadeIn()
	{
		splashFade = 1;
		splashFadeTimer = 0;
	}
	
	public virtual void SplashFadeOut()
	{
		splashFade = -1;
		splashFadeTimer = 0;
	}
	
	public virtual void NextSplashImage()
	{
		splashIndex++;
		// Past the last image the splash ends; otherwise the next image begins fading in.
		if (splashIndex == splashImages.Length) EndSplash();
		else SplashFadeIn();
	}

	public virtual void StartSplash()
	{
		SplashFadeIn();
		splashActive = true;
		// Player control is cut 0.2 s after the splash starts.
		Invoke("DisableControl",0.2f);
	}

	public virtual void EndSplash()
	{
		splashActive = false;
		Invoke("FadeToRain",2);
	}
	
	public virtual void FadeToRain() 
	{
		// Fades fade image 0 out at 0.5/8 = 0.0625 per second, about 16 s; control returns almost
		// at once.
		SetFade(-1,8,0);
		Invoke("EnableControl",0.02f);
	}
	

	/// <summary>
	/// Unlike the chair sit, this also disables the character controller, so the player cannot
	/// move.
	/// </summary>
	public virtual void DisableControl() => fpsCameraControl.enabled
	= fpsInputController.enabled 
	= fpsCharacterController.enabled 
	= smoothMouseLook.enabled
	= false;
	
	public virtual void EnableControl() => fpsCameraControl.enabled
	= fpsInputController.enabled 
	= fpsCharacterController.enabled 
	= smoothMouseLook.enabled
	= true;


	/*
	 *	FADE TO BLACK
	 *
	 *	0=none 1=to -1=from 2=hold image
	 */
	 
	public virtual void SetFade(int f,float sp, int num) 
	{
		// fadeTime starts at 0.01; sp = 4 gives 0.125 per second, so a full fade takes about 7.9
		// s; num indexes fadeImage.
		fadeMode = f;
		fadeTime = 0.01f;
		fadeSpeed = 0.5f / sp;
		fadeImageNum = num;
	}
	 
	 public virtual void Fade()
	{
		// Hold mode draws the image fully opaque and never advances or ends by itself.
		if (fadeMode == 2) GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeImage[fadeImageNum]);
		else
		{
			fadeTime = Mathf.Clamp01(fadeTime + Time.deltaTime * fadeSpeed);
			float a = fadeMode == -1 ? 1 - fadeTime : fadeTime;
			//set alpha of color
			float mod = (float) a;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, mod);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeImage[fadeImageNum]);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			// Only a fade-out reaches alpha 0 and clears the mode; a fade-in stays opaque on
			// screen.
			if (a == 0) fadeMode = 0;
			
			// With fadeRain set, audio rises as the image clears and falls as it darkens.
			if (fadeRain) AudioListener.volume = 1 - a;
		}
	}
	
	public virtual void FadeToGame() {
		// Fades the please-wait image in over 2 s, and it stays drawn until the level changes.
		pwFadeTime = Mathf.Clamp01(pwFadeTime + Time.deltaTime * 0.5f);
			float mod = pwFadeTime;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, mod);
			GUI.DrawTexture(new Rect(Screen.width*0.5f-pleaseWait.width*0.5f,Screen.height*0.5f-pleaseWait.height*0.5f,pleaseWait.width,pleaseWait.height),pleaseWait);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
	}
	
}
