// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB), a sign-in service that cannot be
// reached here: one stand-in user (settings FB_USER_ID, FB_USER_NAME, FB_USER_EMAIL) logs in at
// once, the Graph API answers that user's own fields and blank pictures, and sharing succeeds. The
// login is kept between starts, as the device keeps it: a file beside PLAYERPREFS_FILE holds the
// granted permissions until LogOut.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return File.Exists(LoginFile); }
        }

        /// <summary>
        /// The real SDK finishes initialising asynchronously and calls onHideUnity when its dialogs
        /// cover the game. This stub finishes at once and ignores onHideUnity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        // Logs the app's activation to the service's analytics: nothing to record here.
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// The real SDK shows a login dialog and the user may decline some permissions. Here every
        /// requested permission is granted at once, with no dialog and no cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> granted = new List<string> { "public_profile" };
            if (permissions != null)
            {
                granted.AddRange(permissions);
            }
            File.WriteAllText(LoginFile, string.Join(",", granted));
            if (callback != null)
            {
                callback(new Result(null, new Dictionary<string, object> { { "user_id", UserId }, { "granted_permissions", string.Join(",", granted) } }, null));
            }
        }

        public static void LogOut()
        {
            File.Delete(LoginFile);
        }

        // Graph API: "<id>?fields=..." for the logged-in user (id, name, email with the email
        // permission), "<id>/picture?width=W&height=H" for a blank picture of that size.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = Graph(query);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// The real SDK opens a share dialog the user can cancel. This stub only logs, and always
        /// reports success.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB.FeedShare: " + link + " \"" + linkName + "\" \"" + linkCaption + "\" \"" + linkDescription + "\" picture " + picture);
            if (callback != null)
            {
                callback(new Result(null, new Dictionary<string, object>(), null));
            }
        }

        /// <summary>
        /// Unlike the real SDK, which reports the request's result through the callback, this stub
        /// only logs and never calls callback.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("FB.AppRequest: \"" + title + "\" \"" + message + "\"" + (to != null ? " to " + string.Join(",", to) : string.Empty));
        }

        private static string UserId
        {
            get { return Setting("FB_USER_ID", "100000000000001"); }
        }

        private static string LoginFile
        {
            get { return PlayerPrefs.path + ".facebook"; }
        }

        private static string Setting(string name, string otherwise)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? otherwise : value;
        }

        private static Result Graph(string query)
        {
            if (!IsLoggedIn)
            {
                return new Result("An active access token must be used to query information.", null, null);
            }
            string[] parts = query.Split('?');
            string[] path = parts[0].Trim('/').Split('/');
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split('=');
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
                }
            }
            string id = path[0] == "me" ? UserId : path[0];
            if (path.Length == 2 && path[1] == "picture")
            {
                string w, h;
                int width = args.TryGetValue("width", out w) ? int.Parse(w) : 50;
                int height = args.TryGetValue("height", out h) ? int.Parse(h) : 50;
                // The real Graph API returns the user's actual picture. Here it is an empty
                // texture of the requested size, 50 by 50 when none is given.
                return new Result(null, null, new Texture2D(width, height));
            }
            if (path.Length != 1 || id != UserId)
            {
                return new Result("Unsupported get request: " + query, null, null);
            }
            string fields;
            Dictionary<string, object> answer = new Dictionary<string, object>();
            foreach (string field in (args.TryGetValue("fields", out fields) ? fields : "id,name").Split(','))
            {
                if (field == "id")
                {
                    answer["id"] = id;
                }
                else if (field == "name")
                {
                    answer["name"] = Setting("FB_USER_NAME", "Test User");
                }
                else if (field == "email")
                {
                    if (File.ReadAllText(LoginFile).Split(',').Contains("email"))
                    {
                        answer["email"] = Setting("FB_USER_EMAIL", "test.user@example.com");
                    }
                }
                else
                {
                    return new Result("(#100) Tried accessing nonexisting field (" + field + ")", null, null);
                }
            }
            return new Result(null, answer, null);
        }
    }
}
