/*
 * Shows a hole's stroke number on a quad that turns toward the camera, raises a blocker once the
 * stroke count passes that number, and calls GameControl.FreeStroke when the ball nears a marker
 * point. GetGame retries every 0.1 s until a GameControl exists. Update waits for the camera that
 * GetGame caches, and it is paused between StartReplay and EndReplay.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FSHole : MonoBehaviour
{
	private GameControl game;

	private _Main main;

	public int strokeNumber;

	public Texture2D[] numbers;

	private Transform cam;

	private Transform strokePoly;

	private Renderer strokeRen;

	private Transform blocker;

	private bool blocked;

	/// <summary>
	/// World height the blocker is restored to; Init parks it at y 5000 while it is hidden.
	/// </summary>
	private float blockerY;

	private AudioSource blockerFX;

	private Vector3 holeNull;

	/// <summary>
	/// Set when the ball comes within 0.9 units of HoleNull and never cleared here, so FreeStroke
	/// fires once.
	/// </summary>
	private bool hit;

	private Transform ball;

	private bool replay;

	public FSHole()
	{
		this.strokeNumber = 1;
	}

	public virtual void GetGame()
	{
		this.game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		if (this.game)
		{
			this.cam = Camera.main.transform;
			this.ball = this.game.GetBallTransform();
		}
		else
		{
			this.Invoke("GetGame", 0.1f);
		}
	}

	public virtual void Awake()
	{
		this.Invoke("GetGame", 0.1f);
		this.Init();
	}

	public virtual void Init()
	{
		// The random suffix gives the object a name that the path lookups below are unlikely to
		// share with another FSHole.
		this.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition("FSHole", UnityEngine.Random.Range(0, 999).ToString()), UnityEngine.Random.Range(0, 999).ToString());
		Component[] renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		int i = 0;
		int length = ((System.Array)(renderers)).Length;
		for (; i < length; i++)
		{
			if (((Renderer)renderers[i]).gameObject.name == "Number")
			{
				this.strokePoly = ((Renderer)renderers[i]).gameObject.transform;
			}
		}
		this.strokeRen = (Renderer)((Component)this.strokePoly).gameObject.GetComponent(typeof(Renderer));
		// The index is strokeNumber - 1, so stroke 1 shows numbers[0].
		this.strokeRen.material.SetTexture("_MainTex", this.numbers[this.strokeNumber - 1]);
		this.blocker = GameObject.Find(RuntimeServices.op_Addition(this.name, "/Blocker")).transform;
		this.blocker.parent = null;
		this.blockerY = this.blocker.position.y;
		Vector3 hiddenPosition = this.blocker.position;
		hiddenPosition.y = 5000;
		this.blocker.position = hiddenPosition;
		this.blockerFX = (AudioSource)((Component)this.blocker).gameObject.GetComponent(typeof(AudioSource));
		this.holeNull = GameObject.Find(RuntimeServices.op_Addition(this.name, "/HoleNull")).transform.position;
	}

	public virtual void Update()
	{
		if (!this.cam || this.replay)
		{
			return;
		}
		Vector3 camPos = this.cam.position;
		// Levelling the target at the quad's own height keeps the turn about the vertical axis.
		camPos.y = this.strokePoly.position.y;
		this.strokePoly.LookAt(camPos);
		if (!this.hit)
		{
			float dist = Vector3.Distance(this.holeNull, this.ball.position);
			if (dist < 0.9f)
			{
				this.game.FreeStroke();
				this.hit = true;
			}
		}
	}

	public virtual void Block(int num, bool inReplay)
	{
		// The strokes left select the texture: strokeNumber 3 with num 1 gives numbers[2], while
		// num 4 gives -1, which maps to index 9.
		int cap = this.strokeNumber - num;
		if (cap < 0)
		{
			cap = 9;
		}
		this.strokeRen.material.mainTexture = this.numbers[cap];
		// The blocker rises only on the change into blocked, and its sound stays silent during a
		// replay.
		if (!this.blocked && num > this.strokeNumber)
		{
			float y = this.blockerY;
			Vector3 position = this.blocker.position;
			position.y = y;
			this.blocker.position = position;
			this.strokeRen.material.mainTexture = this.numbers[9];
			if (!inReplay)
			{
				this.blockerFX.Play();
			}
			this.blocked = true;
		}
		else
		{
			// A count at or below strokeNumber hides a raised blocker again at y 5000.
			if (this.blocked && num <= this.strokeNumber)
			{
				int y3 = 5000;
				Vector3 position2 = this.blocker.position;
				position2.y = y3;
				this.blocker.position = position2;
				this.blocked = false;
			}
		}
	}

	public virtual void StartReplay()
	{
		this.replay = true;
	}

	public virtual void EndReplay()
	{
		this.replay = false;
	}

	public virtual void Main()
	{
	}
}
