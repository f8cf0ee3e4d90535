/*
 * Shows the end-of-round scorecard with one panel per player. Awake finds the shared game objects,
 * and Start collects four child panels and the close button by path under this object's name.
 * InitGUI then hides everything 0.2 seconds later. OpenMenu shows the card, gives the close button
 * UI focus, and opens only the panels whose index is below _Main.playerTotal. CloseMenu hides the
 * card again and hands control back to the in-game menu if it was opened from there, or else to
 * the HUD's game-over buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class Scorecard : MonoBehaviour
{
    private _Main main;

    private GameControl game;

    private GameHUD hud;

    private MenuInGame menu;

    private UnityScript.Lang.Array panels;

    private GameObject closeButton;

    private bool initGUI;

    private int menuActive = -1;

    private int guiOpenCount = 5;

    private bool fromMenu;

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
        panels = new UnityScript.Lang.Array();
        for (int i = 0; i <= 3; i++)
        {
            ScorecardPanel item = (ScorecardPanel)GameObject.Find(name + "/Panel" + i).GetComponent(typeof(ScorecardPanel));
            panels.Add(item);
        }

        closeButton = GameObject.Find(name + "/ButtonClose");
    }

    public void Awake()
    {
        main = GetMain();
        game = (GameControl)GameObject.FindObjectOfType(typeof(GameControl));
        hud = (GameHUD)GameObject.FindObjectOfType(typeof(GameHUD));
        menu = (MenuInGame)GameObject.FindObjectOfType(typeof(MenuInGame));
    }

    public void Start()
    {
        InitMenu();
        Invoke("InitGUI", 0.2f);
    }

    public void Update()
    {
        // While the card is open, this counts five frames down and then sets initGUI; OpenMenu and
        // InitGUI reset the count to 5.
        if (menuActive >= 0 && guiOpenCount > 0)
        {
            guiOpenCount--;
            if (guiOpenCount == 0)
            {
                initGUI = true;
            }
        }
    }

    public void InitGUI()
    {
        gameObject.SetActiveRecursively(false);
        initGUI = false;
        guiOpenCount = 5;
    }

    public void OpenMenu(bool fm)
    {
        fromMenu = fm;
        menuActive = 0;
        ActivateGUI();
        guiOpenCount = 5;
        // Panels for missing players are hidden each time, so a card for two players shows only
        // Panel0 and Panel1.
        for (int i = 0; i <= 3; i++)
        {
            if (i < _Main.playerTotal)
            {
                ((ScorecardPanel)panels[i]).OpenPanel();
            }
            else
            {
				((ScorecardPanel)panels[i]).gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void CloseMenu(bool toMenu)
    {
        DeactivateGUI();
        initGUI = false;
        menuActive = -1;
        if (fromMenu)
        {
            menu.BackFromScorecard();
        }
        else
        {
            hud.SetGameOverButtons(true);
        }
    }

    public void ActivateGUI()
    {
        gameObject.SetActiveRecursively(true);
        UICamera.selectedObject = closeButton;
    }

    public void DeactivateGUI()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// The argument is ignored; every call closes the card the same way.
    /// </summary>
    public void ButtonQuit(bool val)
    {
        CloseMenu(true);
    }
}
