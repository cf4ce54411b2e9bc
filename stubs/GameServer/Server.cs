// Stand-in for the game's own HTTP server: accounts and rankings in memory, served on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server : IDisposable
    {
        static readonly string[] numberFields = { "idx", "open_stage", "metal1", "metal2", "single_count", "multi_count", "score_single", "score_multi" };
        readonly HttpListener listener = new HttpListener();
        /// <summary>Each account's fields as last stored.</summary>
        public readonly List<Dictionary<string, string>> accounts = new List<Dictionary<string, string>>();

        /// <summary>Listens on a free port of 127.0.0.1 and returns the base address the game's routes hang under.</summary>
        public string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string baseUrl = string.Format("http://127.0.0.1:{0}/ttw/", port);
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(Serve);
            return baseUrl;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
                string reply;
                lock (accounts) reply = Route(context.Request.Url.AbsolutePath.Split("/ttw/").Last(), context.Request.QueryString["nation"], form);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        string Route(string route, string nation, Dictionary<string, string> form)
        {
            if (route == "user/add")
            {
                var account = new Dictionary<string, string>(form)
                {
                    ["idx"] = (accounts.Count + 1).ToString(), ["token"] = Guid.NewGuid().ToString("N"), ["id"] = null,
                    ["open_stage"] = "1", ["metal1"] = "2", ["metal2"] = "10", ["tank"] = "Panther", ["score_single"] = "0", ["score_multi"] = "0",
                    ["own_tanks"] = "[{\"tank\":\"Panther\",\"power\":\"0\",\"armor\":\"0\",\"coolTime\":\"0\"}]",
                };
                accounts.Add(account);
                return Reply(account);
            }
            if (route == "rank")
            {
                var rows = accounts.OrderByDescending(Score).Select(a => new Dictionary<string, object>
                    { ["idx"] = int.Parse(a["idx"]), ["name"] = a["name"], ["score"] = Score(a), ["tank"] = a["tank"], ["nation"] = a["language"] }).ToList();
                return JsonSerializer.Serialize(new Dictionary<string, object> { ["code"] = 1, ["local"] = rows.Where(r => (string)r["nation"] == nation), ["global"] = rows });
            }
            var caller = accounts.FirstOrDefault(a => form.TryGetValue("idx", out var idx) && a["idx"] == idx && form.TryGetValue("token", out var token) && a["token"] == token);
            if (caller == null) return "{\"code\":0}";
            if (route == "user/set")
            {
                foreach (var field in form.Where(f => f.Key != "idx" && f.Key != "token")) caller[field.Key] = field.Value;
                return "{\"code\":1}";
            }
            if (route == "user/loginsns")
            {
                var holder = accounts.FirstOrDefault(a => a["id"] == form["id"]);
                if (holder == null) { caller["id"] = form["id"]; holder = caller; }
                return Reply(holder);
            }
            return "{\"code\":0}";
        }

        static int Score(Dictionary<string, string> account) { return int.Parse(account["score_single"]) + int.Parse(account["score_multi"]); }

        static string Reply(Dictionary<string, string> account)
        {
            var reply = new Dictionary<string, object> { ["code"] = 1 };
            foreach (var field in account) reply[field.Key] = numberFields.Contains(field.Key) ? int.Parse(field.Value) : (object)field.Value;
            return JsonSerializer.Serialize(reply);
        }

        public void Dispose() { listener.Close(); }
    }
}
