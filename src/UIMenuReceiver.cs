/*
 * Prints the slider value every frame, and prints the value passed to each of its music, SFX and
 * OK handlers.
 */
using UnityEngine;

[ System.Serializable ]
public class UIMenuReceiver : MonoBehaviour {
	public UISlider sliderUI;

	void Awake () {
	}

	void Start () {
	}

	void Update () {
		print ( "slider : " + sliderUI.sliderValue ); }

	void CheckMusic ( bool val ) {
		print ( "music : " + val ); }

	void CheckSFX ( bool val ) {
		print ( "sfx : " + val ); }

	void ButtonOK ( bool val ) {
		print ( "button : " + val ); }

}
