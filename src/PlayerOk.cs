using System;
using OnePF;
using UnityEngine;

/// <summary>
/// An Odnoklassniki player (web start): the state is kept on the game's server under the OK user
/// id. World.InitApi passes the callback, which is called once the state has arrived.
/// </summary>
public class PlayerOk : Player
{
    public override void init(EventHandler on_inited)
    {
        isInited = false;
        ServerHandler.social_id = Odnoklassniki.user_id;
        player_name = Odnoklassniki.user_id;
        ServerHandler.Send(new PacketGetState(ServerHandler.social_id), (answer, e) =>
        {
            load_state(((JSON)answer).ToJSON("state"));
            isInited = true;
            if (on_inited != null)
                on_inited(this, EventArgs.Empty);
        });
    }

    public override void store_state()
    {
        ServerHandler.Send(new PacketSetState(ServerHandler.social_id, state_to_json()), null);
    }
}
