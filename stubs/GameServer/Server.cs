// Stands in for the game's web server: keeps accounts in memory and answers the forms the game's
// scripts post (register…, login…, updateData.php, incrementData.php); any GET answers "OK".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        class Record
        {
            public string Email, Password, Uid;
            public Dictionary<string, string> Fields = new Dictionary<string, string>();
        }

        static readonly string[] Keys = { "id", "name", "account_type", "level", "gold_coin", "silver_coin",
            "silver_total_play", "silver_total_win", "spin", "xp" };

        readonly HttpListener listener = new HttpListener();
        readonly List<Record> accounts = new List<Record>();

        public int Port { get; }

        Server(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            _ = Task.Run(Serve);
        }

        // Starts a server on 127.0.0.1:port (0 picks a free port; see Port); Dispose stops it.
        public static Server Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new Server(port);
        }

        public void Dispose()
        {
            listener.Close();
        }

        // The fields of the account whose e-mail, uid (Facebook/Google) or id is key, or null.
        public IReadOnlyDictionary<string, string> Account(string key)
        {
            lock (accounts)
            {
                var a = accounts.FirstOrDefault(x => x.Email == key || x.Uid == key || x.Fields["id"] == key);
                return a == null ? null : new Dictionary<string, string>(a.Fields);
            }
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer error: " + e.Message);
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            string path = request.Url.AbsolutePath;
            int status = 200;
            string reply;
            if (request.HttpMethod == "GET")
            {
                reply = "OK";
            }
            else
            {
                lock (accounts)
                {
                    reply = Reply(Path.GetFileName(path), form);
                }
                if (reply == null)
                {
                    status = 404;
                    reply = "NOT_FOUND";
                }
            }
            Console.WriteLine(request.HttpMethod + " " + path + (body == "" ? "" : " " + body) + " -> " + status + " " + reply);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        string Reply(string file, System.Collections.Specialized.NameValueCollection form)
        {
            string email = form["email"], uid = form["uid"];
            if (file.StartsWith("register", StringComparison.OrdinalIgnoreCase))
            {
                // A Facebook or Google register is known by its uid, as its login is.
                if (accounts.Any(a => !string.IsNullOrEmpty(uid) ? a.Uid == uid : !string.IsNullOrEmpty(email) && a.Email == email))
                {
                    return "EMAIL_EXISTS";
                }
                string type = file.Contains("google", StringComparison.OrdinalIgnoreCase) ? "google"
                    : !string.IsNullOrEmpty(uid) || file.Contains("facebook", StringComparison.OrdinalIgnoreCase) ? "facebook"
                    : "29cards";
                var account = new Record { Email = email, Password = form["password"], Uid = uid };
                foreach (string key in Keys)
                {
                    account.Fields[key] = "0";
                }
                account.Fields["id"] = (accounts.Count + 1).ToString();
                account.Fields["name"] = form["name"] ?? "";
                account.Fields["account_type"] = type;
                account.Fields["level"] = "1";
                accounts.Add(account);
                return "SUCCESS";
            }
            if (file.StartsWith("login", StringComparison.OrdinalIgnoreCase))
            {
                var a = !string.IsNullOrEmpty(uid) ? accounts.FirstOrDefault(x => x.Uid == uid)
                    : accounts.FirstOrDefault(x => x.Email == email && x.Password != null && x.Password == form["password"]);
                return a == null ? "FAILED" : Json(a.Fields);
            }
            if (file == "updateData.php" || file == "incrementData.php")
            {
                // uid here is the account's id (UserInfo.UniqueID, read from the login JSON).
                var a = accounts.FirstOrDefault(x => x.Fields["id"] == uid);
                string field = form["field"];
                if (a == null || string.IsNullOrEmpty(field))
                {
                    return "FAILED";
                }
                if (file == "updateData.php")
                {
                    a.Fields[field] = form["data"] ?? "";
                }
                else
                {
                    a.Fields.TryGetValue(field, out string old);
                    long.TryParse(old, out long n);
                    a.Fields[field] = (n + 1).ToString();
                }
                return "SUCCESS";
            }
            return null;
        }

        // Numbers as JSON numbers (the game reads them with Convert.ToInt32), name and account_type as strings.
        static string Json(Dictionary<string, string> fields)
        {
            return "{" + string.Join(",", fields.Select(f => "\"" + f.Key + "\":"
                + (f.Key != "name" && f.Key != "account_type" && long.TryParse(f.Value, out long n)
                    ? n.ToString() : "\"" + f.Value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""))) + "}";
        }

        static void Main(string[] args)
        {
            using (var server = Start(args.Length > 0 ? int.Parse(args[0]) : 5080))
            {
                Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/ (Ctrl+C stops it)");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
