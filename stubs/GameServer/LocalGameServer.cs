// Stand-in for the game's own server (not rebuilt): a plain HttpListener on 127.0.0.1 that the host starts with
// LocalGameServer.Start(port) and ends with Stop(). It answers the endpoints GameServer, GameServerAPI,
// Assets.Scripts.Server.Server, TournamentGameServer and MessagesManager call, under "v2/", keeping accounts, sessions,
// saves and gifts in memory. Replies use the game's shape {"status":"ok"|"error","code":n,"data":...}. Purchases are
// never validated (code 4: not paid). Events and offers come from its schedule (LocalGameServer.Events.cs), tournaments
// from theirs (LocalGameServer.Tournaments.cs); the bundle list and bundle files are the ones shipped in
// {streamingAssetsPath}/AssetBundles, if any.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static partial class LocalGameServer
{
    class Account
    {
        public string Id;
        public string Token;
        public string Session;
        public JToken State;
        public string SaveDate;
        public readonly Dictionary<string, string> Services = new Dictionary<string, string>();
    }

    class Gift
    {
        public string From;
        public string To;
        public string Type;
    }

    const string API = "/v2/";
    const string BUNDLES = "/v2-bundles/";

    static readonly object s_Lock = new object();
    static readonly List<Account> s_Accounts = new List<Account>();
    static readonly List<Gift> s_Gifts = new List<Gift>();
    static HttpListener s_Listener;
    static int s_NextId;

    public static void Start(int port)
    {
        Stop();
        s_Listener = new HttpListener();
        s_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        s_Listener.Start();
        HttpListener listener = s_Listener;
        // The game's requests block the player loop until answered, so the server runs on its own thread.
        Task.Run(() => Listen(listener));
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
            s_Gifts.Clear();
            s_Ended.Clear();
            s_RoundsEnded.Clear();
        }
    }

    static async Task Listen(HttpListener listener)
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
                Answer(context);
            }
            catch (Exception e)
            {
                Write(context.Response, 500, Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (path.StartsWith(BUNDLES, StringComparison.Ordinal))
        {
            string file = Path.Combine(BundlesFolder(), Path.GetFileNameWithoutExtension(path));
            if (File.Exists(file))
            {
                Write(context.Response, 200, File.ReadAllBytes(file));
            }
            else
            {
                Write(context.Response, 404, new byte[0]);
            }
            return;
        }

        byte[] body;
        using (var stream = new MemoryStream())
        {
            context.Request.InputStream.CopyTo(stream);
            body = stream.ToArray();
        }

        JObject reply;
        string signature = context.Request.Headers["X-Signature"];
        if (signature != null && signature != EncryptStringSample.StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()))
        {
            reply = Error(403);
        }
        else if (!path.StartsWith(API, StringComparison.Ordinal))
        {
            reply = Error(404);
        }
        else
        {
            JObject request = body.Length > 0 ? JObject.Parse(Encoding.UTF8.GetString(body)) : new JObject();
            lock (s_Lock)
            {
                reply = Call(path.Substring(API.Length), request, context.Request.Headers["Authorization"]);
            }
        }
        Write(context.Response, 200, Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None)));
    }

    static JObject Call(string method, JObject request, string authorization)
    {
        if (method == ConstantsNetwork.LINK_LOGIN)
        {
            return Login(request);
        }
        if (method == ConstantsNetwork.BUNDLES)
        {
            return Bundles(request);
        }

        Account account = Authorize(authorization);
        if (account == null)
        {
            return Error(401);
        }

        switch (method)
        {
            case ConstantsNetwork.LINK_SERVICE:
                account.Services[(string)request["service"]] = (string)request["token"];
                return Ok(null);
            case ConstantsNetwork.GET_SAVES:
                return Ok(new JObject
                {
                    ["state"] = account.State,
                    ["date"] = account.SaveDate,
                    ["ts"] = Now().ToString(),
                    ["debug"] = false,
                    ["qa"] = false
                });
            case ConstantsNetwork.UPLOAD_SAVES:
                return Save(account, request);
            case ConstantsNetwork.CHECK:
                return Ok(new JObject
                {
                    ["requests"] = GiftsTo(account).Count(x => x.Type == "request"),
                    ["gifts"] = GiftsTo(account).Count(x => x.Type == "gift"),
                    ["ts"] = Now()
                });
            case ConstantsNetwork.TRACK_EVENT:
            case ConstantsNetwork.TRACK_OFFLINE:
                return Track(account, method, request);
            case ConstantsNetwork.FB_NOTIFICATIONS:
                return Ok(null);
            case ConstantsNetwork.TRACK_DEPOSIT:
                return Error(4);
            case ConstantsNetwork.EVENTS:
                return Ok(Events());
            case ConstantsNetwork.SPECIAL_OFFERS:
                return Ok(SpecialOffers());
            case ConstantsNetwork.GIFTS_INCOMING:
                // The game reads this list as a JSON string (GameServerResponse.data). A sender's name is the one their kept
                // save holds; an avatar is a picture's address, which no account here holds (none signs in to Facebook).
                return Ok(new JArray(GiftsTo(account).Select(x => new JObject { ["from"] = x.From, ["type"] = x.Type, ["name"] = Name(x.From) })).ToString(Newtonsoft.Json.Formatting.None));
            case ConstantsNetwork.GIFTS_SEND:
                foreach (var id in request["ids"] ?? new JArray())
                {
                    s_Gifts.Add(new Gift { From = FacebookId(account), To = (string)id, Type = (string)request["type"] });
                }
                return Ok(null);
            case ConstantsNetwork.GIFTS_ACCEPT:
                var senders = (request["ids"] ?? new JArray()).Select(x => (string)x).ToList();
                s_Gifts.RemoveAll(x => x.To == FacebookId(account) && x.Type == (string)request["type"] && senders.Contains(x.From));
                return Ok(null);
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENTS_GET_TOURNAMENTS:
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENT_SCORE:
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENT_SCORE_BY_ID:
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENT_LEADER_BOARD:
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENT_SETTINGS:
            case Tournaments.Network.TournamentGameServerConstants.TOURNAMENT_FINISH:
                return TournamentCall(account, method, request);
        }
        return Error(404);
    }

    static JObject Login(JObject request)
    {
        string token = (string)request["token"];
        Account account = s_Accounts.FirstOrDefault(x => token != null && x.Token == token);
        string reason = null;
        if (account == null)
        {
            foreach (string service in new[] { "facebook", "gplay", "gamecenter" })
            {
                string id = (string)request[service];
                account = id == null ? null : s_Accounts.FirstOrDefault(x => x.Services.ContainsKey(service) && x.Services[service] == id);
                if (account != null)
                {
                    reason = service;
                    break;
                }
            }
        }
        if (account == null)
        {
            // A token this server never issued (it keeps nothing across runs) is adopted as a new account's.
            account = new Account { Id = (++s_NextId).ToString(), Token = token ?? Guid.NewGuid().ToString("N") };
            s_Accounts.Add(account);
        }
        account.Session = Guid.NewGuid().ToString("N");
        return Ok(new JObject
        {
            ["id"] = account.Id,
            ["token"] = account.Token,
            ["session"] = account.Session,
            ["reason"] = reason,
            ["ab"] = new JArray()
        });
    }

    /// <summary>
    /// "previous" must name the save the client last saw; otherwise another device saved in between (code 100).
    /// </summary>
    static JObject Save(Account account, JObject request)
    {
        long previous = (long?)request["previous"] ?? 0;
        if (account.SaveDate != null && previous.ToString() != account.SaveDate)
        {
            return Error(100);
        }
        account.State = request["state"];
        account.SaveDate = Math.Max(Now(), previous + 1).ToString();
        return Ok(new JObject { ["date"] = account.SaveDate, ["ts"] = Now().ToString() });
    }

    static JObject Bundles(JObject request)
    {
        string list = Path.Combine(BundlesFolder(), "bundles_" + (int?)request["gv"] + ".json");
        if (!File.Exists(list))
        {
            return Ok(new JObject());
        }
        return Ok(JObject.Parse(File.ReadAllText(list))["data"]);
    }

    static string BundlesFolder()
    {
        return Path.Combine(Application.streamingAssetsPath, "AssetBundles");
    }

    static Account Authorize(string authorization)
    {
        if (authorization == null)
        {
            return null;
        }
        string[] parts = authorization.Split(' ');
        if (parts.Length != 2 || parts[1].Length == 0)
        {
            return null;
        }
        switch (parts[0])
        {
            case ConstantsNetwork.SESSION_AUTH:
                return s_Accounts.FirstOrDefault(x => x.Session == parts[1]);
            case ConstantsNetwork.BEARER_AUTH:
                return s_Accounts.FirstOrDefault(x => x.Token == parts[1]);
            case ConstantsNetwork.FACEBOOK_AUTH:
                return s_Accounts.FirstOrDefault(x => x.Services.ContainsKey("facebook") && x.Services["facebook"] == parts[1]);
        }
        return null;
    }

    static string FacebookId(Account account)
    {
        string id;
        return account.Services.TryGetValue("facebook", out id) ? id : account.Id;
    }

    // The name the player gave in the game (its "name" input), as the account's last save keeps it.
    static string Name(string facebookId)
    {
        var state = s_Accounts.FirstOrDefault(x => FacebookId(x) == facebookId)?.State as JObject;
        JToken input = (state?["userData"]?["userInputs"] as JArray)?.FirstOrDefault(x => (string)x["key"] == "name");
        return (string)input?["name"];
    }

    static IEnumerable<Gift> GiftsTo(Account account)
    {
        string id = FacebookId(account);
        return s_Gifts.Where(x => x.To == id);
    }

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    static JObject Ok(JToken data)
    {
        return new JObject { ["status"] = "ok", ["data"] = data };
    }

    static JObject Error(int code)
    {
        return new JObject { ["status"] = "error", ["code"] = code, ["gameErrorMessage"] = "error " + code };
    }

    static void Write(HttpListenerResponse response, int code, byte[] data)
    {
        response.StatusCode = code;
        response.ContentType = "application/json";
        response.ContentLength64 = data.Length;
        response.OutputStream.Write(data, 0, data.Length);
        response.OutputStream.Close();
    }
}
