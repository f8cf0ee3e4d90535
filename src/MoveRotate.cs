/*
 * Moves a kinematic rigidbody around the positions list in a loop, pausing at each point, and/or
 * spins it, optionally with timed pauses. A looping sound fades in and out with each move. While
 * ReplayManager marks a replay, FixedUpdate does nothing.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class MoveRotate : MonoBehaviour {

	// move and rotate kinematimatic object like stack of logs
	//	need a rigidbody, collider
	public float moveSpeed;
    public bool moveBuffered=true;

	public float positionPause;
	/// <summary>
	/// Integer part picks the starting segment and fractional part the progress along it: 1.25
	/// starts a quarter of the way from positions[1] to positions[2].
	/// </summary>
	public float positionOffset;	// non zero to initially start at another position
	
	public Vector3[] positions;
	
	public Vector3 rotateSpeed=Vector3.zero;
	
	public float rotatePauseInterval;
	public float rotatePauseLength;
	
	private bool MOVE;
	private bool ROTATE;
	private bool REPLAY;
	private bool rotatePause;
	
	private int posIndex;
	private Vector3 posTarget;
	private Vector3 posSource;
	
	private AudioSource sfx;
	
	private float timer;
	private float rotTimer;
	private float dt;
	
	private GameControl game;
	
	public virtual void Awake () {
		rigidbody.mass=100;
		rigidbody.drag=rigidbody.angularDrag=0;
		rigidbody.useGravity=false;
		rigidbody.isKinematic=true;
		
		// Moving needs a positive speed and at least two points. With neither moving nor rotating,
		// the rigidbody is removed.
		MOVE=moveSpeed>0 && positions.Length>1;
		ROTATE=rotateSpeed.magnitude>0;
		
		sfx=gameObject.GetComponent<AudioSource>();
		if(sfx){
			sfx.volume = (ROTATE && !rotatePause) ? 1 : 0;
			sfx.Play();
		}
		
		if(!MOVE && !ROTATE) Destroy(rigidbody);
		
		ReplayManager.AddObject("moverotate", this);
	}/* Awake */
	
	public virtual void Start () {
		if(MOVE)StartPosition();
		if(rotatePauseInterval>0) Invoke("RotatePause", rotatePauseInterval);
	}/* Start */
	
	public virtual void FixedUpdate () {
		
		if(REPLAY) return;
		
		if(MOVE){
			// timer runs from 0 to 1 across a segment at rate dt. Negative values are the pause
			// before the move, during which the object is held at posSource.
			timer+=dt*Time.deltaTime;
			
			if(timer>=0){
				if(timer>1) timer=1;
				// The eased curve gives 0 at t=0, 0.5 at t=0.5 and 1 at t=1, starting and stopping
				// slowly. It must match the same formula in StartPosition.
				float pt=moveBuffered ? (Mathf.Sin((-1+(timer*2))*Mathf.PI*.5f)+1)*.5f : timer;
				Vector3 pos = Vector3.Lerp(posSource, posTarget, pt);
				rigidbody.MovePosition(pos);
				if(timer==1) NextPosition();
				
				if(sfx) SetSFXVolume();
				
			}else rigidbody.MovePosition(posSource);
			
		}
		
		if(ROTATE && !rotatePause){
			// rotateSpeed*100 is degrees per second on each axis.
			Quaternion rot = Quaternion.Euler(rotateSpeed * 100 *Time.deltaTime);
			rigidbody.MoveRotation(rigidbody.rotation * rot);
		}
		
	}/* FixedUpdate */
	
    public virtual void StartPosition(){
		posIndex=(int)Mathf.Floor(positionOffset);
		posSource=positions[posIndex];
		posIndex+=1;
		if(posIndex==positions.Length)posIndex=0;
		posTarget=positions[posIndex];
		
		if(positionOffset==0){
			timer=-positionPause;
		}else{
			timer=positionOffset - Mathf.Floor(positionOffset);
		}
		
		float pt=moveBuffered ? (Mathf.Sin((-1+(timer*2))*Mathf.PI*.5f)+1)*.5f : timer;
		Vector3 pos = Vector3.Lerp(posSource, posTarget, pt);
		rigidbody.MovePosition(pos);

		
        // The segment takes distance/(moveSpeed*5) seconds. For example, 10 units at speed 2 gives
        // dt=1, so one second.
        dt= moveSpeed * 5 / Vector3.Distance(posSource, posTarget);
        }/* StartPosition */
	
    public virtual void NextPosition () {
        posSource=positions[posIndex];
        posIndex+=1;
        if(posIndex==positions.Length)posIndex=0;
        posTarget=positions[posIndex];
        dt=moveSpeed *5 / Vector3.Distance(posSource, posTarget);
        timer=-positionPause;
    }/* NextPosition */
    
    public virtual void RotatePause(){
		rotatePause=!rotatePause;
		// Alternates between spinning for rotatePauseInterval and stopping for rotatePauseLength.
		Invoke("RotatePause", rotatePause ? rotatePauseLength : rotatePauseInterval);
	}/* RotatePause */

    public virtual void SetSFXVolume(){
		// sin(timer*π) makes the sound silent at both ends of a segment and loudest halfway.
		float sv=Mathf.Sin(timer*Mathf.PI);
		sfx.volume=sv*GameControl.sfxVolume;
	}
	
    public virtual void StartReplay() { REPLAY=true; }
    public virtual void EndReplay() { REPLAY=false; }
	
	
}
