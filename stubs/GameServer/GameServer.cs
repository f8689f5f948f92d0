// Stand-in for the game's game server (CNetMgr: /account/*, /pvp/*, TestAccount.php) and its crash-log server
// (LogManager posts to "/"): outside services, not rebuilt. One HttpListener on 127.0.0.1 keeps accounts, saved data,
// PvP defender sets and posted logs in memory and answers in the shapes the game's receive classes read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Server
    {
        // Reply codes: 0 success, 1001 account already exists, 1002 no such account, 2001 no match.
        const int OK = 0, EXISTS = 1001, NO_ACCOUNT = 1002, NO_MATCH = 2001;

        class Account
        {
            public string id, token, regDate;
            public JsonObject user = new JsonObject();
            public JsonObject defender;
        }

        static readonly object s_Lock = new object();
        static readonly List<Account> s_Accounts = new List<Account>();
        static readonly List<string> s_Logs = new List<string>();
        static HttpListener s_Listener;
        static int s_NextId = 1;

        public static int Port { get; private set; }

        // The crash logs posted to "/", oldest first.
        public static List<string> Logs { get { lock (s_Lock) return s_Logs.ToList(); } }

        // Starts on 127.0.0.1:port (0 picks a free port) with no accounts; returns the port.
        public static int Start(int port)
        {
            Stop();
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            s_Listener = new HttpListener();
            s_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            s_Listener.Start();
            s_Listener.BeginGetContext(OnContext, s_Listener);
            return port;
        }

        public static void Stop()
        {
            if (s_Listener != null)
            {
                s_Listener.Close();
                s_Listener = null;
            }
            lock (s_Lock)
            {
                s_Accounts.Clear();
                s_Logs.Clear();
            }
        }

        static void OnContext(IAsyncResult ar)
        {
            var listener = (HttpListener)ar.AsyncState;
            HttpListenerContext ctx;
            try
            {
                ctx = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, listener);
            }
            catch (Exception)
            {
                return;
            }

            int status = 200;
            string reply;
            try
            {
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (s_Lock)
                    reply = Answer(ctx.Request.Url.AbsolutePath, ctx.Request, body, ref status);
            }
            catch (Exception e)
            {
                status = 400;
                reply = e.Message;
            }
            var bytes = Encoding.UTF8.GetBytes(reply ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string Answer(string path, HttpListenerRequest request, string body, ref int status)
        {
            if (path == "/")
            {
                if ((request.Headers["Authorization"] ?? "").StartsWith("Basic ") == false)
                {
                    status = 401;
                    return "";
                }
                s_Logs.Add(body);
                return "";
            }

            if (path == "/TestAccount.php")
            {
                var form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
                    .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
                string nId;
                form.TryGetValue("nId", out nId);
                return Create(2, nId, new JsonObject());
            }

            JsonObject data = (JsonObject)JsonNode.Parse(body)["data"];
            int msg = (int)data["msg"];
            string token = (string)data["platform_token"];
            Account account = FindById((string)data["_id"]);

            switch (path)
            {
                case "/account/login":
                    account = s_Accounts.FirstOrDefault(a => token != null && a.token == token);
                    return account == null ? Reply(msg, NO_ACCOUNT, null) : Reply(msg, OK, Session(account));

                case "/account/create":
                    return Create(msg, token, data["user"] as JsonObject);

                case "/account/remove":
                    account = s_Accounts.FirstOrDefault(a => token != null && a.token == token);
                    if (account == null)
                        return Reply(msg, NO_ACCOUNT, null);
                    s_Accounts.Remove(account);
                    return Reply(msg, OK, null);

                case "/account/save":
                    if (account == null)
                        return Reply(msg, NO_ACCOUNT, null);
                    account.user = (JsonObject)data["user"].DeepClone();
                    return Reply(msg, OK, null);

                case "/account/get":
                    if (account == null)
                        return Reply(msg, NO_ACCOUNT, null);
                    var user = (JsonObject)account.user.DeepClone();
                    user["_id"] = account.id;
                    user["nick"] = account.token;
                    user["regDate"] = account.regDate;
                    return Reply(msg, OK, new JsonObject { ["user"] = user });

                case "/pvp/set":
                    if (account == null)
                        return Reply(msg, NO_ACCOUNT, null);
                    var set = (JsonObject)data.DeepClone();
                    set.Remove("msg");
                    set.Remove("_id");
                    account.defender = set;
                    return Reply(msg, OK, null);

                case "/pvp/match":
                    if (account == null)
                        return Reply(msg, NO_ACCOUNT, null);
                    var others = s_Accounts.Where(a => a != account && a.defender != null && a.defender.Count > 0).ToList();
                    if (others.Count == 0)
                        return Reply(msg, NO_MATCH, null);
                    var enemy = others[Random.Shared.Next(others.Count)];
                    // One entry per slot in slot order, each holding that slot's unit (null when empty).
                    var result = new JsonArray();
                    for (int i = 1; i <= 4; i++)
                    {
                        string slot = "slot" + i;
                        result.Add(new JsonObject { [slot] = enemy.defender[slot]?.DeepClone() });
                    }
                    return Reply(msg, OK, result);
            }

            status = 404;
            return "";
        }

        static string Create(int msg, string token, JsonObject user)
        {
            if (string.IsNullOrEmpty(token))
                return Reply(msg, NO_ACCOUNT, null);
            if (s_Accounts.Any(a => a.token == token))
                return Reply(msg, EXISTS, null);
            var account = new Account
            {
                id = (s_NextId++).ToString("x24"),
                token = token,
                regDate = DateTime.UtcNow.ToString("o"),
                user = user == null ? new JsonObject() : (JsonObject)user.DeepClone(),
            };
            s_Accounts.Add(account);
            return Reply(msg, OK, Session(account));
        }

        static Account FindById(string id)
        {
            return id == null ? null : s_Accounts.FirstOrDefault(a => a.id == id);
        }

        static JsonObject Session(Account account)
        {
            return new JsonObject
            {
                ["_id"] = account.id,
                ["resTime"] = DateTime.UtcNow.ToString("o"),
                ["utcOffset"] = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes,
            };
        }

        static string Reply(int msg, int code, JsonNode result)
        {
            var reply = new JsonObject { ["msg"] = msg, ["code"] = code };
            if (result != null)
                reply["result"] = result;
            return reply.ToJsonString();
        }
    }
}
