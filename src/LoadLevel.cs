/*
 * Adds the current hole's scene to the running "BaseScene", either by build index or, when
 * testAssetBundles is set, from a bundle file in the data folder. Awake caches the game, main
 * object and HUD before Start loads. The bundle and its hole number sit in static _Main fields, so
 * reloading the same hole reuses it, and UnloadBundle clears that marker.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

[System.Serializable]
public class LoadLevel : MonoBehaviour {
  public bool	testAssetBundles; 
  public int	testCourse;

  private _Main	main;
  private GameControl	game;
  private GameHUD hud;

  private AssetBundle bundle;
  private WWW download;
  
  void Awake () {
    game = (GameControl)FindObjectOfType(typeof(GameControl));
    main = game.GetMain();
    hud	= (GameHUD)FindObjectOfType(typeof(GameHUD));
  }

  IEnumerator Start() {
    if(Application.loadedLevelName != "BaseScene")
      yield break;

    // A negative testCourse takes the current hole from _Main.holeNum, while zero or more picks
    // that index directly.
    string	levelName = (string)_Main.holeNames[testCourse<0?_Main.holeNum:testCourse];
    print ("load level: "+levelName);

    if(!testAssetBundles) {
      // The build index counts nine holes per course after two leading scenes, so course 1, hole 4
      // gives 1*9+4+2 = 15.
      Application.LoadLevelAdditive (_Main.courseNum*9+_Main.holeNum+2);
      yield break;
    }
    
    if(_Main.sceneAssetBundleNum == _Main.holeNum) {
      print ("reloading level: "+_Main.holeNum);
      bundle = _Main.sceneAssetBundle;
      Application.LoadLevelAdditive (levelName);
      yield break;
    }
    string path = _Main.path+"AssetBundles/"+levelName+".unity3d";
    path = "file://"+Application.dataPath+"/AssetBundles/"+levelName+".unity3d";

    Random.seed = int.Parse( DateTime.Now.Millisecond.ToString() );
    hud.SetDebug( path );
    download = WWW.LoadFromCacheOrDownload( path, Random.Range(0,1000));
    yield return download;
    if (download.error != null) {
      Debug.LogError(download.error);
      hud.SetDebug( download.error );
      yield break;
    }

    _Main.sceneAssetBundle = bundle = download.assetBundle;
    _Main.sceneAssetBundleNum = _Main.holeNum;
  
    Application.LoadLevelAdditive (levelName);
  }

  public void UnloadBundle() {
    bundle.Unload (true);
    _Main.sceneAssetBundleNum = -1;
  }
  
  void OnDestroy() {
  }

  public void Main() {
  }
}
