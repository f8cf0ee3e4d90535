/*
 * Once AttachToCamera has been given a camera transform, copies that camera's position and
 * rotation onto this object every frame; before then Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class ListenerControl : MonoBehaviour {

	private _Main main;
	private GameControl game;
	
	private Transform cam;
	private Transform speaker;
	
	private bool attached;

	/////////////////////////////////////
	public void AttachToCamera (Transform c) {
		game = (GameControl)FindObjectOfType(typeof(GameControl));
		main = game.GetMain();	
		cam = c;
		attached = true;
	}
	
	/////////////////////////////////////
	public void Awake () {
	}

	/////////////////////////////////////
	public void Update () {
		if(!attached) return;
		transform.rotation = cam.rotation;
		transform.position = cam.position;
	}
}
