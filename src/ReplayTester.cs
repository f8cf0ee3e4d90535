/*
 * Exposes ReplayManager's static record and replay calls as instance methods of a component; each
 * one forwards the call directly and adds no checks of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class ReplayTester : MonoBehaviour
{
    public void Awake()
    {
    }

    public void StartRecord()
    {
        ReplayManager.StartRecording();
    }

    public void StopRecord()
    {
        ReplayManager.StopRecording();
    }

    public void StartReplay()
    {
        ReplayManager.StartReplay();
    }

    public void EndReplay()
    {
        ReplayManager.EndReplay();
    }
}
