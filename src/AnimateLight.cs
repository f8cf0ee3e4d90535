/*
 * Pulses the light's intensity between 0 and IntensityLevel along a cosine that repeats every
 * duration seconds.
 */
using UnityEngine;

[ System.Serializable ]
public class AnimateLight : MonoBehaviour {
	//	vars
	public float duration = 1f;
	public float IntensityLevel = 1f;

	void Update () {
		var phi = Time.time / duration * 2 * Mathf.PI;
		var amplitude = Mathf.Cos ( phi ) * 0.5f + 0.5f;
		light.intensity = amplitude * IntensityLevel; }

}
