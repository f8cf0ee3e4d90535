/*
 * Keeps the game's options, course data, score cards and server news in static fields. The first
 * instance to wake becomes the main one: it survives level loads, resets the static state with
 * InitGame, overlays the saved profile with LoadProfile and, when a server path is set, starts
 * LoadInfo. Update then polls for a Menu and opens the news once it has loaded. Profile and cards
 * are saved as comma-joined integer strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's persistent state. One stands in each scene; the first one is the main: it survives
/// level loads, loads the profile and fetches the server's news. Later ones remove themselves.
/// </summary>
[System.Serializable]
public class _Main : MonoBehaviour
{
    public enum OPS { MST = 0, SFX = 1, QLT = 2, SIT = 3, FX = 4, TUT = 5, INY = 6 }
    public enum ENDPOINTS { VER = 0, IDX = 1, MSG = 2 }
    public static readonly string[] endpointFiles = { "version.txt", "index.txt", "message.txt" };

    public AudioClip[] music;

    // options, in OPS order; null until the profile is loaded
    public static int[] options;
    /// <summary>
    /// These are indexed by the OPS values, e.g. defaultOptions[(int) OPS.FX] is 1.
    /// </summary>
    public static readonly int[] defaultOptions = { 70, 80, 3, 50, 1, 1, 0 };
    // course data: the one course, hole 0 its tutorial, par 3 each
    public static List<string> courseNames;
    public static string[] holeNames;
    public static int[][] pars;
    public static int[] holeTotals;
    public static int[] holeNums;
    // the game in play
    public static int courseNum;
    public static int holeNum;
    public static int singleHoleNum;
    public static string gameMode;
    public static int playerTotal;
    public static string[] playerNames;
    public static int[] scores;
    public static int[][] scoreCards;
    public static UnityScript.Lang.Array rewinds;
    public static int musicTrack;
    public static bool showSplash;
    public static AssetBundle sceneAssetBundle;
    public static int sceneAssetBundleNum;
    // build and settings
    public static bool steamBuild = true;
    public static bool debug;
    public static string path;
    public static Resolution screenRes = new Resolution { width = 1280, height = 720 };
    public static float version = 1.0f;
    public static string versionString = "v1.0";
    // news
    public static int infoIndex;
    public static int versionDisplays;

    private static _Main theMain;
    private bool isMain;
    private object[] loadedInfo;
    private bool infoOpened;

    public virtual bool IsTheMain() { return isMain; }

    public virtual void Awake()
    {
        // Returns straight after Destroy, so a later instance never touches the shared static
        // state.
        if (theMain && theMain != this)
        {
            Destroy(gameObject);
            return;
        }
        theMain = this;
        isMain = true;
        DontDestroyOnLoad(gameObject);
        InitGame();
        LoadProfile();
        // An empty path skips the server, so the news never loads and Update stays idle.
        if (path.Length > 0) StartCoroutine(LoadInfo());
    }

    /// <summary>
    /// The news opens once, as soon as it has loaded while the menu is up.
    /// </summary>
    public virtual void Update()
    {
        if (loadedInfo == null || infoOpened) return;
        Menu menu = (Menu) FindObjectOfType(typeof(Menu));
        if (!menu) return;
        // Set before OpenInfo, so the news opens only once even if the menu is found again.
        infoOpened = true;
        menu.OpenInfo();
    }

    public virtual void InitGame()
    {
        courseNames = new List<string> { "Pinhoe Park" };
        holeNames = new string[10];
        for (int i = 0; i < 10; i++) holeNames[i] = "Hole" + i;
        pars = new int[][] { new int[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 } };
        holeTotals = new int[] { 9 };
        holeNums = new int[] { 1 };
        courseNum = 0;
        // started in a hole scene, the game plays that hole
        holeNum = System.Array.IndexOf(holeNames, Application.loadedLevelName);
        if (holeNum < 0) holeNum = 1;
        singleHoleNum = 1;
        gameMode = "course";
        playerTotal = 1;
        playerNames = new string[] { "Player 1", "Player 2", "Player 3", "Player 4" };
        musicTrack = 0;
        showSplash = true;
        sceneAssetBundle = null;
        sceneAssetBundleNum = -1;
        // Only the exact value "1" turns debug on.
        debug = System.Environment.GetEnvironmentVariable("GOLF_DEBUG") == "1";
        path = System.Environment.GetEnvironmentVariable("GOLF_SERVER") ?? "";
        // Cleared here so that nothing reads stale options before LoadProfile fills them.
        options = null;
        ClearAllCards();
    }

    public virtual void ChangeOption(int i, int val)
    {
        // Every change is written to PlayerPrefs at once.
        options[i] = val;
        SaveProfile();
    }

    public virtual void SaveProfile()
    {
        PlayerPrefs.SetString("options", Join(options));
        PlayerPrefs.SetString("holeNums", Join(holeNums));
        PlayerPrefs.SetString("playerNames", string.Join("\n", playerNames));
        PlayerPrefs.SetInt("playerTotal", playerTotal);
        PlayerPrefs.SetInt("courseNum", courseNum);
        PlayerPrefs.SetInt("infoIndex", infoIndex);
        PlayerPrefs.SetInt("versionDisplays", versionDisplays);
        PlayerPrefs.Save();
    }

    public virtual void LoadProfile()
    {
        int[] saved = Split(PlayerPrefs.GetString("options", ""));
        // Saved values overlay a copy of the defaults, so a shorter saved list keeps the defaults
        // for the rest: "40,60" gives {40, 60, 3, 50, 1, 1, 0}. Extra saved values are ignored.
        options = (int[]) defaultOptions.Clone();
        for (int i = 0; i < saved.Length && i < options.Length; i++) options[i] = saved[i];
        saved = Split(PlayerPrefs.GetString("holeNums", ""));
        for (int i = 0; i < saved.Length && i < holeNums.Length; i++) holeNums[i] = saved[i];
        string[] names = PlayerPrefs.GetString("playerNames", "").Split('\n');
        // Empty saved names keep the defaults, so a missing key leaves all four default names.
        for (int i = 0; i < names.Length && i < playerNames.Length; i++) if (names[i].Length > 0) playerNames[i] = names[i];
        playerTotal = PlayerPrefs.GetInt("playerTotal", 1);
        // The clamp keeps courseNum a valid index into courseNames if the saved value is out of
        // range.
        courseNum = Mathf.Clamp(PlayerPrefs.GetInt("courseNum", 0), 0, courseNames.Count - 1);
        infoIndex = PlayerPrefs.GetInt("infoIndex", 0);
        versionDisplays = PlayerPrefs.GetInt("versionDisplays", 0);
    }

    /// <summary>
    /// Keeps the one-player card of the current course, so that the course can be continued.
    /// </summary>
    public virtual void SaveCard()
    {
        // Only slot 0, player one's card, score and rewinds, is kept under keys suffixed with the
        // course number.
        PlayerPrefs.SetString("card" + courseNum, Join(scoreCards[0]));
        PlayerPrefs.SetInt("score" + courseNum, scores[0]);
        PlayerPrefs.SetFloat("rewind" + courseNum, System.Convert.ToSingle(rewinds[0]));
    }

    /// <summary>
    /// A course started from hole 1 begins with a clean card.
    /// </summary>
    public virtual void LoadCard()
    {
        ClearAllCards();
        // After ClearAllCards the card is all zeros with 100 rewinds; a course at hole 1 or
        // earlier keeps that.
        if (holeNums[courseNum] <= 1) return;
        int[] card = Split(PlayerPrefs.GetString("card" + courseNum, ""));
        // The saved card fills at most the ten slots of the card, and any shorter tail stays 0.
        for (int i = 0; i < card.Length && i < scoreCards[0].Length; i++) scoreCards[0][i] = card[i];
        scores[0] = PlayerPrefs.GetInt("score" + courseNum, 0);
        rewinds[0] = PlayerPrefs.GetFloat("rewind" + courseNum, 100);
    }

    public virtual void ClearAllCards()
    {
        scores = new int[4];
        scoreCards = new int[4][];
        for (int i = 0; i < 4; i++) scoreCards[i] = new int[10];
        rewinds = new UnityScript.Lang.Array(100f, 100f, 100f, 100f);
    }

    public virtual void LoadLevel(string level)
    {
        // Objects registered with ReplayManager are cleared before the scene they belong to
        // unloads.
        ReplayManager.ClearAllObjects();
        Application.LoadLevel(level);
    }

    /// <summary>
    /// The server's answer for one ENDPOINTS value: VER and IDX as floats, MSG as text; null until
    /// it has loaded.
    /// </summary>
    public virtual object GetLoadedInfo(int endpoint)
    {
        // Null both before loading finishes and after a failed load, since loadedInfo is only set
        // when every file has arrived.
        return loadedInfo == null ? null : loadedInfo[endpoint];
    }

    public virtual IEnumerator LoadInfo()
    {
        object[] info = new object[endpointFiles.Length];
        for (int i = 0; i < endpointFiles.Length; i++)
        {
            // Each file name is appended directly to path, and the files are fetched one after
            // another in ENDPOINTS order.
            WWW www = new WWW(path + endpointFiles[i]);
            yield return www;
            if (www.error != null)
            {
                print("server info: " + www.error);
                // The first error stops the loading, leaving loadedInfo null for the whole run.
                yield break;
            }
            string text = www.text.Trim();
            // Only MSG stays text; the other files are parsed as numbers and boxed as floats.
            info[i] = i == (int) ENDPOINTS.MSG ? (object) text : (object) UnityScript.Lang.UnityBuiltins.parseFloat(text);
        }
        loadedInfo = info;
    }

    private static string Join(int[] values) { return string.Join(",", values); }

    private static int[] Split(string s)
    {
        // An empty string gives an empty array rather than one empty field, so callers keep their
        // defaults.
        if (s.Length == 0) return new int[0];
        return System.Array.ConvertAll(s.Split(','), int.Parse);
    }
}
