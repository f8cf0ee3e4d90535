/*
 * Holds the camera at camPosition, looking at camTarget, while the ball is inside a round zone
 * during game state 3. Awake reads the zone's centre and radius from entryObj and destroys it,
 * GetBall retries until ball, camera and game exist, and Update holds and releases the view. The
 * zone fires once until Reset re-arms it.
 */
using UnityEngine;

/// <summary>
/// A zone like MidShotFreeze: while the ball passes through it during a shot, the camera holds a
/// fixed view. Reset re-arms it for the next shot.
/// </summary>
[System.Serializable]
public class CameraFreeze : MonoBehaviour
{
    public GameObject entryObj;
    public Transform camPosition;
    public Transform camTarget;

    private GameControl game;
    private VGCamera cam;
    private BallControl ball;

    private Vector3 entry;
    private float entryRange;
    private int frozenState; // 0 armed, 1 holding, 2 spent

    public virtual void GetBall()
    {
        ball = FindObjectOfType(typeof(BallControl)) as BallControl;
        cam = FindObjectOfType(typeof(VGCamera)) as VGCamera;
        game = FindObjectOfType(typeof(GameControl)) as GameControl;
        // The three may wake later, so this retries every 0.1 s and Update does nothing until all
        // are found.
        if (!ball || !cam || !game) Invoke("GetBall", .1f);
    }

    public virtual void Awake()
    {
        Invoke("GetBall", .1f);
        entry = entryObj.transform.position;
        // The radius is half the marker's x scale, so a scale of 4 gives a 2-unit zone.
        entryRange = entryObj.transform.localScale.x * .5f;
        Destroy(entryObj);
    }

    public virtual void Update()
    {
        if (!ball || !cam || !game) return;
        bool inside = Vector3.Distance(entry, ball.transform.position) < entryRange;
        if (frozenState == 0 && inside && game.GetGameState() == 3)
        {
            cam.SetFreezeTut(true, camPosition.position, camTarget.position);
            frozenState = 1;
        }
        else if (frozenState == 1 && !inside) Release();
    }

    public virtual void Release()
    {
        cam.SetFreezeTut(false, camPosition.position, camTarget.position);
        frozenState = 2;
    }

    public virtual void Reset()
    {
        // Releases a view that is still held first, so the camera is not left frozen.
        if (frozenState == 1) Release();
        frozenState = 0;
    }
}
