/*
 * Acts as an invisible box that cuts the ball's velocity once when it enters, after GetGame has
 * found the GameControl.
 */
using System;
using UnityEngine;

[Serializable]
public class ForceKiller : MonoBehaviour
{
	private GameControl game;

	public float kill;

	private Rigidbody target;

	private bool hit;

	public ForceKiller()
	{
		this.kill = 0.5f;
	}

	public virtual void GetGame()
	{
		this.game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		if (this.game)
		{
			this.target = this.game.ball;
		}
		else
		{
			this.Invoke("GetGame", 0.1f);
		}
	}

	public virtual void Awake()
	{
		this.Invoke("GetGame", 0.1f);
		this.renderer.enabled = false;
	}

	public virtual void FixedUpdate()
	{
		if (!this.game)
		{
			return;
		}
		if (!this.hit)
		{
			Vector3 pos = this.transform.InverseTransformPoint(this.target.transform.position);
			if (Mathf.Abs(pos.x) < 0.5f && Mathf.Abs(pos.y) < 0.5f && Mathf.Abs(pos.z) < 0.5f)
			{
				print("force kill");
				// With kill at 0.5, a speed of 8 drops to 4.
				this.target.velocity = this.target.velocity * this.kill;
				this.hit = true;
			}
		}
		else
		{
			// Re-arms only once the ball's speed falls below 0.1, so a single pass through the box
			// slows it once.
			if (!(this.target.velocity.magnitude >= 0.1f))
			{
				this.hit = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
