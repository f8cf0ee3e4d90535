/*
 * A pause menu with three panels (0 main, 1 options, 2 controls), selected by menuActive, where -1
 * means closed. OpenMenu shows panel 0. Each button hides the current panel, changes the index and
 * shows the new one. CloseMenu hides the menu and hands control back to GameControl. The options
 * panel reads its values from _Main.options, and slider callbacks write them back through
 * _Main.ChangeOption. Those callbacks do nothing until LateUpdate sets initGUI, which happens five
 * frames after the menu opens.
 */
using UnityEngine;

[System.Serializable]
public class MenuInGame : MonoBehaviour {
	
	/// <summary>
	/// Indexed by menuActive, so the order must match the indices 0, 1 and 2 used by the button
	/// handlers.
	/// </summary>
	public UIPanel[] GUIPanels;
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
	public UICheckbox checkboxInvertY;
	
	public UIButton scorecardButton;
	public UILabel scorecardButtonLabel;
	public UIButton restartButton;
	public UILabel restartButtonLabel;
	
	/// <summary>
	/// Same indexing as GUIPanels; the entry for the shown panel gets controller focus.
	/// </summary>
	public GameObject[] selectedGOs;
	/// <summary>
	/// Vertical navigation chain: 1 sits above the scorecard button (2), then restart (3), then 4
	/// and 5 below.
	/// </summary>
	public UIButtonKeys[] btnTabs;
	
	private _Main main;
	private GameControl game;
	private CameraFX cameraFX;
	private ClubControl club;
	private Scorecard scoreCard;
	
	private bool initGUI;
	
	/// <summary>
	/// Indexed by options[2], which runs from 0 to 4; the slider position is index*0.25.
	/// </summary>
	private string[] qualityNames={"Simple", "Satisfactory", "Reasonable", "Pleasing", "Splendid"};
	/// <summary>
	/// Indexed by options[4], which runs from 0 to 2; the slider position is index*0.5.
	/// </summary>
	private string[] effectsNames={"Off","Medium", "High"};
	
	private int menuActive=-1;
	/// <summary>
	/// Counts LateUpdates while the menu is open; initGUI becomes true when it reaches zero.
	/// </summary>
	private int guiOpenCount=5;
	private bool btnBackReady;


    /// <summary>
    /// Returns the first _Main whose IsTheMain is true. If none is, it returns the last one found,
    /// or null if there are none.
    /// </summary>
    public virtual _Main GetMain(){
        _Main ret=null;
        foreach(_Main m in FindObjectsOfType(typeof(_Main))){
            ret=m;
            if(ret.IsTheMain()){
                return m;
            }
        }
        return ret;
    }/* GetMain */

    /// <summary>
    /// Polls every 0.1 s until a CameraFX exists, because CameraEffectsUpdate needs it.
    /// </summary>
    public virtual void InitMenu(){
        cameraFX=FindObjectOfType(typeof(CameraFX)) as CameraFX;
        if(!cameraFX){ Invoke("InitMenu", .1f); }
    }/* InitMenu */
	
	public virtual void Awake(){
        main = GetMain();
		game = FindObjectOfType(typeof(GameControl)) as GameControl;
		club = FindObjectOfType(typeof(ClubControl)) as ClubControl;
		scoreCard = FindObjectOfType(typeof(Scorecard)) as Scorecard;
		
        InitMenu();
	}
	
	public virtual void Start(){ InitGUI(); }
	
	public virtual void LateUpdate () {
		
		if(menuActive>=0){
			// Back only arms once it is not held, so a press still held when the menu opens cannot
			// close it at once.
			if(!btnBackReady){
				if(!Input.GetButton("BtnBack") && !Input.GetButtonDown("BtnEscape")) btnBackReady=true;
			}else if(Input.GetButtonDown("BtnBack")){
				CloseMenu(false);
			}
			if(guiOpenCount>0){
				guiOpenCount--;
				if(guiOpenCount==0) initGUI=true;
			}
		}
		
		
	}/* LateUpdate */


