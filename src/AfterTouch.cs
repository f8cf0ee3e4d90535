/*
 * Keeps this object on the ball each physics step and runs a three-state machine. In "aiming" it
 * faces the camera horizontally. StartShot switches to "getonball", which pitches the object until
 * it passes 86 degrees, snaps it to 90 and enters "oktoboost". In "oktoboost", two pairs of input
 * axes push the ball relative to the camera's view while draining the game's rewind value. Nothing
 * runs until GetGame, retried every 0.1 s, finds a GameControl and sets ball and cam.
 */
using UnityEngine;

[ System.Serializable ]
public class AfterTouch : MonoBehaviour {
	private GameControl game;

	private float power = 1;
	/// <summary>
	/// Holds "aiming", "getonball" or "oktoboost"; any other value only makes FixedUpdate follow
	/// the ball.
	/// </summary>
	private string state;
	
	private Rigidbody ball;
	
	private Transform cam;
	private Transform bugNull;
	
	private float heightOnBall;
	
	private ParticleSystem particles;
	/// <summary>
	/// 1 after a start, 2 after a stop, 0 once GetBoostState has read it.
	/// </summary>
	private int boostState;
	
	private bool inReplay;
	
	public void GetGame () {
		game = (GameControl)FindObjectOfType(typeof(GameControl));
		
		if ( game ) {
			ball = game.ball;
			cam = Camera.main.transform;
			StartAim (); }
		else Invoke ( "GetGame" , .1f ); }

	void Awake () {
		Invoke ( "GetGame" , .1f );

		GameObject bn = new GameObject ( "ATBugNull" );
		bugNull = bn.transform;

		// SetBoost below calls into particles straight away, so a child ParticleSystem must exist
		// when Awake runs.
		particles = (ParticleSystem)GetComponentInChildren(typeof(ParticleSystem));
		SetBoost(2);
		
		ReplayManager.AddObject ( "aftertouch" , this ); }

	void FixedUpdate () {
		if ( ! game ) return;
		
		transform.position = ball.position;
		
		if ( state == "aiming" ) {
			//	move the aftertouch with the camera
			var look = cam.position;
			look.y = transform.position.y;
			transform.LookAt ( look );
			// The look target shares the object's height, so LookAt only turns it about y; this
			// then adds a 3-degree pitch.
			transform.Rotate ( 3 , 0 , 0 ); }
		
		else if ( state == "getonball" ) {
			// At 150 degrees per second, the pitch climbs from about 3 to past 86 in roughly 0.55
			// s.
			transform.Rotate ( Time.deltaTime * 150 , 0 , 0 );
			
			//	climb to next state
			if ( transform.eulerAngles.x > 86 ) {
				var e = transform.eulerAngles;
				e.x = 90;
				transform.eulerAngles = e; //set the rotation angle to 90 instead of 86
				
				StartBoost (); } }

		//	is okay to boost, and apply boost and angle
		else if ( state == "oktoboost" ) {
			var rightthumbX = Input.GetAxis ( "RightThumb X");
			var rightthumbY = Input.GetAxis("RightThumb Y"); 
			
			var ataftX = Input.GetAxis("AfterTouch X"); 
			var ataftY = Input.GetAxis("AfterTouch Y"); 
			
			var moveH = rightthumbX + ataftX;
			
			var moveV = rightthumbY - ataftY;

			if ( moveH != 0 || moveV != 0 ) {
				var rewind = game.GetRewind();
				// With rewind under 1 no force is applied and any running boost effect is stopped.
				if ( rewind < 1){
					game.UpdateRewind ( -3 );
					
					//force boost stop or it will use infinite fuel when tapped
					if ( particles.isPlaying ) SetBoost(2);
				}else{
					var v3 = ball.velocity; // horizontal ball velocity
					v3.y = 0;
					
					var speed = v3.magnitude;
					
					float setSpeed = 0;
					// Example with power 1: a horizontal speed of 3 gives (3-1)*200 = 400, while 7
					// gives 1200, clamped to 1000; at 1 or below the step returns early and leaves
					// the particles as they were.
					if ( speed <= 1 )
						setSpeed = 0;
					else
						setSpeed = Mathf.Clamp ( ( speed - 1 ) * 200 * power , 0 , 1000 );
					
					if ( setSpeed <= 0 ) return;
		
					if ( ! particles.isPlaying ) SetBoost ( 1 );
		
					//	orient bugnull with aim
					bugNull.position = cam.position;
					
					var pos = transform.position.y;
					var pos2 = bugNull.position;
					pos2.y = pos;
					// bugNull sits at the camera but at the ball's height, so after LookAt its
					// forward is the flat camera-to-ball direction.
					bugNull.position = pos2;
					
					bugNull.LookAt ( transform.position );
					
					//	apply torque forward
					var torque = -moveV * bugNull.transform.forward + moveH	* bugNull.transform.right;
					
					ball.AddForce ( setSpeed * torque * Time.deltaTime );
					
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(-torque), Time.deltaTime * 5);
					
					// Drains 6 units of rewind per second of boosting.
					game.UpdateRewind ( -6 * Time.deltaTime );
				}
			}else{ //no input
				if ( particles.isPlaying ) SetBoost(2);
			}
		}
	}
	
	public void StartAim () {
		state = "aiming";
		SetBoost(2); }
	
	public void StartShot () {
		state = "getonball"; }

	public void StartBoost () { state = "oktoboost"; }

	public void SetBoost ( int b ) {
		if ( b == 1 ) {
			particles.Play ();

			if ( ! inReplay)
				audio.Play ();
			
			boostState = 1; }
		else if ( b == 2 ){
			particles.Stop ();

			audio.Stop ();
			
			boostState = 2; }}

	/// <summary>
	/// One-shot read: it returns 1 or 2 once after SetBoost, then 0 until the next call.
	/// </summary>
	public int GetBoostState () {
		int returnVal = 0;
		if ( boostState != 0 ) {
			returnVal = boostState;
			boostState = 0; }
		return returnVal; }

	public void StartReplay () { 
		inReplay = true; }
	public void EndReplay () { 
		inReplay = false; }

}
