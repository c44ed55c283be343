// Stand-in for the Facebook SDK for Unity (Facebook.Unity) and the namespace Facebook.MiniJSON,
// which the scripts name but do not call. No network: it starts signed out, SetSavedSession (a
// stand-in-only call) gives it the session saved on the device, and each dialog answers what was
// sent, or an error when signed out.
using System;
using System.Collections.Generic;

namespace Facebook.MiniJSON
{
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET, POST, DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    internal class Result : IAppLinkResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public string Url { get; set; }
    }

    public static class FB
    {
        private static Dictionary<string, string> session;
        private static HideUnityDelegate hideUnity;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        // Stand-in only: the session saved on the device before the app starts, or none when name
        // is null. The SDK is uninitialized again, and Init finds the session.
        public static void SetSavedSession(string name, string email)
        {
            session = name == null ? null : new Dictionary<string, string> { { "name", name }, { "email", email } };
            IsInitialized = false;
            IsLoggedIn = false;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            hideUnity = onHideUnity;
            IsInitialized = true;
            IsLoggedIn = session != null;
            onInitComplete();
        }

        // Answers the fields asked of "/me" from the session.
        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback(new Result { Error = "not logged in" });
                return;
            }
            Result result = new Result();
            int fields = query.IndexOf("fields=");
            foreach (string field in fields < 0 ? new string[0] : query.Substring(fields + 7).Split(','))
            {
                if (session.ContainsKey(field))
                    result.ResultDictionary[field] = session[field];
            }
            result.RawResult = string.Join(", ", result.ResultDictionary);
            callback(result);
        }

        // There are no deep links here.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result { Url = "" });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IResult> callback)
        {
            Dialog("feed: " + linkName + ": " + linkDescription + " " + link, callback);
        }

        public static void AppRequest(string message, IEnumerable<object> filters = null, FacebookDelegate<IResult> callback = null)
        {
            Dialog("request to " + string.Join(", ", filters ?? new object[0]) + ": " + message, callback);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IResult> callback)
            {
                Dialog("invite: " + appLinkUrl + " " + previewImageUrl, callback);
            }
        }

        // A dialog hides the game while it is open.
        private static void Dialog(string sent, FacebookDelegate<IResult> callback)
        {
            if (hideUnity != null)
                hideUnity(false);
            Result result = IsLoggedIn ? new Result { RawResult = sent } : new Result { Error = "not logged in" };
            UnityEngine.Debug.Log("FB: " + (result.Error ?? result.RawResult));
            if (callback != null)
                callback(result);
            if (hideUnity != null)
                hideUnity(true);
        }
    }
}
