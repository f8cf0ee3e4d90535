/*
 * Calls the ball's pipe effect when the ball comes within 1 unit. It rearms only once the ball is
 * more than 2 units away, so a ball lingering near the edge does not retrigger it.
 */
using UnityEngine;

[System.Serializable]
public class PipeSFX : MonoBehaviour {

	private BallControl ball;
	private int fxState;
	
    public virtual void GetBall(){
		ball=FindObjectOfType(typeof(BallControl)) as BallControl;
		if(!ball){ Invoke("GetBall", .1f); }
	}
	public virtual void Awake () {
		Invoke("GetBall", .1f);
	}/* Awake */
	
	public virtual void FixedUpdate () {
		
		if(!ball) return;
		
		float ballDist=Vector3.Distance(transform.position, ball.transform.position);
		
		if(fxState==0 && ballDist < 1.0f){
			ball.PipeFX();
			fxState=1;
		}else if(fxState==1 && ballDist>2.0f){
			fxState=0;
		}
		
		
	}/* FixedUpdate */
}
