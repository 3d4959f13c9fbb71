// Stand-in for NerdGPG, the Google Play Games plugin. Sign-in is local and succeeds; scores are kept (the
// best per leaderboard) and each leaderboard shown is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NerdGPG : MonoBehaviour
{
    public static string coinsLeaderBoard = "leaderboard_coins";

    static NerdGPG instance;

    public Dictionary<string, int> scores = new Dictionary<string, int>();
    public List<string> shownLeaderBoards = new List<string>();
    bool signedIn = false;

    public static NerdGPG Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<NerdGPG>();
        }
        if (instance == null)
        {
            instance = new GameObject("NerdGPG").AddComponent<NerdGPG>();
        }
        return instance;
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public bool isSignedIn()
    {
        return signedIn;
    }

    public void signIn(Action<bool> callback)
    {
        signedIn = true;
        if (callback != null) callback(signedIn);
    }

    public void submitScore(string board, int score)
    {
        int best;
        if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
    }

    public void showLeaderBoards(string board)
    {
        shownLeaderBoards.Add(board);
    }
}
