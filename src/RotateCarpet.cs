/*
 * Turns the object about its vertical axis in 90-degree steps from its starting heading, once
 * every flipPause seconds when that is positive. It registers with ReplayManager, so its pose is
 * recorded and its script is disabled during playback.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateCarpet : MonoBehaviour
{
    public float flipPause;

    public bool flipAntiClockwise;

    public bool flipPingPong;

    private int flipIndex;

    private float startRot;

    public void Awake()
    {
	startRot = transform.eulerAngles.y;
        if (flipPause > 0f)
        {
            InvokeRepeating("Flip", flipPause, flipPause);
        }

        ReplayManager.AddObject("rotatecarpet", this);
    }

    public void Flip()
    {
        flipIndex++;
        if (flipIndex == 4)
        {
            flipIndex = 0;
            if (flipPingPong)
            {
                flipAntiClockwise = !flipAntiClockwise;
            }
        }

        // flipIndex cycles 1, 2, 3, 0. Clockwise with startRot 10, the headings are 100, 190, 280,
        // 10. With flipPingPong set, the direction reverses each time the index wraps to 0.
        float y = startRot + (float)flipIndex * 90f * (float)((!flipAntiClockwise) ? 1 : (-1));
        Vector3 eulerAngles_ = transform.eulerAngles;
        eulerAngles_.y = y;
        transform.eulerAngles = eulerAngles_;
    }
}
