/*
 * Plays the background music track. Awake saves the source's volume and silences it. It then polls
 * every 0.1 seconds for the Menu in level 0, or for GameControl in any other level, until one
 * exists. It obtains _Main through that object, starts the clip selected by _Main.musicTrack, and
 * then applies the volume setting.
 */
using System;
using UnityEngine;

[Serializable]
public class Speaker : MonoBehaviour
{
    private _Main main;

    private GameControl game;

    private Menu menu;

    private float defaultVolume;

    public void GetMenu()
    {
        menu = (Menu)GameObject.FindObjectOfType(typeof(Menu));
        if ((bool)menu)
        {
            main = menu.GetMain();
            SetTrack();
            SetVolume();
        }
        else
        {
            Invoke("GetMenu", 0.1f);
        }
    }

    public void GetGame()
    {
        game = (GameControl)GameObject.FindObjectOfType(typeof(GameControl));
        if ((bool)game)
        {
            main = game.GetMain();
            SetTrack();
            SetVolume();
        }
        else
        {
            Invoke("GetGame", 0.1f);
        }
    }

    public void Awake()
    {
        defaultVolume = audio.volume;
        audio.volume = 0f;
        if (Application.loadedLevel == 0)
        {
            Invoke("GetMenu", 0.1f);
        }
        else
        {
            Invoke("GetGame", 0.1f);
        }
    }

    public void SetTrack()
    {
        audio.clip = main.music[_Main.musicTrack];
        audio.Play();
    }

    public void SetPosition(float dy)
    {
        // Sets the height to the parent's height plus dy, leaving x and z unchanged.
        float y = transform.parent.position.y + dy;
        Vector3 position_ = transform.position;
        position_.y = y;
        transform.position = position_;
    }

    public void SetVolume()
    {
        // Option 0 is treated as a percentage: a saved volume of 0.8 with option 50 gives 0.8 × 50
        // × 0.01 = 0.4.
        audio.volume = defaultVolume * (float)_Main.options[0] * 0.01f;
    }
}
