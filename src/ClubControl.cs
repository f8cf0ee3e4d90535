using UnityEngine;

/// <summary>
/// The club at the ball. While aiming, a press of BtnMain or the left mouse button starts the
/// swing; pulling back (Mouse Y or the left stick down) sets the power and the release strikes.
/// Club 0 putts, club 1 chips; the right mouse button changes club, and chipping is refused where
/// the game forbids it (on the green).
/// </summary>
[System.Serializable]
public class ClubControl : MonoBehaviour
{
    public float pullRate = 2;
    public GameObject[] clubFX;

    private GameControl game;
    private GameHUD gui;
    private int clubNum;
    private bool canChip = true;
    private int state; // 0 idle, 1 aiming, 2 drawing back
    private float power;
    private bool replay;

    public virtual void Awake()
    {
        ReplayManager.AddObject("club", this);
    }

    public virtual void GetGame()
    {
        game = (GameControl) FindObjectOfType(typeof(GameControl));
        gui = (GameHUD) FindObjectOfType(typeof(GameHUD));
    }

    public virtual void Update()
    {
        if (state == 0 || replay) return;
        game.SetClubTransform();
        if (Input.GetMouseButtonDown(1)) SelectClub(clubNum == 0 ? 1 : 0);
        if (state == 1)
        {
            if (Input.GetButtonDown("BtnMain") || Input.GetMouseButtonDown(0))
            {
                state = 2;
                power = 0;
            }
        }
        else
        {
            power = Mathf.Clamp(power - (Input.GetAxis("Mouse Y") + Input.GetAxis("LeftThumb Y")) * pullRate, 0, 100);
            gui.SetAim(power, clubNum * 45);
            if (!Input.GetButton("BtnMain") && !Input.GetMouseButton(0))
            {
                // A release with no pull cancels the swing.
                if (power < 1) state = 1;
                else Strike();
            }
        }
    }

    public virtual void Strike()
    {
        state = 0;
        ReplayManager.StartRecording();
        game.HitBall(power, clubNum, 0);
    }

    public virtual void Aim()
    {
        if (!game) GetGame();
        state = 1;
        power = 0;
        game.SetClubTransform();
    }

    public virtual void AimForRehit()
    {
        if (!game) GetGame();
        state = 0;
        game.SetClubTransform();
    }

    public virtual void Deactivate()
    {
        state = 0;
    }

    public virtual void SetTransform(Vector3 pos, Quaternion rot)
    {
        transform.position = pos;
        transform.rotation = rot;
    }

    public virtual int GetClubNum()
    {
        return clubNum;
    }

    public virtual void SelectClub(int c)
    {
        clubNum = c;
        if (!replay) SetCanChip(canChip);
    }

    public virtual void SetCanChip(bool c)
    {
        canChip = c;
        if (!canChip && clubNum == 1)
        {
            clubNum = 0;
            if (!gui) GetGame();
            gui.StartNoChip();
        }
    }

    public virtual void SetClubFX()
    {
        foreach (GameObject fx in clubFX) fx.active = _Main.options[(int) _Main.OPS.FX] > 0;
    }

    public virtual void StartReplay() { replay = true; }
    public virtual void EndReplay() { replay = false; }
}
