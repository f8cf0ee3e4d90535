using UnityEngine;

/// <summary>
/// On the ball: while the check is on, a ball that would pass through a collider between two
/// physics steps is put back at the contact.
/// </summary>
[System.Serializable]
public class DontGothroughThings : MonoBehaviour
{
    public float radius = 0.25f;

    private bool check;
    private Vector3 prevPos;

    public virtual void SetCheck(bool c)
    {
        check = c;
        prevPos = rigidbody.position;
    }

    public virtual void FixedUpdate()
    {
        if (!check) return;
        Vector3 move = rigidbody.position - prevPos;
        RaycastHit hit = new RaycastHit();
        // The ball's own collider is left out of the cast.
        collider.enabled = false;
        bool through = move.magnitude > radius && Physics.Raycast(prevPos, move, out hit, move.magnitude);
        collider.enabled = true;
        if (through)
        {
            rigidbody.position = hit.point - move.normalized * radius;
        }
        prevPos = rigidbody.position;
    }
}
