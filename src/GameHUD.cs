/*
 * Drives the in-game heads-up display: gauge sliders and labels for power, rewind and shot count,
 * a sliding info panel, the end-of-hole panel with its card and next buttons, and full-screen
 * fades drawn in OnGUI. Awake finds GameControl and Scorecard, starts a black please-wait fade and
 * registers with ReplayManager. InitGame must run before any game-over call, since it looks up the
 * GameOverInfo label and both buttons that later methods use. Other game code pushes values in
 * through the Set methods. OnGUI draws the rehit controls when mode is 23 and advances both fade
 * effects on each GUI event.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class GameHUD : MonoBehaviour {

	public GUISkin guiSkin;
	public Renderer rewindRen;
	public Renderer rewindCostRen;
	public Renderer powerRen;		
	
	public GameObject gaugePanel;
	public UILabel debugLabel;
	public UILabel[] labels;
	public UISlider[] sliders;
	public GameObject birdOverlay;	
	public UISlider fadehookSlider;
	public UILabel playerNameLabel;
	public UILabel infoLabel;
	public UILabel camNumLabel;
	public GameObject infoFadeStrip;
	public GameObject infoOverlayPanel;
	public GameObject noChip;
	
	//Fades To Game
	public Texture2D pleaseWait;

	private GameControl game;
	private _Main main;
	/// <summary>
	/// Set by SetMode; only the value 23 changes behaviour here, turning on the rehit controls.
	/// </summary>
	private int mode;
	private UnityScript.Lang.Array modeText;
	private bool display = true;
		
	private GUIStyle textGauge;
	
	private int fps;	
	private int power;
	private int elevation;
	private string angleStr = "0";
	private string powerStr = "0";
	private string playerName;
	private int holeNum;
	private int holePar;
	private int shotNum;
	private int score;
	private int rewind;
	private bool showInfo;
	private bool showRewind;
	private float overlayPanelOutX;
	
	private bool multiplayer;
	private UILabel gameOverInfo;
	private UIButtonClick buttonCard;
	private UIButtonClick buttonNext;
	private UIButtonKeys buttonNextKeys;
	private UIButtonKeys buttonCardKeys;
	private Scorecard scoreCard;

	/// <summary>
	/// Stays negative until InitGame sets it to 0, so FadeToGame keeps the please-wait image fully
	/// opaque until then.
	/// </summary>
	private float pwFadeTime = -100; //Future time
	/// <summary>
	/// Cleared by FadeToGame once the please-wait image has faded out, which stops OnGUI calling
	/// it.
	/// </summary>
	private bool fadeToGame = true;

	private string debugStr;
	
	public void Awake () {
		game = (GameControl)FindObjectOfType(typeof(GameControl));
		main = game.GetMain();
		scoreCard = (Scorecard)FindObjectOfType(typeof(Scorecard));
		modeText = new UnityScript.Lang.Array( "AIMING", "PUTTING", "FOLLOW BALL" );
		
		// Mode 3 draws the fade image plus the please-wait texture and mutes audio until
		// StartFadeToGame switches to mode -1.
		SetFade(3, 30, 1);
		birdOverlay.active = false;
				
		multiplayer = _Main.playerTotal > 1;
		if(!multiplayer) playerNameLabel.text = string.Empty;
		// Off-screen x of the info panel, kept so ClearInfo and InitGame can slide it back there.
		overlayPanelOutX = infoOverlayPanel.transform.localPosition.x;
		
		ReplayManager.SetGameHUD(this);
	}

	public void Start () {
	
	}
	
	public void StartGame () {
	}
	
	public void InitGame () {
		holeNum = _Main.holeNum;
		// Par is read from the current course's par list at the hole index and unboxed to int.
		holePar = RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(_Main.pars[_Main.courseNum], string.Empty, new object[] { _Main.holeNum }));
		showInfo = showRewind = false;
		
		// Hole 0 is the tutorial, shown as TUT on a smaller label scale of 40 instead of 50.
		labels[0].text = (holeNum != 0) ? holeNum.ToString() : "TUT";
		labels[1].text = holePar.ToString();
		labels[2].text = "1";
		int nh = (holeNum != 0) ? 50 : 40;	
		Vector3 labelScale = labels[0].transform.localScale;
		labelScale.y = labelScale.x = nh;
		labels[0].transform.localScale = labelScale;

		GameObject go;
		go = GameObject.Find("GameOverInfo");
		gameOverInfo = go.GetComponent<UILabel>();
		gameOverInfo.text = "Hole " + holeNum + "\nPar " + holePar;		
		
		go = GameObject.Find("ButtonCard");
		buttonCard = go.GetComponent<UIButtonClick>();
		buttonCard.eventReceiver = gameObject;
		buttonCardKeys = go.GetComponent<UIButtonKeys>();
		
		go = GameObject.Find("ButtonNext");
		buttonNext = go.GetComponent<UIButtonClick>();
		buttonNext.eventReceiver = gameObject;
		buttonNextKeys = go.GetComponent<UIButtonKeys>();
		
		SetGameOverButtons(false);

		infoLabel.text = camNumLabel.text = string.Empty;
		// Near-zero durations snap the strip, the no-chip image and the info panel to their hidden
		// states at once.
		TweenAlpha.Begin(infoFadeStrip, 0.001f, 0);
		TweenAlpha.Begin(noChip, 0.001f, 0);
		TweenPosition.Begin(infoOverlayPanel, 0.001f, new Vector3(overlayPanelOutX, 0, 0));
				
		SetFadeHookDisplay(false);		
		// The please-wait overlay starts fading now, since pwFadeTime is 0 and it takes about 2 s.
		// After 4 s the black screen fades in over 12 s while the fly-through starts.
		Invoke("StartFadeToGame", 4);
		pwFadeTime = 0;
	}
	
	public void StartFadeToGame () {
		// Speed is 0.5/6 per second, so fadeTime goes from 0 to 1 in about 12 seconds.
		SetFade(-1, 6, 1);
		game.StartFlyThru(true);
	}
		
	public void OnGUI () {
	if(typeof(GUIClass) == null) return;
	
		GUI.skin = guiSkin;
		// The scaled matrix is in force only while the TextGauge style is copied; it is reset to
		// identity before drawing, so the rehit controls use raw screen pixels.
		Vector3 scaleVector = new Vector3((Screen.width/(float)_Main.screenRes.width), (Screen.height/(float)_Main.screenRes.height), 1);
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scaleVector);
		
		textGauge = new GUIStyle(GUI.skin.GetStyle("TextGauge"));
		
		GUI.matrix = Matrix4x4.identity;
		
		if(mode == 23){ //REHIT MODE
			int ry = 23;
			GUI.Label(new Rect(10, ry, 100, 20), "ANGLE:", "Text16");
			angleStr = GUI.TextField(new Rect(90, ry-3, 200, 30), angleStr, 25);
			ry += 30;
			GUI.Label(new Rect(10, ry, 100, 20), "POWER:", "Text16");
			powerStr = GUI.TextField(new Rect(90, ry-3, 200, 30), powerStr, 25);
			ry += 10;
			// Sends the two field strings unparsed to ReHitShot.
			if(GUI.Button(new Rect(10, ry, 80, 80), "REHIT")) game.ReHitShot(angleStr, powerStr);
		}
		
		// Fades are drawn after the rehit controls, so they cover them.
		if(fadeMode != 0) Fade();
		if(fadeToGame) FadeToGame();
		
	}

	public void Update () {
	}
	
	/// <summary>
	/// Slider 0 is power, 1 is rewind and 2 is rewind cost; each takes 0–100 scaled by 0.01 to the
	/// slider's 0–1 range, e.g. r = 75 gives 0.75.
	/// </summary>
	public void ResetGauges (float r) {
		sliders[0].sliderValue = sliders[2].sliderValue = 0;
		sliders[1].sliderValue = r * 0.01f;
	}

	public void SetDisplay(bool show) {
		gaugePanel.SetActiveRecursively(show);
		if(multiplayer) playerNameLabel.text = (!show) ? string.Empty : playerName;
		display = show;
	}

	public void SetMode(int m) {
		mode = m;
		if(mode == 23){ //REHIT MODE
			// The previous shot's x and y fill the angle and power fields as editable text.
			Vector3 rd = game.GetPrevShotData();
			angleStr = rd.x.ToString();
			powerStr = rd.y.ToString();				
		}
	}

	public void SetFPS (int f){ fps = f; }

	public void SetPlayerName (string str){
	 playerName = str; 
	 if(multiplayer) playerNameLabel.text = str;
	}
	
	public void SetInfo (string str, float dur){
		// Cancelling first lets a new message get its full duration instead of being cleared by an
		// older timer.
		CancelInvoke("ClearInfo");
		infoLabel.text = str;
		// Slides in only when the panel is left of x = 10, so repeated calls don't restart the
		// tween.
		if(infoOverlayPanel.transform.position.x < 10) TweenPosition.Begin(infoOverlayPanel, 0.3f, new Vector3(10, 0, 0));
		Invoke("ClearInfo", dur);
	}
	
	public void ClearInfo (){
		// Slides out only if the panel is not already at or beyond the stored off-screen x.
		if(infoOverlayPanel.transform.position.x > overlayPanelOutX) TweenPosition.Begin(infoOverlayPanel, 0.3f, new Vector3(overlayPanelOutX, 0, 0));
		CancelInvoke("ClearInfo");
	}
	
	public void StartNoChip (){
		TweenAlpha.Begin(noChip, 0.3f, 1);
		// Restarting the timer keeps the image up for 1.5 s after the latest call.
		CancelInvoke("EndNoChip");
		Invoke("EndNoChip", 1.5f);
	}
	
	public void SetCamNum (string str) { camNumLabel.text = str; }
	
	public void SetAim (float pow, float elev) {
		sliders[0].sliderValue = pow * 0.01f;
		power = (int)Mathf.Round(pow);
		elevation = (int)Mathf.Round(elev);
	}

	public void EndNoChip () {
		TweenAlpha.Begin(noChip, 0.3f, 0);
	}

	public void SetShotNum (double s) {
		shotNum = (int)s;
		labels[2].text = shotNum.ToString();
	}

	public void SetRewind (float r) {
		sliders[1].sliderValue = r * 0.01f;
		// Stored rounded down, e.g. 42.9 becomes 42, while the slider keeps the exact value.
		rewind = (int)Mathf.Floor(r);
	}
		
	public void SetRewindCost (float r){ sliders[2].sliderValue = r * 0.01f; }

	public void SetFadeHookDisplay(bool val){ fadehookSlider.gameObject.SetActiveRecursively(val); }
	
	public void SetFadeHook(float v){ fadehookSlider.sliderValue = v; }
	
	public void SetFlyOverlay (bool ol) { birdOverlay.active = ol; }

	public void SetGameOver (int scr) {
		string str = string.Empty;
		str += "Hole: " + holeNum + " Par " + holePar;
		str += "\nShots: " + shotNum;
		str += "\nScore: " + Utility.NumberToGolfScore(scr);
		gameOverInfo.text = str;
		SetGameOverButtons(true);
	}
		
	public void SetGameOverMulti (int tot) {
		string str = string.Empty;
		// Uses the first tot entries of the shared player name and score arrays, one line each.
		for(int i=0;i<tot;i++) str += _Main.playerNames[i] + ": " + Utility.NumberToGolfScore(RuntimeServices.UnboxInt32(_Main.scores[i])) + "\n";
		gameOverInfo.text = str;
		SetGameOverButtons(true);
	}

	public void SetGameOverTutorial () { 
		gameOverInfo.text = "Tutorial complete!\nClick the arrow\nto play the course...";
		SetGameOverButtons(true);
	}
	
	public void SetGameOverButtons (bool val) {
		// Hiding always hides the card button, but showing it needs a real hole (not the tutorial)
		// in course mode.
		if(!val || (_Main.holeNum > 0 && _Main.gameMode == "course")) buttonCard.gameObject.SetActiveRecursively(val);
		buttonNext.gameObject.SetActiveRecursively(val);
		// Left navigation from Next reaches the card button only while that button is visible.
		buttonNextKeys.selectOnLeft = (!buttonCard.gameObject.active) ? null : buttonCardKeys;
		// Puts keyboard focus on Next so the panel can be driven without the mouse.
		UICamera.selectedObject = buttonNext.gameObject;
	}
	
	public void ButtonCard(bool val){
		SetGameOverButtons(false);
		scoreCard.OpenMenu(false);
	}

	public void ButtonNextHole(bool val){
		SetGameOverButtons(false);
		game.StartEndFade();
	}
	
	public void SetShowRewind (bool sr){ 
	}

	public void UseRewind () { //Called when rewinding power is used - currently nothing
	}
	
	public float GetCutoff (float val) { //0 - 100
		// Maps 0 to 0.96 and 100 to 0.36 linearly, e.g. 50 gives 0.96 - 0.3 = 0.66; the result is
		// clamped to 0–1.
		return Mathf.Clamp01((0.96f - ((val * 0.01f) * 0.6f)));
	}

	public void SetDebug (string str) {
		// Messages accumulate, so the label shows the whole history.
		debugStr += str + "\n";
		debugLabel.text = debugStr;
	}
	
	/////////////////////////////
	// SCREEN FADES
	/////////////////////////////
	public void SetFade (int f, float sp, int num) {	
		fadeMode = f;
		fadeTime = 0.01f;
		// fadeSpeed is per second, so a full fade takes 2 × sp seconds, e.g. sp = 6 takes 12 s.
		fadeSpeed = 0.5f / sp;
		fadeImageNum = num;
	}
	
	public Texture2D[] fadeImage;
	private int fadeMode;
	private float fadeTime;
	private float fadeSpeed;
	private int fadeImageNum;
	
	public void Fade () {
	Vector2 pos = new Vector2((Screen.width * 0.5f)-256, (Screen.height * 0.5f)-256);
		// Modes 2 and 3 draw the image at full opacity on every event and never end by themselves;
		// only a new SetFade changes them.
		if(fadeMode == 2 || fadeMode == 3){ //Fade out and stay black
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), fadeImage[fadeImageNum]);
			if(fadeMode == 3) GUI.DrawTexture(new Rect(pos.x,pos.y,pleaseWait.width,pleaseWait.height), pleaseWait, ScaleMode.StretchToFill, true);
			AudioListener.volume = 0;
		}else{
			fadeTime = Mathf.Clamp01(fadeTime + Time.deltaTime * fadeSpeed);
			// Mode -1 runs alpha from 1 to 0 and ends at 0. Any other mode runs alpha from 0 to 1
			// and then keeps drawing the image opaque.
			float amt = (fadeMode == -1) ? 1 - fadeTime : fadeTime; //Fade in
			Color guiColor = GUI.color;
			guiColor.a = amt; //Crossfade alpha
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), fadeImage[fadeImageNum] );
			guiColor = GUI.color;
			guiColor.a = 1; //Reset alpha	
			GUI.color = guiColor;
			if(amt == 0) fadeMode = 0; //End fade
			// Audio volume follows the fade and is silent when the screen is fully covered.
			AudioListener.volume = 1 - amt;
		}		
	}

	public void FadeToGame () {
	Vector2 pos = new Vector2((Screen.width * 0.5f)-256, (Screen.height * 0.5f)-256);

		// Before InitGame, the please-wait image is drawn opaque and nothing advances.
		if(pwFadeTime < 0){
			GUI.DrawTexture(new Rect(pos.x,pos.y,pleaseWait.width,pleaseWait.height), pleaseWait, ScaleMode.StretchToFill, true);
			return;
		}

		// Advances at 0.5 per second, so the overlay fades out in 2 seconds.
		pwFadeTime = Mathf.Clamp01(pwFadeTime + Time.deltaTime*0.5f);

		float amt = 1 - pwFadeTime; //Fade in
		Color guiColor = GUI.color;
		guiColor.a = amt; //Crossfade alpha
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect(pos.x,pos.y,pleaseWait.width,pleaseWait.height), pleaseWait, ScaleMode.StretchToFill, true);
		guiColor = GUI.color;
		guiColor.a = 1; //Reset alpha	
		GUI.color = guiColor;
		if(pwFadeTime == 1) fadeToGame = false; //End fade
	}
}