    /// <summary>
    /// Hides every panel and clears initGUI. Null entries in GUIPanels are skipped.
    /// </summary>
    public virtual void InitGUI(){
		foreach (UIPanel panel in GUIPanels) {
			if(panel) panel.gameObject.SetActiveRecursively (false);
		}
		initGUI=false;
		guiOpenCount=5;
	}/* InitGUI */


    public virtual void OpenMenu(){
		btnBackReady=false;
		menuActive=0;
		ActivateGUI();
		guiOpenCount=5;
	}/* OpenMenu */
	
    public virtual void CloseMenu(bool toMenu){
		DeactivateGUI();
		initGUI=false;
		menuActive=-1;
		game.CloseMenu(toMenu);
	}/* CloseMenu */

    public virtual void ActivateGUI(){
		GUIPanels[menuActive].gameObject.SetActiveRecursively(true);
		if(menuActive==0){
			SetupButtons();
		}else if(menuActive == 1){
			
			// Stored options run from 0 to 100 and sliders from 0 to 1. For example, 75 becomes
			// 0.75 and the label reads "0.75".
			float sfx = _Main.options[1]/100f;
			sfxSlider.sliderValue=sfx;
			sfxLabel.text=sfx.ToString("f2");
			
			float music = _Main.options[0]/100f;
			musicSlider.sliderValue=music;
			musicLabel.text=music.ToString("f2");
			
			float sensitivity=_Main.options[3]/100f;
			sensitivitySlider.sliderValue=sensitivity;
			sensitivityLabel.text=sensitivity.ToString("f2");
			
			// Quality index 3 puts the slider at 0.75 with the label "Pleasing".
			qualitySlider.sliderValue=_Main.options[2] * .25f;
			qualityLabel.text=qualityNames[_Main.options[2]];
			
			effectsSlider.sliderValue=_Main.options[4] * .5f;
			effectsLabel.text=effectsNames[_Main.options[4]];
			
			// Invert Y is stored as the integer 1 for on.
			checkboxInvertY.isChecked=_Main.options[6]==1;
			
		
		
		}
		UICamera.selectedObject=selectedGOs[menuActive];
	}/* ActivateGUI */
	
    public virtual void DeactivateGUI(){
		GUIPanels[menuActive].gameObject.SetActiveRecursively(false);
		UICamera.selectedObject=null;
	}/* DeactivateGUI */

    /// <summary>
    /// The scorecard button is enabled with more than one player, or in "course" mode once holeNum
    /// is past 0. Restart is enabled only in "single" mode. The navigation links skip disabled
    /// buttons. For example, with the scorecard disabled and restart enabled, down from 1 goes to
    /// 3, and up from 3, 4 or 5 leads back to 3 and then 1.
    /// </summary>
    public virtual void SetupButtons(){
		Color whiteBtnClr=new Color(0.843f, 0.78f, 0.69f, 1);
		Color greyBtnClr=new Color(0.12f, 0.12f, 0.12f, 1);
		
		scorecardButton.isEnabled = (_Main.playerTotal>1 || (_Main.gameMode=="course" && _Main.holeNum>0));
		scorecardButtonLabel.color = scorecardButton.isEnabled ? whiteBtnClr : greyBtnClr;
		
		restartButton.isEnabled = _Main.gameMode=="single";
		restartButtonLabel.color = restartButton.isEnabled ? whiteBtnClr : greyBtnClr;
		
		btnTabs[1].selectOnDown=scorecardButton.isEnabled ? btnTabs[2] : restartButton.isEnabled ? btnTabs[3] : btnTabs[5];
		if(scorecardButton.isEnabled) btnTabs[2].selectOnDown= restartButton.isEnabled ? btnTabs[3] : btnTabs[5];
		if(restartButton.isEnabled) btnTabs[3].selectOnUp=scorecardButton.isEnabled ? btnTabs[2] : btnTabs[1];
		btnTabs[4].selectOnUp = btnTabs[5].selectOnUp= restartButton.isEnabled ? btnTabs[3] : scorecardButton.isEnabled ? btnTabs[2] : btnTabs[1];
		
		
	}/* SetupButtons */
	
