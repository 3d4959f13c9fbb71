using System;
using System.Collections;
using UnityEngine;
using OnePF;

/// <summary>
/// Posts packets to the game's server (absolute_uri + packet.method) on a coroutine of its own hidden object
/// and calls back with the parsed answer as sender; a request that fails is logged and not answered.
/// </summary>
public class ServerHandler : MonoBehaviour {
    public static string absolute_uri = "http://sm.seldatra.example/api/";
    // The player the server knows; set by the player class that logs in.
    public static string social_id = string.Empty;

    private static ServerHandler instance;

    public static void Send( Packet packet, EventHandler callback ) {
        if ( instance == null ) {
            GameObject go = new GameObject( "ServerHandler" );
            DontDestroyOnLoad( go );
            instance = go.AddComponent<ServerHandler>();
        }
        instance.StartCoroutine( instance.Post( packet, callback ) );
    }

    IEnumerator Post( Packet packet, EventHandler callback ) {
        WWWForm form = new WWWForm();
        packet.Fill( form );
        WWW www = new WWW( absolute_uri + packet.method, form );
        yield return www;
        if ( www.error != null ) {
            Debug.LogWarning( "ServerHandler " + packet.method + " error: " + www.error );
        } else if ( callback != null ) {
            callback( packet.ParseAnswer( new JSON( www.text ) ), EventArgs.Empty );
        }
        www.Dispose();
    }
}
