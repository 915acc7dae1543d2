// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient (GET without a form, POST
// x-www-form-urlencoded with one). The setting WWW_BASE_URL replaces every request's scheme, host and port.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static string baseUrl;
        static bool baseRead;
        readonly Task task;
        string body;
        string failure;

        internal static void ReadBaseUrl()
        {
            baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            baseRead = true;
        }

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            if (!baseRead)
            {
                ReadBaseUrl();
            }
            task = Send(Rebase(url), form);
            EngineHost.requests.Add(this);
        }

        public bool isDone { get { return task.IsCompleted; } }

        public string text
        {
            get
            {
                // This blocks until the response arrives, while Unity logs an error and gives an
                // empty string while an HTTP download is unfinished.
                Wait();
                return body ?? "";
            }
        }

        public string error
        {
            get
            {
                Wait();
                return failure;
            }
        }

        static string Rebase(string url)
        {
            if (string.IsNullOrEmpty(baseUrl))
            {
                return url;
            }
            Uri u = new Uri(url);
            return baseUrl.TrimEnd('/') + u.PathAndQuery;
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode)
                {
                    failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        // Blocks (in real time) until the request has completed; the engine loop does it before each frame.
        internal void Wait()
        {
            task.Wait();
        }
    }
}
