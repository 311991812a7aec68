// Stands in for the game server's dispatch: the handler tables (cmd -> handler; game messages by gameid and
// subcmd), the in-memory accounts, the message helpers and the console log.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer;

public delegate void Handler(Session session, JsonObject request);

public static class Server
{
    public static int Port;
    public static readonly object Sync = new object();
    // cmd -> handler; each area file adds its own in Register().
    public static readonly Dictionary<int, Handler> Handlers = new Dictionary<int, Handler>();
    // game messages (cmd 31): gameid -> subcmd -> handler.
    public static readonly Dictionary<string, Dictionary<int, Handler>> GameHandlers = new Dictionary<string, Dictionary<int, Handler>>();
    // account name (lower case) -> player.
    public static readonly Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
    public static readonly List<Session> Sessions = new List<Session>();
    public static readonly Random Rng = new Random();
    static int nextId = 10001;

    public static void On(int cmd, Handler handler) => Handlers[cmd] = handler;

    public static void OnGame(string gameid, int subcmd, Handler handler)
    {
        if (!GameHandlers.ContainsKey(gameid)) GameHandlers[gameid] = new Dictionary<int, Handler>();
        GameHandlers[gameid][subcmd] = handler;
    }

    public static void Dispatch(Session session, string text)
    {
        JsonObject request;
        try { request = JsonNode.Parse(text) as JsonObject; }
        catch (JsonException) { Log($"<- {session} bad JSON: {text}"); return; }
        if (request == null) return;
        Log($"<- {session} {text}");
        int cmd = Int(request["cmd"]);
        Handler handler = null;
        string what = $"cmd {cmd}";
        if (cmd == Cmd.CMD_GAME_MESSAGE)
        {
            string gameid = Str(request["gameid"]);
            int subcmd = Int(request["subcmd"]);
            what += $" gameid {gameid} subcmd {subcmd}";
            if (gameid != null && GameHandlers.TryGetValue(gameid, out var subs)) subs.TryGetValue(subcmd, out handler);
        }
        else if (cmd == Cmd.CMD_SINGLG_GAME_GLOBAL_MSG)
        {
            string gameid = Str(request["body"]?["gameId"]);
            what += $" gameId {gameid}";
            if (gameid != null && GlobalMsgs.TryGetValue(gameid, out var hook)) handler = (s, req) => hook(s, req["body"]);
        }
        else
        {
            Handlers.TryGetValue(cmd, out handler);
        }
        if (handler == null) { Log($"   no handler for {what}"); return; }
        lock (Sync) handler(session, request);
    }

    public static Player NewPlayer(string account, string password, string name)
    {
        var player = new Player { Id = (nextId++).ToString(), Account = account, Password = password, Name = name };
        player.Mails.Add(new Mail { mailid = "1", title = "Welcome", content = "Welcome to the casino.", date = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
        Accounts[account] = player;
        return player;
    }

    // {"cmd":N,"body":{...}}
    public static object Msg(int cmd, object body) => new { cmd, body };

    // {"cmd":31,"gameid":"4","subcmd":N,"body":{...}}: a game message to the client.
    public static object GameMsg(string gameid, int subcmd, object body) => new { cmd = Cmd.CMD_GAME_MESSAGE, gameid, subcmd, body };

    // The coins of a player changed: tell each of its sessions.
    public static void SendCoin(Player player)
    {
        foreach (var s in Sessions.ToArray())
            if (s.Player == player) s.Send(Msg(Cmd.CMD_ASSET_CHG, new { coin = player.Coin }));
    }

    // A game message's body.privatedata (a JSON text) parsed.
    public static JsonNode PrivateData(JsonObject request)
    {
        string text = Str(request["body"]?["privatedata"]);
        return string.IsNullOrEmpty(text) ? new JsonObject() : JsonNode.Parse(text);
    }

    public static string Str(JsonNode node) =>
        node == null ? null : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();

    public static int Int(JsonNode node) => int.TryParse(Str(node), out int v) ? v : 0;

    public static long Long(JsonNode node) => long.TryParse(Str(node), out long v) ? v : 0;

    public static bool Bool(JsonNode node) => node != null && node.GetValueKind() == JsonValueKind.True;

    // Room hooks per game (gameid -> hook), filled by the games' areas and called by the lobby's room answers:
    // RoomPrivates(session, roomid): the room's fixRoomPrivate JSON for room enter (210, 213);
    // RoomSats(session, chair): the game's part after the sit-down answer (29), e.g. game 4 deals a hand;
    // RoomLefts(session): the game's own answer to leaving (32), called before the player's room is cleared.
    public static readonly Dictionary<string, Func<Session, string, string>> RoomPrivates = new Dictionary<string, Func<Session, string, string>>();
    public static readonly Dictionary<string, Action<Session, int>> RoomSats = new Dictionary<string, Action<Session, int>>();
    public static readonly Dictionary<string, Action<Session>> RoomLefts = new Dictionary<string, Action<Session>>();

    // A single game's global message (cmd 302 {gameId, subMsgId, subMsg}) by game id: the records, the big wins.
    public static readonly Dictionary<string, Action<Session, JsonNode>> GlobalMsgs = new Dictionary<string, Action<Session, JsonNode>>();

    public static string RoomPrivate(Session session, string gameid, string roomid) =>
        gameid != null && RoomPrivates.TryGetValue(gameid, out var hook) ? hook(session, roomid) : "{}";

    public static void RoomSat(Session session, string gameid, int chair)
    {
        if (gameid != null && RoomSats.TryGetValue(gameid, out var hook)) hook(session, chair);
    }

    public static void RoomLeft(Session session, string gameid)
    {
        if (gameid != null && RoomLefts.TryGetValue(gameid, out var hook)) hook(session);
    }

    // The sessions of the players in a room.
    public static Session[] InRoom(string gameid, string roomid) =>
        Sessions.Where(x => x.Player != null && x.Player.RoomGameId == gameid && x.Player.RoomId == roomid).ToArray();

    // Runs action (under Sync) after ms milliseconds: the games' timed pushes.
    public static void After(int ms, Action action) => Task.Delay(ms).ContinueWith(_ =>
    {
        try { lock (Sync) action(); }
        catch (Exception e) { Log("   timer failed: " + e); }
    });

    // A game message whose privatedata is the JSON of body: {"cmd":31,"gameid","subcmd","body":{"privatedata":"<json>"}}.
    public static object GameData(string gameid, int subcmd, object body) =>
        GameMsg(gameid, subcmd, new { privatedata = Json(body) });

    public static string Json(object value) => JsonSerializer.Serialize(value, JsonOptions);

    public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Log(string line) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + line);

    // A 1x1 PNG for the URL ad.
    public static readonly byte[] AdPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
}
