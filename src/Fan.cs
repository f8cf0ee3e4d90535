/*
 * Spins the object and pushes the ball along its local down axis while the ball is within 10 units
 * of its vertical axis and, unless fallOff is 0, inside a depth band below it, once GetGame has
 * found the GameControl.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

//Fan tool script
[Serializable]
public class Fan : MonoBehaviour
{
	private GameControl game;

	public float power;

	public float fallOff;

	private Rigidbody target;

	private float range;

	private bool constant;

	public Fan()
	{
		this.power = 1f;
		this.fallOff = 0.2f;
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
		this.constant = this.fallOff == 0f;
		// A fallOff of 0 means constant force; otherwise force fades to nothing over 3 / fallOff
		// units, so 0.2 gives 15.
		this.range = ((!this.constant) ? (3f / this.fallOff) : 1000f);
	}

	public virtual void FixedUpdate()
	{
		if (!this.game)
		{
			return;
		}
		this.transform.Rotate(Vector3.up * Time.deltaTime * this.power * 500f);
		Vector3 localTarget = this.transform.InverseTransformPoint(this.target.transform.position);
		float depth = localTarget.y + 3.75f;
		localTarget.y = 0f;
		float distance = localTarget.magnitude;
		if (distance >= 10f)
		{
			return;
		}
		float amount = this.power * 50f;
		if (!this.constant)
		{
			// There is no force outside the band from 0 down to -range; inside it, force scales
			// linearly, so depth -6 with range 15 gives 9/15 of full force.
			if (depth > 0f || !(depth >= -this.range))
			{
				return;
			}
			amount = amount * (this.range + depth) / this.range;
		}
		this.target.AddForce(amount * (-this.transform.up));
	}

	public virtual void Main()
	{
	}
}
