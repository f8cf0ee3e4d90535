/*
 * Fills one player's scorecard panel. Awake reads the player number from the object's name. Start
 * writes the current course's nine pars, sets every hole score to "-", and shows the player's name
 * with the total "Par". OpenPanel refreshes the name, converts the total from _Main.scores with
 * Utility.NumberToGolfScore, and fills in each hole from the player's entry in _Main.scoreCards.
 */
using System;
using UnityEngine;

[Serializable]
public class ScorecardPanel : MonoBehaviour
{
    private int playerNum;

    private UISprite cardPanel;

    private UILabel playerName;

    private UILabel playerScore;

    private UnityScript.Lang.Array scoreLabels;

    private _Main main;

    /// <summary>
    /// Returns the first _Main whose IsTheMain is true; failing that, the last one found; or null
    /// when none exists.
    /// </summary>
    public _Main GetMain()
    {
        _Main result = null;
        UnityEngine.Object[] array = GameObject.FindObjectsOfType(typeof(_Main));
        for (int i = 0; i < array.Length; i++)
        {
            _Main item = (_Main)array[i];
            result = item;
            if (result.IsTheMain())
            {
                return item;
            }
        }

        return result;
    }

    public void InitMenu()
    {
        cardPanel = (UISprite)GetComponentInChildren(typeof(UISprite));
        scoreLabels = new UnityScript.Lang.Array();
        object obj = _Main.pars[_Main.courseNum];
        if (!(obj is UnityScript.Lang.Array))
        {
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array));
        }

        UnityScript.Lang.Array obj2 = (UnityScript.Lang.Array)obj;
        // Par entries are read from index 1 to 9, so element 0 of the course's list is never
        // shown.
        for (int i = 1; i <= 9; i++)
        {
            UILabel uILabel = (UILabel)GameObject.Find(name + "/p" + i).GetComponent(typeof(UILabel));
            uILabel.text = obj2[i].ToString();
            uILabel = (UILabel)GameObject.Find(name + "/s" + i).GetComponent(typeof(UILabel));
            uILabel.text = "-";
            // scoreLabels[0] is hole 1's label, so hole h is at index h − 1, which OpenPanel
            // relies on.
            scoreLabels.Add(uILabel);
        }

        playerName = (UILabel)GameObject.Find(name + "/name").GetComponent(typeof(UILabel));
        UILabel obj3 = playerName;
        object obj4 = _Main.playerNames[playerNum];
        if (!(obj4 is string))
        {
            obj4 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj4, typeof(string));
        }

        obj3.text = (string)obj4;
        playerScore = (UILabel)GameObject.Find(name + "/score").GetComponent(typeof(UILabel));
        playerScore.text = "Par";
    }

    public void Awake()
    {
        main = GetMain();
        // Only the single character at index 5 is parsed, so "Panel3" gives 3; a name that is too
        // short or has no digit there makes this throw.
        playerNum = int.Parse((gameObject.name.Substring(5, 1)));
    }

    public void Start()
    {
        InitMenu();
    }

    public void OpenPanel()
    {
        UILabel uILabel = playerName;
        object obj = _Main.playerNames[playerNum];
        if (!(obj is string))
        {
            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
        }

        uILabel.text = (string)obj;
        playerScore.text = Utility.NumberToGolfScore(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(_Main.scores[playerNum]));
        for (int i = 0; i < 9; i++)
        {
			// Reads hole i + 1 from the player's card and writes it to label i; a value of 0 is
			// shown as "-".
			int num = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.GetSlice(_Main.scoreCards[playerNum], string.Empty, new object[1]
			{
			    i + 1
			}));
			((UILabel)scoreLabels[i]).text = ((num != 0) ? num.ToString() : "-");         
        }
    }

    public void ClosePanel()
    {
        DeactivateGUI();
    }

    public void ActivateGUI()
    {
        gameObject.SetActiveRecursively(true);
    }

    public void DeactivateGUI()
    {
        gameObject.SetActiveRecursively(false);
    }
}
