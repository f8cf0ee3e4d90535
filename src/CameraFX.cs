using UnityEngine;

/// <summary>
/// The camera's effects by the effects option: 0 off, 1 medium, 2 high.
/// </summary>
[System.Serializable]
public class CameraFX : MonoBehaviour
{
    public Behaviour[] mediumFX = new Behaviour[0];
    public Behaviour[] highFX = new Behaviour[0];

    private int level;

    public virtual void UpdateFX(int l)
    {
        level = l;
        foreach (Behaviour fx in mediumFX) fx.enabled = level >= 1;
        foreach (Behaviour fx in highFX) fx.enabled = level >= 2;
    }
}
