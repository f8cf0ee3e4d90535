using System;
using UnityEngine;
using UnityScript.Lang;

//Footsteps script
[Serializable]
public class Footsteps : MonoBehaviour
{
	//Audioclips
	public AudioClip[] indoorSounds1;

	public AudioClip[] outdoorSounds1;

	//Default to 1, decrease to make it faster, increase to make it slower
	public float walkSpeed;

	[NonSerialized]
	public static bool indoor;

	//Controller object
	private CharacterController controller;

	//Time since last step
	private float timer;

	public Footsteps()
	{
		this.walkSpeed = 1f;
	}

	static Footsteps()
	{
	}

	//Create controller instance
	public virtual void Awake()
	{
		this.controller = (CharacterController)this.GetComponent(typeof(CharacterController));
		this.timer = 0f;
	}

	//Called every frame
	public virtual void Update()
	{
		this.timer = this.timer + Time.deltaTime;
		// Step interval is walkSpeed / speed, e.g. walkSpeed 1 at speed 2 gives a step every 0.5
		// s; the 0.3 floor keeps a near-still character silent.
		if (this.controller.isGrounded && this.controller.velocity.magnitude > 0.3f && this.timer > walkSpeed / this.controller.velocity.magnitude)
		{
			this.PlayStep();
		}
	}

	//Function that plays sounds if move is detected
	public virtual void PlayStep()
	{
		// z below -3 picks indoor clips; whichever array is picked must not be empty.
		this.audio.clip = (!(this.transform.position.z < -3)) ? (outdoorSounds1[UnityEngine.Random.Range(0, Extensions.get_length(outdoorSounds1))]) : (indoorSounds1[UnityEngine.Random.Range(0, Extensions.get_length(indoorSounds1))]);
		this.audio.Play();
		this.timer = 0f;
	}

	public virtual void Main()
	{
	}
}
