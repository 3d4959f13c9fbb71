// Stand-in for FB, the Facebook SDK's entry point. There is no network: Login signs in one local user, and
// the Graph calls the game makes are answered from static state (scores, feed posts) that Host.Reset clears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook;
using UnityEngine;

public static class FB
{
    public const string USER_ID = "local_user";
    public const string USER_NAME = "Local Player";
    public const string USER_PICTURE = "http://graph.facebook.example/local_user.png";

    static bool isLoggedIn = false;
    static string accessToken = "";
    static DateTime accessTokenExpiresAt = DateTime.MinValue;
    static Dictionary<string, int> scores = new Dictionary<string, int>();
    static int requests = 0;

    // The posts made to me/feed, each as its form fields, for a test to read.
    public static List<Dictionary<string, string>> feed = new List<Dictionary<string, string>>();

    public static bool IsLoggedIn { get { return isLoggedIn; } }
    public static string AccessToken { get { return accessToken; } }
    public static DateTime AccessTokenExpiresAt { get { return accessTokenExpiresAt; } }

    /// <summary>
    /// In this stub onHideUnity is never called and onInitComplete runs before Init returns, where
    /// the SDK finishes its init asynchronously.
    /// </summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        if (onInitComplete != null) onInitComplete();
    }

    /// <summary>
    /// The scope is ignored and every login succeeds at once without a dialog, with a new token
    /// good for 60 days; the SDK asks the user, who may cancel.
    /// </summary>
    public static void Login(string scope, Action<FBResult> callback)
    {
        isLoggedIn = true;
        accessToken = Guid.NewGuid().ToString("N");
        accessTokenExpiresAt = DateTime.Now.AddDays(60);
        Answer(callback, new JsonObject { ["is_logged_in"] = true, ["user_id"] = USER_ID, ["access_token"] = accessToken });
    }

    public static void API(string query, HttpMethod method, Action<FBResult> callback, WWWForm formData = null)
    {
        if (!isLoggedIn)
        {
            Fail(callback, "OAuthException: no user is logged in");
            return;
        }
        string path = query.Split('?')[0].Trim('/');
        Dictionary<string, string> form = Fields(formData);
        if (method == HttpMethod.GET && path == "me")
        {
            Answer(callback, Profile());
        }
        else if (method == HttpMethod.POST && path == "me/scores" && form.ContainsKey("score"))
        {
            scores[USER_ID] = int.Parse(form["score"]);
            Answer(callback, new JsonObject { ["success"] = true });
        }
        else if (method == HttpMethod.POST && path == "me/feed")
        {
            feed.Add(form);
            Answer(callback, new JsonObject { ["id"] = USER_ID + "_" + feed.Count });
        }
        else if (method == HttpMethod.GET && path.EndsWith("/scores") && path != "me/scores")
        {
            // Asking for any id's scores gives every stored score, each under the one local
            // profile, rather than that user's friends.
            JsonArray data = new JsonArray();
            foreach (KeyValuePair<string, int> score in scores.OrderByDescending(s => s.Value))
                data.Add(new JsonObject { ["user"] = Profile(), ["score"] = score.Value });
            Answer(callback, new JsonObject { ["data"] = data });
        }
        else
        {
            Fail(callback, "GraphMethodException: unsupported " + method + " " + query);
        }
    }

    public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients,
        string data, string title, Action<FBResult> callback)
    {
        if (!isLoggedIn)
        {
            Fail(callback, "OAuthException: no user is logged in");
            return;
        }
        JsonArray recipients = new JsonArray();
        foreach (string id in to ?? new string[0]) recipients.Add(id);
        Dialog dialog = FBComponentFactory.GetComponent<Dialog>();
        dialog.StartCoroutine(dialog.Close(callback, new JsonObject { ["request"] = "request_" + (++requests), ["to"] = recipients }));
    }

    // The SDK's request dialog: it answers on a later frame, once the player has closed it.
    public class Dialog : MonoBehaviour
    {
        public IEnumerator Close(Action<FBResult> callback, JsonObject json)
        {
            yield return null;
            Answer(callback, json);
        }
    }

    static JsonObject Profile()
    {
        return new JsonObject
        {
            ["id"] = USER_ID,
            ["name"] = USER_NAME,
            ["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = USER_PICTURE, ["is_silhouette"] = false } },
        };
    }

    static Dictionary<string, string> Fields(WWWForm form)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (form == null) return fields;
        foreach (KeyValuePair<string, string> field in form.fields) fields[field.Key] = field.Value;
        return fields;
    }

    static void Answer(Action<FBResult> callback, JsonObject json)
    {
        if (callback != null) callback(new FBResult(json.ToJsonString()));
    }

    static void Fail(Action<FBResult> callback, string error)
    {
        if (callback != null) callback(new FBResult(new JsonObject { ["error"] = new JsonObject { ["message"] = error } }.ToJsonString(), error));
    }

    public static class Canvas
    {
        // Facebook payments are not available here: every payment answers a status other than "completed".
        public static void Pay(string product, string requestId, Action<FBResult> callback, string action)
        {
            Answer(callback, new JsonObject
            {
                ["status"] = "failed",
                ["request_id"] = requestId,
                ["error_message"] = "No payment service: " + product + " not paid",
            });
        }
    }

    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract IFacebook fb { get; }

        // A loader makes its platform component and is then done.
        void Start()
        {
            _ = fb;
            Destroy(this);
        }
    }
}
