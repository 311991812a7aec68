// Stands in for the game server's connection upkeep (the start): heartbeat, revert, reconnect login,
// and the URL ad / channel request that the login page sends.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class StartArea
{
    public static void Register()
    {
        // {"cmd":50,"logicSeq":N,"isInRoom":0|1} -> {"cmd":50,"body":{"logicSeq":N,"time":ms}}: any answer refreshes the client's heartbeat.
        On(Cmd.CMD_HEARTBEAT, (s, req) =>
            s.Send(Msg(Cmd.CMD_HEARTBEAT, new { logicSeq = Int(req["logicSeq"]), time = DateTimeOffset.Now.ToUnixTimeMilliseconds() })));

        // {"cmd":51} -> {"cmd":51,"reason","body"}: the room enter's answer (210) for the room the player is in, as a rejoin gives it.
        On(Cmd.CMD_REVERT_GAME, (s, req) => LobbyArea.Enter(s, LobbyArea.RoomOf(s.Player), s.Player?.RoomGameId, 0, Cmd.CMD_REVERT_GAME));

        // {"cmd":52,"body":{"gameid","playerId","token"}} -> {"cmd":52,"body":{"result","errmsg","gameid","isInRoom","coin"}}.
        On(Cmd.CMD_RECONNECT_LOGIN, (s, req) =>
        {
            string id = Str(req["body"]?["playerId"]), token = Str(req["body"]?["token"]);
            Player p = Accounts.Values.FirstOrDefault(a => a.Id == id && a.Token == token);
            if (p != null) s.Player = p;
            s.Send(Msg(Cmd.CMD_RECONNECT_LOGIN, new
            {
                result = p != null,
                errmsg = p != null ? "" : "Token invalid",
                gameid = Str(req["body"]?["gameid"]) ?? "",
                isInRoom = p?.RoomId != null,
                coin = p?.Coin ?? 0,
            }));
        });

        // {"cmd":83,"appId"} -> {"cmd":83,"isShow":true,"url":"http://127.0.0.1:port/ad.png"} (read at the top level).
        On(Cmd.CMD_GET_URL_AD, (s, req) =>
            s.Send(new { cmd = Cmd.CMD_GET_URL_AD, isShow = true, url = $"http://127.0.0.1:{Port}/ad.png" }));

        // The lists the login pushes, also answered when asked for: {"cmd":3|4} -> the game list / server list.
        On(Cmd.CMD_GAMELIST, (s, req) => s.Send(GameList()));
        On(Cmd.CMD_SERVERLIST, (s, req) => s.Send(ServerList()));
    }

    static readonly (string id, string name)[] games =
    {
        ("4", "Texas Hold'em"), ("5", "Domino QiuQiu"), ("6", "Seven Poker"), ("7", "Roulette"), ("8", "Bandar DaDu"),
        ("9", "BandarQ"), ("10", "Bandar AduQ"), ("11", "Bandar Sakong"), ("12", "Roulette 0-36"), ("13", "Sic Bo"),
        ("14", "Big Two"), ("17", "Five Dragons"), ("18", "Super Dragon"), ("19", "Super Dragon Deluxe"),
        ("20", "Dragon Deluxe"), ("21", "Slots 21"), ("25", "Game 25"), ("30", "Lottery"), ("40", "4D Lottery"),
    };

    public static int[] GameIds => games.Select(g => int.Parse(g.id)).ToArray();

    // {"cmd":3,"body":{"gamelist":[{"gameid","name"}]}}
    public static object GameList() =>
        Msg(Cmd.CMD_GAMELIST, new { gamelist = games.Select(g => new { gameid = g.id, name = g.name }).ToArray() });

    // {"cmd":4,"body":{"serverlist":[{"id","name","ip","port"}]}}
    public static object ServerList() =>
        Msg(Cmd.CMD_SERVERLIST, new { serverlist = new[] { new { id = 1, name = "Server 1", ip = "127.0.0.1", port = Port } } });
}
