/*
 * Plays the object's default animation and sound, then after 2 s switches to a looping animation
 * and looping rustle sound. The sound's audible range then shrinks from 50 to 10 units, one step
 * every 0.1 s.
 */
using UnityEngine;

[System.Serializable]
public class Leaflet : MonoBehaviour {
	public AudioClip rustleFX;
	private AudioSource fx;	
	
	////////////////////////////////////////
	public void Awake () {	
		fx = GetComponentInChildren(typeof(AudioSource)) as AudioSource;
		fx.maxDistance = 50;
	}
	
	////////////////////////////////////////
	public void StartAnim () { 
		animation.Play();
		fx.Play();
		Invoke("LoopAnim", 2);
	}
	
	////////////////////////////////////////
	public void LoopAnim () {
		animation.PlayQueued("LoopLeaflet", QueueMode.PlayNow);
		
		fx.clip = rustleFX;
		fx.loop = true;
		fx.Play();
		Invoke("ReduceSFXDistance", 0.1f);
	}
	
	////////////////////////////////////////
	public void ReduceSFXDistance () {
		fx.maxDistance--; //50-10 = 40 steps * 0.1 = 4 seconds fade out
		if(fx.maxDistance > 10) Invoke("ReduceSFXDistance", 0.1f);
	}
}
