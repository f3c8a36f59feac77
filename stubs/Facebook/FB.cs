// Plain stand-in for the Facebook SDK for Unity (Facebook.Unity): init, sign-in, app requests, link sharing, a few Graph calls
// and app events, answered in memory; no Facebook account can be had here, so nobody is signed in unless a test signs a user in.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>One FB.LogAppEvent call.</summary>
    public sealed class AppEvent
    {
        public string Name { get; internal set; }
        /// <summary>The valueToSum passed, or null.</summary>
        public float? Value { get; internal set; }
        /// <summary>A copy of the parameters passed; empty (never null) when none were.</summary>
        public IReadOnlyDictionary<string, object> Parameters { get; internal set; }

        public override string ToString() =>
            Name + (Value.HasValue ? " value=" + Value.Value : "") + (Parameters.Count > 0 ? " " + JsonConvert.SerializeObject(Parameters) : "");
    }

    public static class FB
    {
        sealed class User
        {
            public string Id, Name, PictureUrl, Token;
            public string[] Friends;
            public readonly HashSet<string> Permissions = new HashSet<string>();
        }

        static readonly Dictionary<string, User> users = new Dictionary<string, User>(); // by name
        static readonly HashSet<string> openRequests = new HashSet<string>();
        static User user;
        static int nextId;

        static FB() { Host.Resetting += Reset; }

        static void Reset()
        {
            IsInitialized = false;
            users.Clear();
            openRequests.Clear();
            user = null;
            nextId = 0;
        }

        /// <summary>True once FB.Init has run (until Host.Reset).</summary>
        public static bool IsInitialized { get; private set; }
        /// <summary>True only while a user signed in by FB.SignInForTest is current.</summary>
        public static bool IsLoggedIn => user != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var e = new AppEvent
            {
                Name = logEvent,
                Value = valueToSum,
                Parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters),
            };
            Debug.Log("FB app event: " + e);
        }

        /// <summary>
        /// TEST ONLY, not part of the Facebook SDK: signs a Facebook user in as if they had an account and an open
        /// session. The same name always gets the same user id and access token within a run (until Host.Reset);
        /// picture and friends are replaced. Afterwards IsLoggedIn is true.
        /// </summary>
        public static void SignInForTest(string name, string pictureUrl, params string[] friendNames)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("SignInForTest: a name is needed");
            if (!users.TryGetValue(name, out var u))
            {
                string id = (100000 + users.Count + 1).ToString();
                users[name] = u = new User { Id = id, Name = name, Token = "test-token-" + id };
                u.Permissions.Add("public_profile");
            }
            u.PictureUrl = pictureUrl;
            u.Friends = friendNames ?? new string[0];
            user = u;
        }

        /// <summary>The friend names of the user holding that token, or null if no such user (for the PlayFab stand-in).</summary>
        internal static string[] FriendsOfToken(string token) =>
            users.Values.FirstOrDefault(u => u.Token == token)?.Friends;

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (user == null)
            {
                // The login dialog cannot be completed without an account: the player "closes" it.
                callback?.Invoke(new Result { Cancelled = true });
                return;
            }
            if (permissions != null) user.Permissions.UnionWith(permissions);
            var r = Result.Ok(new Dictionary<string, object>
            {
                { "access_token", user.Token },
                { "user_id", user.Id },
                { "granted_permissions", user.Permissions.Cast<object>().ToList() },
            });
            r.AccessToken = new AccessToken { TokenString = user.Token };
            callback?.Invoke(r);
        }

        /// <summary>Succeeds while signed in, with RawResult {"request":"&lt;id&gt;","to":[...]} (to: the given ids, else all friends).</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (user == null) { callback?.Invoke(Result.Fail("No Facebook user is signed in")); return; }
            string id = (900000 + ++nextId).ToString();
            openRequests.Add(id);
            var recipients = (to ?? user.Friends).ToList();
            var r = Result.Ok(new Dictionary<string, object> { { "request", id }, { "to", recipients.Cast<object>().ToList() } });
            callback?.Invoke(r);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (user == null) { callback?.Invoke(Result.Fail("No Facebook user is signed in")); return; }
            string postId = user.Id + "_" + ++nextId;
            var r = Result.Ok(new Dictionary<string, object> { { "postId", postId } });
            callback?.Invoke(r);
        }

        /// <summary>
        /// Graph calls while signed in: GET "me[?fields=id,name,picture]" answers from the signed-in user
        /// (picture as {"picture":{"data":{"url":...}}}); DELETE "&lt;request id&gt;" removes an open AppRequest once.
        /// Anything else, or no user signed in, answers with an Error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null,
            IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query ?? "", method));
        }

        static Result Graph(string query, HttpMethod method)
        {
            if (user == null) return Result.Fail("No Facebook user is signed in");
            string q = query.TrimStart('/');
            if (method == HttpMethod.DELETE)
                return openRequests.Remove(q.TrimEnd('/'))
                    ? Result.Ok(new Dictionary<string, object> { { "success", true } })
                    : Result.Fail("Unsupported delete request: no object with id " + q);
            int i = q.IndexOf('?');
            string path = (i < 0 ? q : q.Substring(0, i)).TrimEnd('/');
            if (method != HttpMethod.GET || path != "me") return Result.Fail("Unsupported Graph call: " + method + " " + query);
            string fields = "id,name";
            if (i >= 0)
                foreach (var part in q.Substring(i + 1).Split('&'))
                    if (part.StartsWith("fields=")) fields = part.Substring(7);
            var answer = new Dictionary<string, object>();
            foreach (var f in fields.Split(',').Select(s => s.Trim()))
            {
                switch (f)
                {
                    case "id": break;
                    case "name": answer["name"] = user.Name; break;
                    case "picture":
                        answer["picture"] = new Dictionary<string, object>
                            { { "data", new Dictionary<string, object> { { "url", user.PictureUrl } } } };
                        break;
                    default: return Result.Fail("Unknown field '" + f + "' on me");
                }
            }
            answer["id"] = user.Id;
            return Result.Ok(answer);
        }
    }
}
