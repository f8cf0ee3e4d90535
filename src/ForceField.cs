/*
 * Acts as an invisible box that pushes the ball along the object's forward axis on every physics
 * step while the ball is inside, once GetGame has found the GameControl, and reports entry and
 * exit to GameControl.
 */
using System;
using UnityEngine;

[Serializable]
public class ForceField : MonoBehaviour
{
	private GameControl game;

	public float power;

	private Rigidbody target;

    private Vector3 sc;
    private bool underForce;

    public ForceField()
	{
		this.power = 1f;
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

		this.sc = this.transform.localScale * 0.5f;
		this.renderer.enabled = false;
	}

    public virtual void FixedUpdate()
    {
        if (!this.game)
        {
            return;
        }

        Vector3 pos = this.transform.InverseTransformPoint(this.target.transform.position);
        // Local coordinates within ±0.5 mean the ball is inside the object's scaled unit cube.
        if (Mathf.Abs(pos.x) < 0.5f && Mathf.Abs(pos.y) < 0.5f && Mathf.Abs(pos.z) < 0.5f)
        {
            this.target.AddForce(this.power * 40 * this.transform.forward);
            // The flag makes SetUnderForce fire only on entering and leaving, not on every step.
            if (!this.underForce)
            {
                this.underForce = true;
                this.game.SetUnderForce(true);
            }
        }
        else if (this.underForce)
        {
            this.underForce = false;
            this.game.SetUnderForce(false);
        }
    }

	public virtual void Main()
	{
	}
}
