// Stands in for the ABaaSGs cloud SDK (a game server's client library). It talks to no address: requests
// queue and complete on update(), against a local folder (ABAASGS_DIR, default <temp>/ABaaSGs, one
// subfolder per game id) that keeps each user's JSON record, open plays and the best uploaded score per user.
// ABAASGS_MODE=down answers as a server that is down; ABAASGS_MODE=multilogin answers every user download
// with server status 100 (multi-login) and no body.
// Requests: download/upload/endPlay carry {"user":{"user_id":N,...}}; upload/endPlay may add "play":{"score":S,...}
// (kept as the user's ranking entry when S beats the last); downloadRankingData takes {"ranking":{"count":N}}
// and answers {"ranking":[entries by score, high first]}. A download answers {"online":0|1,"user":{record}},
// online being 1 while another keychip holds the user's play (opened by a forced download, closed by endPlay).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public class ABaaSGs
{
    public enum LIBAPI_STATUS
    {
        LIBAPI_STATUS_SUCCESS = 0,
        LIBAPI_STATUS_OK = 0,
        OK = 0,
        LIBAPI_STATUS_ERROR_PARAMETER,
        LIBAPI_STATUS_ERROR_CONNECTION,
    }
    public struct CLIENT_CONFIG { public string keychipId; public ushort locationId; }
    public struct TITLESERVER_CONFIG { public string strGameId; public string strServerURI; public int majorVersion; public int minorVersion; public byte[] titleKey; }
    public struct CONNECTION_CONFIG { public int connectionTimeoutSec; public int bandLimitted; public string strDefaultUserAgent; public bool bCompress; public bool bEncrypt; }
    public struct SERVER_STATUS { public int httpStatus; public int abaasGsStatus; }
    public struct ABAASGS_STATUS { public LIBAPI_STATUS libStatus; public SERVER_STATUS serverStatus; }

    private const int STATUS_MULTI_LOGIN = 100;

    public static ABaaSGs Instance { get; } = new ABaaSGs();

    private CLIENT_CONFIG _client;
    private TITLESERVER_CONFIG _title;
    private CONNECTION_CONFIG _connection;
    private readonly List<Action> _pending = new List<Action>();

    public LIBAPI_STATUS setClientConfig(CLIENT_CONFIG z_conf)
    {
        if (string.IsNullOrEmpty(z_conf.keychipId)) return LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER;
        _client = z_conf;
        return LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS;
    }

    public LIBAPI_STATUS setTitleServerConfig(TITLESERVER_CONFIG z_conf)
    {
        if (z_conf.titleKey == null || z_conf.titleKey.Length != 32) return LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER;
        _title = z_conf;
        return LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS;
    }

    public LIBAPI_STATUS setConnectionConfig(CONNECTION_CONFIG z_conf)
    {
        if (z_conf.connectionTimeoutSec <= 0) return LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER;
        _connection = z_conf;
        return LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS;
    }

    /// <summary>Completes the requests made since the last call, calling their callbacks.</summary>
    public void update()
    {
        Action[] work = _pending.ToArray();
        _pending.Clear();
        foreach (Action a in work) a();
    }

    public IEnumerator checkServer(byte z_no, Action<ABAASGS_STATUS> z_cb)
    {
        return Request(() => { z_cb(Status(Mode == "down" ? LIBAPI_STATUS.LIBAPI_STATUS_ERROR_CONNECTION : LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS, 0)); });
    }

    /// <summary>Answers the user's stored record (or the request's own user when none is stored). A forced read opens the user's play on this keychip.</summary>
    public IEnumerator downloadUserData(byte z_sector, bool forceReadFromServer, string z_json, Action<ABAASGS_STATUS, string> z_cb)
    {
        return Request(() =>
        {
            JsonObject user = UserOf(z_sector, z_json, out ABAASGS_STATUS st);
            if (user == null) { z_cb(st, ""); return; }
            if (Mode == "multilogin") { z_cb(Status(LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS, STATUS_MULTI_LOGIN), ""); return; }
            string file = UserFile(z_sector, user);
            JsonObject rec = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : user;
            string holder = File.Exists(PlayFile(user)) ? File.ReadAllText(PlayFile(user)) : "";
            if (forceReadFromServer)
            {
                File.WriteAllText(PlayFile(user), _client.keychipId ?? "");
            }
            JsonObject ans = new JsonObject { ["online"] = (holder.Length > 0 && holder != (_client.keychipId ?? "")) ? 1 : 0, ["user"] = rec };
            z_cb(st, ans.ToJsonString());
        });
    }

    public IEnumerator uploadUserData(byte z_sector, bool z_playStart, string z_json, Action<ABAASGS_STATUS> z_cb)
    {
        return Request(() => { z_cb(Store(z_sector, z_json, false)); });
    }

    /// <summary>Stores like uploadUserData, then closes the user's play.</summary>
    public IEnumerator endPlay(byte z_sector, string z_json, Action<ABAASGS_STATUS> z_cb)
    {
        return Request(() => { z_cb(Store(z_sector, z_json, true)); });
    }

    public IEnumerator downloadRankingData(byte z_rankingNo, string z_json, Action<ABAASGS_STATUS, string> z_cb)
    {
        return Request(() =>
        {
            JsonObject req = Parse(z_json);
            if (Mode == "down" || req == null || z_rankingNo > 15)
            {
                z_cb(Status(Mode == "down" ? LIBAPI_STATUS.LIBAPI_STATUS_ERROR_CONNECTION : LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER, 0), "");
                return;
            }
            int count = (int?)req["ranking"]?["count"] ?? int.MaxValue;
            JsonArray rows = new JsonArray(Ranking().OrderByDescending(e => (long?)e["play"]?["score"] ?? 0)
                .Take(count).Select(e => e["play"].DeepClone()).ToArray());
            z_cb(Status(LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS, 0), new JsonObject { ["ranking"] = rows }.ToJsonString());
        });
    }

    private static string Mode => (Environment.GetEnvironmentVariable("ABAASGS_MODE") ?? "").ToLowerInvariant();

    private string Folder()
    {
        string root = Environment.GetEnvironmentVariable("ABAASGS_DIR");
        string dir = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "ABaaSGs") : root, _title.strGameId ?? "");
        Directory.CreateDirectory(dir);
        return dir;
    }

    private string UserFile(byte z_sector, JsonObject z_user) => Path.Combine(Folder(), "user_" + (long)z_user["user_id"] + "_" + z_sector + ".json");
    private string PlayFile(JsonObject z_user) => Path.Combine(Folder(), "play_" + (long)z_user["user_id"] + ".txt");
    private string RankingFile() => Path.Combine(Folder(), "ranking.json");

    private JsonArray Ranking() => File.Exists(RankingFile()) ? (JsonArray)JsonNode.Parse(File.ReadAllText(RankingFile())) : new JsonArray();

    private IEnumerator Request(Action z_work)
    {
        bool done = false;
        _pending.Add(() => { done = true; z_work(); });
        while (!done) yield return null;
    }

    private static ABAASGS_STATUS Status(LIBAPI_STATUS z_lib, int z_server)
    {
        int http = z_lib == LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS ? 200 : z_lib == LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER ? 400 : 0;
        return new ABAASGS_STATUS { libStatus = z_lib, serverStatus = new SERVER_STATUS { httpStatus = http, abaasGsStatus = z_server } };
    }

    private static JsonObject Parse(string z_json)
    {
        try { return JsonNode.Parse(z_json ?? "") as JsonObject; }
        catch (System.Text.Json.JsonException) { return null; }
    }

    /// <summary>The request's "user" object when the server is up, the sector is 0-15 and it holds a numeric user_id; otherwise null and the error status.</summary>
    private JsonObject UserOf(byte z_sector, string z_json, out ABAASGS_STATUS z_st)
    {
        z_st = Status(LIBAPI_STATUS.LIBAPI_STATUS_SUCCESS, 0);
        if (Mode == "down")
        {
            z_st = Status(LIBAPI_STATUS.LIBAPI_STATUS_ERROR_CONNECTION, 0);
            return null;
        }
        JsonObject user = Parse(z_json)?["user"] as JsonObject;
        if (z_sector > 15 || user?["user_id"] is not JsonValue id || !id.TryGetValue(out long _))
        {
            z_st = Status(LIBAPI_STATUS.LIBAPI_STATUS_ERROR_PARAMETER, 0);
            return null;
        }
        return (JsonObject)user.DeepClone();
    }

    private ABAASGS_STATUS Store(byte z_sector, string z_json, bool z_end)
    {
        JsonObject user = UserOf(z_sector, z_json, out ABAASGS_STATUS st);
        if (user == null) return st;
        string file = UserFile(z_sector, user);
        JsonObject rec = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();
        foreach (KeyValuePair<string, JsonNode> p in user.ToArray())
        {
            rec[p.Key] = p.Value?.DeepClone();
        }
        File.WriteAllText(file, rec.ToJsonString());
        if (Parse(z_json)?["play"] is JsonObject play && ((long?)play["score"] ?? 0) > 0)
        {
            JsonArray rank = Ranking();
            JsonNode old = rank.FirstOrDefault(e => (long)e["user_id"] == (long)user["user_id"]);
            if (old == null || (long)play["score"] > ((long?)old["play"]?["score"] ?? 0))
            {
                JsonObject entry = new JsonObject { ["user_id"] = (long)user["user_id"], ["play"] = play.DeepClone() };
                if (old == null) rank.Add(entry); else rank[rank.IndexOf(old)] = entry;
                File.WriteAllText(RankingFile(), rank.ToJsonString());
            }
        }
        if (z_end)
        {
            File.Delete(PlayFile(user));
        }
        return st;
    }
}
