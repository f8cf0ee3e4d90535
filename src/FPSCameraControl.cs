using UnityEngine;

/// <summary>
/// While enabled, keeps the camera at the Player's eye and turns the Player to face where the
/// camera looks, so walking follows the view. It runs in Update, so that the menu's own Update
/// already sees the camera where the Player stands.
/// </summary>
[System.Serializable]
public class FPSCameraControl : MonoBehaviour
{
    public Transform player;
    public float eyeHeight = 0.8f;

    public virtual void Awake()
    {
        if (!player) player = GameObject.Find("Player").transform;
    }

    public virtual void Update()
    {
        transform.position = player.position + Vector3.up * eyeHeight;
        Vector3 e = player.eulerAngles;
        e.y = transform.eulerAngles.y;
        player.eulerAngles = e;
    }
}
