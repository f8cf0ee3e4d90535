using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mouse look, smoothed over the last few frames: yaw from Mouse X, pitch from Mouse Y (inverted
/// by invertY), scaled by sensitivityX and sensitivityY, turning from the rotation it was reset to.
/// </summary>
[System.Serializable]
public class SmoothMouseLook : MonoBehaviour
{
    public float sensitivityX = 3;
    public float sensitivityY = 3;
    public bool invertY = false;
    public float minimumY = -80;
    public float maximumY = 80;
    public int frameCounter = 5;

    private float rotationX;
    private float rotationY;
    private List<Vector2> recent = new List<Vector2>();
    private Quaternion originalRotation;

    public virtual void Awake()
    {
        originalRotation = transform.localRotation;
    }

    public virtual void Reset(Quaternion rot)
    {
        originalRotation = rot;
        rotationX = rotationY = 0;
        recent.Clear();
    }

    public virtual void Update()
    {
        rotationX += Input.GetAxis("Mouse X") * sensitivityX;
        rotationY += Input.GetAxis("Mouse Y") * sensitivityY * (invertY ? -1 : 1);
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        recent.Add(new Vector2(rotationX, rotationY));
        if (recent.Count > frameCounter) recent.RemoveAt(0);
        Vector2 avg = Vector2.zero;
        foreach (Vector2 r in recent) avg += r;
        avg /= recent.Count;
        transform.localRotation = originalRotation * Quaternion.Euler(-avg.y, avg.x, 0);
    }
}
