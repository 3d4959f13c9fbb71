using System;
using OnePF;
using UnityEngine;

/// <summary>
/// A Facebook player: the state is kept on the game's server under the Facebook user id.
/// World.ChekPlayerInited waits for isInited and then calls OnPlayerInited itself, so init does
/// not call back.
/// </summary>
public class PlayerFacebook : Player
{
    public override void init(EventHandler on_inited)
    {
        isInited = false;
        ServerHandler.social_id = FacebookManager.me.id;
        player_name = FacebookManager.me.name;
        ServerHandler.Send(new PacketGetState(ServerHandler.social_id), OnState);
    }

    /// <summary>
    /// An answer without a state starts a new player.
    /// </summary>
    void OnState(object answer, EventArgs e)
    {
        load_state(((JSON)answer).ToJSON("state"));
        isInited = true;
    }

    public override void store_state()
    {
        ServerHandler.Send(new PacketSetState(ServerHandler.social_id, state_to_json()), null);
    }
}
