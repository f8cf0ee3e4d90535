/*
 * Watches a hidden box volume, stretched to 6 units along z, for GameControl's ball. Each time the
 * ball leaves the box, it reports to GameControl once whether its last position inside was in the
 * positive-z half.
 */
using UnityEngine;

[System.Serializable]
public class GreenAccess : MonoBehaviour {

	private GameControl game;
	private Rigidbody target;
	private bool enterred;
	private bool onGreen;

	////////////////////////////////////////
	public void GetGame () {
	 	game = (GameControl)FindObjectOfType(typeof(GameControl));
	 	// Retries every 0.1 s until a GameControl exists.
	 	if(game) target = game.ball;
	 	else Invoke("GetGame", 0.1f);
	}
	
	////////////////////////////////////////
	public void Awake () {
		Invoke("GetGame", 0.1f);
		int s = 6;
		Vector3 scale = transform.localScale;
		scale.z = s;
		transform.localScale = scale;
		renderer.enabled = false;
		enterred = onGreen = false;
	}
	
	////////////////////////////////////////
	public void FixedUpdate () {
		if(!game) return;
		// Local coordinates within ±0.5 mean the ball is inside this transform's box.
		Vector3 tp = transform.InverseTransformPoint(target.transform.position);
		if(Mathf.Abs(tp.x) < 0.5f && Mathf.Abs(tp.y) < 0.5f && Mathf.Abs(tp.z) < 0.5f){
			onGreen = tp.z > 0;
			enterred = true;
		} else if(enterred){
			enterred = false;
			game.SetOnGreen(onGreen);
		}
	}
}
