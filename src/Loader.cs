/*
 * Additively loads "BaseScene" whenever any other scene starts, so each hole gets the shared base.
 */
using UnityEngine;

[System.Serializable]
public class Loader : MonoBehaviour	{
  public int par = 3;
  
	void Awake() {
		if (Application.loadedLevelName == "BaseScene")	return;
    Application.LoadLevelAdditive("BaseScene");
	}

  public void Main() {
  }
}
