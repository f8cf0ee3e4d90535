using UnityEngine;

/// <summary>
/// The path of one shot: a point each time the ball has moved on by spacing.
/// </summary>
[System.Serializable]
public class BallTrail : MonoBehaviour
{
    public float spacing = 0.25f;
    public UnityScript.Lang.Array points = new UnityScript.Lang.Array();
    public bool hidden;

    private Transform target;

    public virtual void Follow(Transform t)
    {
        target = t;
    }

    public virtual void Drop()
    {
        target = null;
    }

    public virtual void Update()
    {
        if (!target) return;
        Vector3 p = target.position;
        if (points.Count == 0 || Vector3.Distance((Vector3) points[points.Count - 1], p) >= spacing) points.Add(p);
    }

    public virtual void HideTrail() { hidden = true; }
    public virtual void ShowTrail() { hidden = false; }
}
