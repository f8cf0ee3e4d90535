using UnityEngine;

/// <summary>
/// The main camera of a hole. Modes: 0 idle, 1 aim behind the ball, 2 follow the ball, 3 orbit,
/// 4 hole ended, 6 fly with the owl, 8 fly-thru along the hole's FlyThru points, 9 rewind. A
/// tutorial or camera freeze holds a fixed view over any mode.
/// </summary>
[System.Serializable]
public class VGCamera : MonoBehaviour
{
    public float distance = 6;
    public float followDistance = 8;
    public float aimPitch = 20;
    public float flyThruSpeed = 0.25f; // legs per second

    private GameControl game;
    private OwlFly owl;
    private Transform ball;
    private Transform hole;
    private Transform[] flyPoints = new Transform[0];
    private int mode;
    private float distanceFactor = 1;
    private float yaw;
    private float pitch;
    private float flyTimer;
    private int orbitIndex;
    private bool frozen;
    private Vector3 freezePos;
    private Vector3 freezeTarget;

    public virtual void Awake()
    {
        GameObject ft = GameObject.Find("FlyThru");
        if (ft)
        {
            flyPoints = new Transform[ft.transform.childCount];
            for (int i = 0; i < flyPoints.Length; i++) flyPoints[i] = ft.transform.GetChild(i);
        }
        hole = GameObject.Find("Hole").transform;
        pitch = aimPitch;
        GetGame();
    }

    public virtual void GetGame()
    {
        game = (GameControl) FindObjectOfType(typeof(GameControl));
        owl = (OwlFly) FindObjectOfType(typeof(OwlFly));
        // The hole scene may wake before the base scene that holds the game.
        if (game) ball = game.GetBallTransform();
        else Invoke("GetGame", 0.1f);
    }

    public virtual void SetMode(int m)
    {
        // Leaving the owl ends its flight; entering starts it where the camera is.
        if (mode == 6 && m != 6) owl.EndFly();
        if (m == 6 && mode != 6)
        {
            owl.StartFly(transform.position, transform.rotation, game.GetSensitivity());
            game.StartFlyView();
            owl.PlaySFX(true);
        }
        // A frozen view holds the camera, not the aim.
        if (m == 1 && !frozen) yaw = transform.eulerAngles.y;
        if (m == 3)
        {
            orbitIndex = 0;
            game.SetOrbitGUI(1, flyPoints.Length);
        }
        mode = m;
    }

    public virtual void StartAim(Transform startNull)
    {
        yaw = startNull.eulerAngles.y;
        pitch = aimPitch;
        ResetCamera();
    }

    public virtual void ResetCamera()
    {
        frozen = false;
        if (ball) PlaceBehindBall(distance * distanceFactor);
    }

    public virtual void SetDistanceFactor(float f)
    {
        distanceFactor = f;
    }

    public virtual bool CanFlyThru()
    {
        return flyPoints.Length > 1;
    }

    public virtual void StartFirstFlyThru()
    {
        flyTimer = 0;
        SetMode(8);
    }

    public virtual void QuitFlyThru()
    {
        flyTimer = flyPoints.Length - 1;
    }

    public virtual void EndFlyThru()
    {
        flyTimer = 0;
        SetMode(0);
    }

    /// <summary>
    /// Steps to the next orbit view; false after the last one.
    /// </summary>
    public virtual bool NextOrbit()
    {
        orbitIndex++;
        if (orbitIndex >= flyPoints.Length) return false;
        game.SetOrbitGUI(orbitIndex + 1, flyPoints.Length);
        return true;
    }

    public virtual void SetFreezeTut(bool f, Vector3 pos, Vector3 target)
    {
        frozen = f;
        freezePos = pos;
        freezeTarget = target;
    }

    public virtual void LateUpdate()
    {
        if (!game) return;
        if (frozen)
        {
            transform.position = freezePos;
            transform.LookAt(freezeTarget);
            return;
        }
        if (mode == 1)
        {
            Vector2 aim = game.GetAim(30, 1);
            yaw += aim.x;
            // While the club is drawn back the vertical input sets its power, not the view.
            if (!Input.GetMouseButton(0) && !Input.GetButton("BtnMain")) pitch = Mathf.Clamp(pitch + aim.y, 5, 60);
            PlaceBehindBall(distance * distanceFactor);
        }
        else if (mode == 2 || mode == 9)
        {
            Vector3 v = game.ball.velocity;
            v.y = 0;
            if (v.magnitude > 0.5f)
            {
                float heading = Quaternion.LookRotation(v).eulerAngles.y;
                yaw += Mathf.DeltaAngle(yaw, heading) * Mathf.Clamp01(Time.deltaTime * 2);
            }
            if (mode == 2) yaw += game.GetFollowView(30, 1).x;
            PlaceBehindBall(followDistance * distanceFactor);
        }
        else if (mode == 3)
        {
            transform.position = flyPoints[orbitIndex].position;
            transform.LookAt(hole.position);
        }
        else if (mode == 4)
        {
            yaw += Time.deltaTime * 10;
            PlaceBehindBall(followDistance);
        }
        else if (mode == 6)
        {
            transform.position = owl.transform.position;
            transform.rotation = owl.transform.rotation;
        }
        else if (mode == 8)
        {
            flyTimer += Time.deltaTime * flyThruSpeed;
            int last = flyPoints.Length - 1;
            if (flyTimer >= last)
            {
                transform.position = flyPoints[last].position;
                transform.LookAt(hole.position);
                if (game.GetGameState() == 6) game.EndFlyThru();
                return;
            }
            int i = Mathf.FloorToInt(flyTimer);
            transform.position = Vector3.Lerp(flyPoints[i].position, flyPoints[i + 1].position, flyTimer - i);
            transform.LookAt(hole.position);
        }
    }

    private void PlaceBehindBall(float dist)
    {
        transform.rotation = Quaternion.Euler(pitch, yaw, 0);
        transform.position = ball.position + Vector3.up * 0.5f - transform.forward * dist;
    }
}
