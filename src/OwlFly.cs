/*
 * Free-flying body steered by the mouse-look camera. It is parked 10000 units up while idle.
 * StartFly moves it to a given pose, backs it out of overlapping geometry, and scales look
 * sensitivity. FixedUpdate then moves it by input relative to the camera's heading.
 */
using UnityEngine;

[System.Serializable]
public class OwlFly : MonoBehaviour {

	private GameControl game;
	
	private Rigidbody rb;
	private float flySpeed=13;
	private bool flying=false;
	private Vector3 prevPos;
	private float inputSensitivity=1;
	private Vector2 smlSensitivity;
	private SmoothMouseLook sml;
	
	public virtual void Awake () {
		rb=rigidbody;
		sml=GetComponent<SmoothMouseLook>();
		game=FindObjectOfType(typeof(GameControl)) as GameControl;
		// The original sensitivities are kept so each StartFly scales from them rather than
		// compounding.
		smlSensitivity = new Vector2(sml.sensitivityX, sml.sensitivityY);
		rb.isKinematic=true;
		
		transform.position=Vector3.up *10000;
	}/* Awake */
	
	
    public virtual void StartFly (Vector3 pos, Quaternion rot, float sens) {
		sml.Reset(rot);
		sml.sensitivityX=smlSensitivity.x * sens;
		sml.sensitivityY=smlSensitivity.y * sens;
		
		transform.rotation=rot;
		transform.position=pos;
		// Steps back along local -z, up to 50 units, until no collider lies within a sphere of
		// radius 2.
		for(int i=0; i<50;i++){
			if(Physics.CheckSphere(transform.position, 2)){
				transform.Translate(0,0,-1);
			}else{ break; }
			
		}
		prevPos=rb.position;
		rb.isKinematic=false;
		flying=true;
		
	}/* StartFly */
	
    public virtual void EndFly(){
		rb.isKinematic=true;
		flying=false;
		transform.position=Vector3.up *10000;
		PlaySFX(false);
	}/* EndFly */
	
    public virtual void PlaySFX (bool yes) {
		if(yes) audio.Play();
		else audio.Stop();
	}
	
	
	public virtual void FixedUpdate () {
		if(Camera.main==null || !flying) return;
		// Only the camera's yaw is used, so forward and sideways input stays horizontal.
		Quaternion camRotFlat = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
		Vector3 newPos =Vector3.zero;
		
		if(Input.GetAxis("Vertical")!=0) newPos+=camRotFlat * Vector3.forward * flySpeed * inputSensitivity * Input.GetAxis("Vertical") * Time.deltaTime;
		if(Input.GetAxis("Horizontal")!=0) newPos+=camRotFlat * Vector3.right * flySpeed * inputSensitivity * Input.GetAxis("Horizontal") * Time.deltaTime;
		// The Triggers axis climbs ten times faster than the mouse buttons do.
		newPos+=Input.GetAxis("Triggers")*Vector3.up * flySpeed * inputSensitivity * Time.deltaTime * 10;
		
		if(Input.GetMouseButton(0)) newPos+=Vector3.up * flySpeed * inputSensitivity * Time.deltaTime;
		else if(Input.GetMouseButton(1)) newPos+=Vector3.down * flySpeed * inputSensitivity * Time.deltaTime;
		
		// With no input the body turns kinematic so it stops dead instead of drifting, and it
		// turns non-kinematic again as soon as input resumes.
		if(newPos.magnitude>0){
			if(rb.isKinematic) rb.isKinematic=false;
			rb.MovePosition(transform.position + newPos);
		} else if (!rb.isKinematic) rb.isKinematic=true;
	}/* FixedUpdate */
	
}
