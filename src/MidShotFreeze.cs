/*
 * Freezes play once, the first time the ball comes inside a sphere marked by entryObj. It then
 * shows a rewind hint and destroys its own GameObject so it cannot fire again.
 */
using UnityEngine;

[System.Serializable]
public class MidShotFreeze : MonoBehaviour {
	// freeze the game when ball enters range of entry
	
	public GameObject entryObj;
	
	private GameControl game;
	private VGCamera cam;
	private BallControl ball;
	private GameHUD gui;
	
	private Vector3 entry;
	private float entryRange;
	
	private int frozenState;
	private bool deactivated;
	
    public virtual void GetBall(){
		ball=FindObjectOfType(typeof(BallControl)) as BallControl;
		cam=FindObjectOfType(typeof(VGCamera)) as VGCamera;
		game=FindObjectOfType(typeof(GameControl)) as GameControl;
		gui=FindObjectOfType(typeof(GameHUD)) as GameHUD;
		// Retries every 0.1 s until all four objects exist. Update does nothing until the ball is
		// found.
		if(!ball || !cam || !game || !gui){ Invoke("GetBall", .1f); }
	}

	public virtual void Awake () {
		Invoke("GetBall", .1f);
		
		entry=entryObj.transform.position;
		// The trigger radius is half the marker's x scale, so a scale of 6 gives a radius of 3.
		// The marker is only read for its position and size, then destroyed.
		entryRange=entryObj.transform.localScale.x*.5f;
		
		Destroy(entryObj);
	}/* Awake */
	
	public virtual void Update () {
		
		if(!ball || deactivated) return;
		
		if(frozenState==0){
			float entryDist=Vector3.Distance(entry, ball.transform.position);
			if(entryDist<entryRange){
				game.MidShotFreeze();
                Freeze();
			}
		}

	}/* Update */
	
    public virtual void Freeze(){
        gui.SetInfo("Press Z key or X button to rewind\nyour shot. This depletes your rewind\nbar so use carefully during the game.", 1000);
        Destroy(this.gameObject);
    }

}
