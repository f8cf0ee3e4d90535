using UnityEngine;

/// <summary>
/// The ball: its electric look while a shot runs, the trail of each shot, its replay colour and
/// its sounds.
/// </summary>
[System.Serializable]
public class BallControl : MonoBehaviour
{
    public GameObject electric;
    public AudioSource rewindSFX;
    public AudioSource pipeSFX;

    private GameControl game;
    private Renderer inner;
    private Texture playerTexture;
    private BallTrail trail;

    public virtual void Awake()
    {
        game = (GameControl) FindObjectOfType(typeof(GameControl));
        inner = (Renderer) transform.Find("BallInner").GetComponent(typeof(Renderer));
        ReplayManager.AddObject("ball", this);
    }

    public virtual void SetElectric(bool on)
    {
        if (electric) electric.active = on;
    }

    public virtual void AddTrail(int player)
    {
        GameObject go = new GameObject("BallTrail" + player);
        trail = go.AddComponent<BallTrail>();
        trail.Follow(transform);
        ReplayManager.SetTrail(trail);
    }

    public virtual void DropTrail()
    {
        if (trail) trail.Drop();
    }

    /// <summary>
    /// The replayed or rewound ball is moved by the recording, in the colour of the player who
    /// shot.
    /// </summary>
    public virtual void StartReplay(int prevGameState = 0)
    {
        rigidbody.isKinematic = true;
        playerTexture = inner.material.mainTexture;
        inner.material.mainTexture = game.GetReplayBallColour();
    }

    public virtual void EndReplay()
    {
        rigidbody.isKinematic = false;
        inner.material.mainTexture = playerTexture;
    }

    public virtual void PlayRewindSFX()
    {
        if (rewindSFX) rewindSFX.Play();
    }

    public virtual void PipeFX()
    {
        if (pipeSFX) pipeSFX.Play();
    }
}
