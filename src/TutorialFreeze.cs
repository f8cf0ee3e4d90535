/// <summary>
/// Watches the ball's distance to a trigger point and, once the ball comes within range, calls the
/// game's SetTutorialState(1) with itself. Freeze then shows a prompt and moves the camera to the
/// first of several paired position and target transforms, and sets state 2. In state 2, each press
/// of "BtnMain" advances one view. After the last view, it clears the prompt, ends the freeze and
/// destroys its own object.
/// </summary>
[global::System.Serializable]
public class TutorialFreeze : global::UnityEngine.MonoBehaviour
{
	public TutorialFreeze() {
		type = "bird";
	}
	public bool deactivate;
	public string type;
	public global::UnityEngine.GameObject entryObj;
	public global::UnityEngine.Transform[] camPositions;
	public global::UnityEngine.Transform[] camTargets;
	private global::GameControl game;
	private global::VGCamera cam;
	private global::BallControl ball;
	private global::GameHUD gui;
	private int camIndex;
	private global::UnityEngine.Vector3 entry;
	private float entryRange;
	private int frozenState;
	private bool deactivated;
	public virtual void GetBall() {
		ball = (global::BallControl)global::UnityEngine.Object.FindObjectOfType(typeof(global::BallControl));
		cam = (global::VGCamera)global::UnityEngine.Object.FindObjectOfType(typeof(global::VGCamera));
		game = (global::GameControl)global::UnityEngine.Object.FindObjectOfType(typeof(global::GameControl));
		gui = (global::GameHUD)global::UnityEngine.Object.FindObjectOfType(typeof(global::GameHUD));
		// Retries every 0.1 s until all four objects are found; Update does nothing until the ball
		// is set.
		if (!(bool)ball || !(bool)cam || !(bool)game || !(bool)gui) Invoke("GetBall", 0.1f);
	}
	public virtual void Awake() {
		Invoke("GetBall", 0.1f);
		entry = entryObj.transform.position;
		// Half the marker's x scale serves as a trigger radius, e.g. scale 4 gives range 2.
		entryRange = entryObj.transform.localScale.x * 0.5f;
		// Only the position and radius are kept, so the marker object is removed.
		global::UnityEngine.Object.Destroy((global::UnityEngine.Object)entryObj);
	}
	public virtual void Update() {
		if (!(bool)ball || deactivated) {
			return;
		}
		if (frozenState==0) {
			float distToEntry = global::UnityEngine.Vector3.Distance(entry, ball.transform.position);
			// Fires when the distance is strictly below the range; moving to state 1 stops it from
			// firing again.
			if (!(distToEntry>=entryRange)) {
				game.SetTutorialState(1, this);
				frozenState = 1;
			}
		} else if (frozenState==2) {
			Frozen();
		}
	}
	public virtual void Freeze() {
		camIndex = 0;
		cam.SetFreezeTut(true, camPositions[camIndex].position, camTargets[camIndex].position);
		gui.SetInfo("Press SPACE or A key to continue", (float)1000);
		frozenState = 2;
	}
	public virtual void NextScreen() {
		camIndex++;
		// Positions and targets share one index; with 3 positions, the third press ends the
		// freeze.
		if (camIndex==camPositions.Length) {
			EndFreeze();
		} else {
			cam.SetFreezeTut(true, camPositions[camIndex].position, camTargets[camIndex].position);
		}
	}
	public virtual void Frozen() {
		if (global::UnityEngine.Input.GetButtonDown("BtnMain")) {
			NextScreen();
		}
	}
	public virtual void EndFreeze() {
		gui.ClearInfo();
		game.EndTutorialFreeze();
		global::UnityEngine.Object.Destroy((global::UnityEngine.Object)gameObject);
	}
	public virtual void Reset() {
		deactivated = false;
	}
	public virtual void Main() {
	}
}
