using System;
using OnePF;
using UnityEngine;

/// <summary>
/// A player kept on the device: the state is one JSON text under one PlayerPrefs key.
/// </summary>
public class PlayerMobile : Player
{
    public const string STATE_KEY = "player_state";

    public override void init(EventHandler on_inited)
    {
        string state = PlayerPrefs.GetString(STATE_KEY, string.Empty);
        if (state == string.Empty)
        {
            new_player();
            store_state();
        }
        else
        {
            load_state(new JSON(state));
        }

        isInited = true;
        if (on_inited != null)
            on_inited(this, EventArgs.Empty);
    }

    public override void store_state()
    {
        PlayerPrefs.SetString(STATE_KEY, state_to_json());
        PlayerPrefs.Save();
    }
}