    public virtual void ButtonContinue(bool val) { CloseMenu(false); }
    public virtual void ButtonQuit(bool val) { CloseMenu(true); }
    public virtual void ButtonOptions(bool val) { 
        DeactivateGUI(); 
        menuActive=1;
        ActivateGUI();
    }
    public virtual void ButtonControls(bool val){ 
        DeactivateGUI(); 
        menuActive=2;
        ActivateGUI();
    }
    /// <summary>
    /// menuActive becomes -1 so the Back button is ignored while the scorecard owns the screen.
    /// BackFromScorecard restores panel 0.
    /// </summary>
    public virtual void ButtonCardMenu(bool val){ 
        DeactivateGUI(); 
        menuActive=-1;
        scoreCard.OpenMenu(true);
    }
    public virtual void ButtonRestart(bool val){ 
        game.RestartHole();
        CloseMenu(false);
    }
    public virtual void ButtonBack(bool val){ 
        DeactivateGUI();
        menuActive=0;
        ActivateGUI();
    }
    /// <summary>
    /// The panel was already hidden by ButtonCardMenu, so there is nothing to deactivate first.
    /// </summary>
    public virtual void BackFromScorecard(){
        menuActive=0;
        ActivateGUI();    
    }/* BackFromScorecard */
	
    public virtual void SFXUpdate(float val) {
		if(!initGUI) return;
		sfxLabel.text=val.ToString("f2");
		// The slider value is scaled back to a 0–100 integer, so 0.456 is stored as 46.
		main.ChangeOption(1, (int)Mathf.Round(val*100));
		GameControl.sfxVolume = val;
		game.SetSFX();
	}
    public virtual void MusicUpdate(float val) {
		if(!initGUI) return;
		musicLabel.text=val.ToString("f2");
		main.ChangeOption(0, (int)Mathf.Round(val*100));
		game.SetMusic();
	}

    public virtual void SensitivityUpdate(float val) { 
		if(!initGUI) return;
		sensitivityLabel.text=val.ToString("f2");
		main.ChangeOption(3, (int)Mathf.Round(val*100));
		game.SetSensitivity();
	}
    public virtual void QualityUpdate(float val) { 
		if(!initGUI) return;
		// floor(val*4) maps 0.25 to 1 and 1.0 to 4. Quality 0–1 forces effects off, and quality
		// 2–3 caps them at Medium (0.5 gives index 1).
		int q = (int)Mathf.Floor(val*4);
		if(q<=1 && _Main.options[4]>0) CameraEffectsUpdate(0);
		else if(q<4 && _Main.options[4]>1) CameraEffectsUpdate(.5f);
		qualityLabel.text=qualityNames[q];
		main.ChangeOption(2, q);
	}
	
    public virtual void CameraEffectsUpdate(float val) { 
		if(!initGUI) return;
		// floor(val*2) gives 0 for Off, 1 for Medium at 0.5, and 2 for High at 1.0.
		int q = (int)Mathf.Floor(val*2);
		effectsLabel.text=effectsNames[q];
		main.ChangeOption(4, q);
		
		effectsSlider.sliderValue=val;	// for keyboard control
		
		cameraFX.UpdateFX(q);
		club.SetClubFX();
	}
    public virtual void CheckInvertY(bool val) { 
        if(!initGUI) return;
        print("invert Y : "+val);
        main.ChangeOption(6, val ? 1 : 0);
        // Sensitivity is reapplied so the new invert setting takes effect.
        game.SetSensitivity();
    }

}
