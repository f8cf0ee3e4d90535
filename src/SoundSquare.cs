/*
 * Makes the audio sources on this object and its children audible only while target is inside the
 * object's box. Awake gathers the sources and saves each one's min and max distance. Init must be
 * called afterwards; until then Update does nothing. Instead of changing volume, a source is
 * silenced by collapsing its distance range and restored by putting the saved range back, so every
 * source keeps playing throughout. The state changes only when target crosses the box boundary.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundSquare : MonoBehaviour
{
    public Transform target;

    private UnityScript.Lang.Array sounds;

    private UnityScript.Lang.Array volumes;

    private bool inside;

    private float defaultVolume;

    private UnityScript.Lang.Array rolloffs;

    private bool ready;

    public void Awake()
    {
        UnityScript.Lang.Array array = GetComponents(typeof(AudioSource));
        sounds = array.Concat((System.Collections.ICollection)GetComponentsInChildren(typeof(AudioSource)));
        rolloffs = new UnityScript.Lang.Array();
        for (int i = 0; i < sounds.Count; i++)
        {
            rolloffs.Add(new Vector2(
                ((AudioSource)sounds[i]).minDistance,
                ((AudioSource)sounds[i]).maxDistance
            ));
        }
    }

    /// <summary>
    /// Depends on Awake having filled sounds. The initial state is applied here, because Update
    /// only reacts to changes.
    /// </summary>
    public virtual void Init()
    {
        volumes = new UnityScript.Lang.Array();
        for (int i = 0; i < sounds.Count; i++)
        {
            volumes.Add(((AudioSource)sounds[i]).volume);
        }

        if (IsInside())
        {
            inside = true;
        }
        else
        {
            inside = false;
            MuteSounds();
        }

        ready = true;
    }

    public void Update()
    {
        if (!ready)
        {
            return;
        }

        if (IsInside())
        {
            if (!inside)
            {
                inside = true;
                PlaySounds();
            }

            return;
        }

        if (inside)
        {
            inside = false;
            MuteSounds();
        }
    }

    public virtual bool IsInside()
    {
		// The target counts as inside when its position in local space lies within ±0.5 on every
		// axis, which is the object's box as scaled by its transform. For example, with scale (10,
		// 4, 10) at the origin and no rotation, the point (3, 1, −4) becomes (0.3, 0.25, −0.4) and
		// is inside.
		Vector3 vector = transform.InverseTransformPoint(target.transform.position);
        bool result = Mathf.Abs(vector.x) < 0.5f;
        if (result)
        {
            result = Mathf.Abs(vector.y) < 0.5f;
        }

        if (result)
        {
            result = Mathf.Abs(vector.z) < 0.5f;
        }

        return result;
    }

    /// <summary>
    /// Shrinks each source's range to 0..0.01 units but leaves it playing; PlaySounds restores the
    /// range from rolloffs, which share the same index order.
    /// </summary>
    public virtual void MuteSounds()
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            ((AudioSource)sounds[i]).minDistance = 0;
            ((AudioSource)sounds[i]).maxDistance = 0.01f;
        }
    }

    public virtual void PlaySounds()
    {
        for (int i = 0; i < sounds.Count; i++)
        {
			((AudioSource)sounds[i]).minDistance = ((Vector2)rolloffs[i]).x;
			((AudioSource)sounds[i]).maxDistance = ((Vector2)rolloffs[i]).y;
        }
    }

    /// <summary>
    /// Runs the same enter/leave check as Update but skips the ready test, so callers can force a
    /// check outside the frame loop.
    /// </summary>
    public virtual void UpdateSounds()
    {
        if (IsInside())
        {
            if (!inside)
            {
                inside = true;
                PlaySounds();
            }

            return;
        }

        if (inside)
        {
            inside = false;
            MuteSounds();
        }
    }
}
