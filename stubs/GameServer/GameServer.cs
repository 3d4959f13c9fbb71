// Stand-in for the game's web server and the promo/banner host: one small HTTP server on 127.0.0.1 that a
// test or the example starts. It keeps the players' states it is sent and builds the ratings from them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
    const int PAGE_SIZE = 20;

    public int Port { get; private set; }
    public string Promos;  // answer of GET /ads.json, e.g. {"promos":[{"promo":{...}}]}; 404 while null
    public string Banner;  // answer of GET /banner.json, e.g. {"image":"http://promo.example/banner.png","url":"..."}

    TcpListener listener;
    Dictionary<string, JsonObject> states = new Dictionary<string, JsonObject>();
    Dictionary<string, string[]> friends = new Dictionary<string, string[]>();

    public static GameServer Start()
    {
        GameServer server = new GameServer();
        server.listener = new TcpListener(IPAddress.Loopback, 0);
        server.listener.Start();
        server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
        new Thread(server.Listen) { IsBackground = true, Name = "GameServer" }.Start();
        return server;
    }

    // Lets WWW reach this server for every host the game names.
    public void MapHosts()
    {
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "*=127.0.0.1:" + Port);
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Listen()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (SocketException) { return; }  // stopped
            catch (InvalidOperationException) { return; }  // stopped before it listened, or disposed
            using (client)
            {
                try { Serve(client.GetStream()); }
                catch (IOException) { client.Close(); }  // the client went away; serve the next one
            }
        }
    }

    void Serve(NetworkStream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        int length = 0;
        for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
        {
            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
        }
        char[] body = new char[length];  // form bodies are url-encoded, so one char per byte
        for (int read = 0, n = 1; read < length && n > 0; read += n) n = reader.Read(body, read, length - read);

        int status = 200;
        string type = "application/json; charset=utf-8";
        byte[] answer;
        try
        {
            answer = Answer(request[0], request.Length > 1 ? request[1].Split('?')[0] : "", new string(body), ref type);
            if (answer == null) status = 404;
        }
        catch (Exception e)
        {
            status = 500;
            answer = Encoding.UTF8.GetBytes(new JsonObject { ["error"] = e.Message }.ToJsonString());
        }
        answer = answer ?? Encoding.UTF8.GetBytes("{\"error\":\"not found\"}");
        string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Internal Server Error") +
            "\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(answer);
    }

    byte[] Answer(string method, string path, string body, ref string type)
    {
        if (method == "POST" && path.Contains("/api/"))
        {
            string answer = Api(path.Substring(path.LastIndexOf("/api/") + 5).Trim('/'), HttpUtility.ParseQueryString(body));
            return answer == null ? null : Encoding.UTF8.GetBytes(answer);
        }
        if (method != "GET") return null;
        if (path == "/ads.json") return Promos == null ? null : Encoding.UTF8.GetBytes(Promos);
        if (path == "/banner.json") return Banner == null ? null : Encoding.UTF8.GetBytes(Banner);
        if (!path.EndsWith(".png")) return null;
        type = "image/png";
        return new UnityEngine.Texture2D(1, 1).EncodeToPNG();
    }

    #region api
    string Api(string method, NameValueCollection form)
    {
        string id = form["social_id"] ?? "";
        switch (method)
        {
        case "get_state":
            return states.ContainsKey(id) ? new JsonObject { ["state"] = states[id].DeepClone() }.ToJsonString() : "{}";
        case "set_state":
            states[id] = JsonNode.Parse(form["state"]).AsObject();
            return "{\"ok\": true}";
        case "friends_rating":
        case "overall_rating":
            if (form["friends"] != null) friends[id] = form["friends"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return Rating(id, method == "friends_rating", Math.Max(1, int.Parse(form["page"] ?? "1")));
        }
        return null;
    }

    // Friends are every held state whose id the player last sent as a friend, plus the player.
    string Rating(string id, bool of_friends, int page)
    {
        string[] friend_ids = friends.ContainsKey(id) ? friends[id] : new string[0];
        List<string> overall = Sorted(states.Keys);
        List<string> of_player = Sorted(states.Keys.Where(k => k == id || friend_ids.Contains(k)));
        List<string> list = of_friends ? of_player : overall;
        JsonArray users = new JsonArray();
        for (int i = (page - 1) * PAGE_SIZE; i < Math.Min(list.Count, page * PAGE_SIZE); i++)
        {
            users.Add(new JsonObject
            {
                ["id"] = list[i],
                ["name"] = (string)states[list[i]]["name"],
                ["score"] = (long)Experience(list[i]),
                ["place"] = i + 1,
            });
        }
        return new JsonObject
        {
            ["users"] = users,
            ["my_position_friends"] = (of_player.IndexOf(id) + 1).ToString(),
            ["my_position_overall"] = (overall.IndexOf(id) + 1).ToString(),
        }.ToJsonString();
    }

    List<string> Sorted(IEnumerable<string> ids)
    {
        return ids.OrderByDescending(Experience).ThenBy(k => k, StringComparer.Ordinal).ToList();
    }

    double Experience(string id)
    {
        double experience;
        JsonValue value = states[id]["total_experience"] as JsonValue;
        return value != null && value.TryGetValue(out experience) ? experience : 0;
    }
    #endregion
}
