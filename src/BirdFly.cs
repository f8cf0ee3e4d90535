using UnityEngine;

/// <summary>
/// The bird that perches by the club: it flies off toward the camera when a shot is played and
/// back to the club for the next, and stays where it is while frozen.
/// </summary>
[System.Serializable]
public class BirdFly : MonoBehaviour
{
    public Vector3 perchOffset = new Vector3(0.6f, -6.2f, 0);
    public Vector3 cameraOffset = new Vector3(1, 1, 3);
    public float flySpeed = 10;

    private ClubControl club;
    private int state; // 0 perched, 1 to the camera, 2 frozen, 3 back to the club

    public virtual void FlyToCamera() { state = 1; }
    public virtual void FlyBackToClub() { state = 3; }
    public virtual void Freeze() { state = 2; }

    public virtual void Update()
    {
        if (!club) club = (ClubControl) FindObjectOfType(typeof(ClubControl));
        if (!club || state == 2 || Camera.main == null) return;
        Transform cam = Camera.main.transform;
        Vector3 target = state == 1 ? cam.position + cam.rotation * cameraOffset : club.transform.TransformPoint(perchOffset);
        if (state == 0)
        {
            transform.position = target;
            return;
        }
        Vector3 to = target - transform.position;
        float step = flySpeed * Time.deltaTime;
        if (to.magnitude > step) to = to.normalized * step;
        else if (state == 3) state = 0;
        transform.position += to;
        if (to.magnitude > 0) transform.rotation = Quaternion.LookRotation(to);
    }
}
