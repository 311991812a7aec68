// Stands in for the game server's account part: log in, register, the room the player is still in,
// announcement, language, nickname and avatar, mail.
using System.Text.Json.Nodes;
using static GameServer.Server;

namespace GameServer;

public static class AccountArea
{
    // A client older than this is told to update (errmsg "329").
    public const int MinVersion = 218;

    public static void Register()
    {
        NewPlayer("test01", "123456", "tester01");
        NewPlayer("test02", "123456", "tester02").IsChips = false;

        // {"cmd":1,"body":{"account","password","version","isLoginTwice","deviceToken","appId","website","media","language"}}
        // -> {"cmd":1,"body":{"result","errmsg","updateUrl","gameDownloadUrlBase","data":{"id","account","name","coin","token","icon"},
        //     "isShowCashier","isShowChat","isShowChat_game5","gameId":[],"isChips","newIconGameId":[],"centerGameId","logoUrl"}},
        // then the server list (cmd 4) and the game list (cmd 3), which takes the client on to the lobby.
        On(Cmd.CMD_LOGIN, (s, req) =>
        {
            JsonNode body = req["body"];
            string account = (Str(body?["account"]) ?? "").ToLower(), password = Str(body?["password"]) ?? "";
            string error = null;
            if (!Accounts.TryGetValue(account, out Player p)) error = "Account does not exist";
            else if (p.Password != password) error = "Wrong password";
            else if (Int(body?["version"]) < MinVersion) error = "329";
            if (error != null)
            {
                s.Send(Msg(Cmd.CMD_LOGIN, new { result = false, errmsg = error, updateUrl = $"http://127.0.0.1:{Port}/update", gameDownloadUrlBase = "" }));
                return;
            }
            s.Player = p;
            p.Language = Str(body?["language"]) ?? p.Language;
            s.Send(Msg(Cmd.CMD_LOGIN, new
            {
                result = true,
                errmsg = "",
                updateUrl = "",
                gameDownloadUrlBase = "",
                data = new { id = p.Id, account = p.Account, name = p.Name, coin = p.Coin, token = p.Token, icon = p.Icon },
                isShowCashier = true,
                isShowChat = true,
                isShowChat_game5 = true,
                gameId = StartArea.GameIds,
                isChips = p.IsChips,
                newIconGameId = new int[0],
                centerGameId = 4,
                logoUrl = "",
            }));
            s.Send(StartArea.ServerList());
            s.Send(StartArea.GameList());
        });

        // {"cmd":2,"body":{"account","password","email","phone","website","appid","version","media","language"}} -> {"cmd":2,"body":{"result","errmsg"}}
        On(Cmd.CMD_REGISTER, (s, req) =>
        {
            JsonNode body = req["body"];
            string account = (Str(body?["account"]) ?? "").ToLower(), password = Str(body?["password"]) ?? "";
            string error = account == "" || password == "" ? "Account or password empty"
                : Accounts.ContainsKey(account) ? "Account already exists" : null;
            if (error == null)
            {
                Player p = NewPlayer(account, password, "");
                p.Email = Str(body?["email"]) ?? "";
                p.Phone = Str(body?["phone"]) ?? "";
                p.Language = Str(body?["language"]) ?? p.Language;
            }
            s.Send(Msg(Cmd.CMD_REGISTER, new { result = error == null, errmsg = error ?? "" }));
        });

        // {"cmd":46,"body":{"gameid"}} -> {"cmd":46,"body":{"isInRoom","gameid","roomid"}}
        On(Cmd.CMD_QUERY_CURRENTFIXROOM, (s, req) =>
        {
            Player p = s.Player;
            s.Send(Msg(Cmd.CMD_QUERY_CURRENTFIXROOM, new
            {
                isInRoom = p?.RoomId != null,
                gameid = p?.RoomGameId ?? Str(req["body"]?["gameid"]) ?? "",
                roomid = p?.RoomId ?? "",
            }));
        });

        // {"cmd":66,"body":{"isRules"}} -> {"cmd":66,"body":{"result","isRules","content"}}
        On(Cmd.CMD_QUERY_RULES_NEWS, (s, req) =>
            s.Send(Msg(Cmd.CMD_QUERY_RULES_NEWS, new
            {
                result = true,
                isRules = Bool(req["body"]?["isRules"]),
                content = "Welcome! Play fair and have fun. Maintenance every Monday 02:00-04:00.",
            })));

        // {"cmd":102,"language"} -> {"cmd":102,"body":{"result","language"}}
        On(Cmd.CMD_LANGUAGE_CHOOSE, (s, req) =>
        {
            string language = Str(req["language"]) ?? Str(req["body"]?["language"]) ?? "";
            if (s.Player != null && language != "") s.Player.Language = language;
            s.Send(Msg(Cmd.CMD_LANGUAGE_CHOOSE, new { result = true, language }));
        });

        // {"cmd":92[,"body"]:{"name","icon"}} (either, or neither to ask) -> {"cmd":92,"body":{"result","errmsg","name","icon","unreadMail"}}
        On(Cmd.CMD_CHANGE_NAME, (s, req) =>
        {
            Player p = s.Player;
            if (p == null) { s.Send(Msg(Cmd.CMD_CHANGE_NAME, new { result = false, errmsg = "Not logged in" })); return; }
            JsonNode body = req["body"] ?? req;
            string name = Str(body["name"]), icon = Str(body["icon"]);
            string error = name != null && (name.Length < 3 || name.Length > 12) ? "Name must have 3 to 12 characters" : null;
            if (error == null && name != null) p.Name = name;
            if (error == null && icon != null) p.Icon = icon;
            s.Send(Msg(Cmd.CMD_CHANGE_NAME, new { result = error == null, errmsg = error ?? "", name = p.Name, icon = p.Icon, unreadMail = p.Mails.Count(m => !m.isReaded) }));
        });

        // {"cmd":38} -> {"cmd":38,"body":{"result","mails":[MailItem],"sentMails":[MailItem]}}, MailItem {"mailid","title","content","date","isReaded"}
        On(Cmd.CMD_QUERY_MAIL, (s, req) =>
        {
            Player p = s.Player;
            s.Send(Msg(Cmd.CMD_QUERY_MAIL, new { result = p != null, mails = p?.Mails ?? new List<Mail>(), sentMails = p?.SentMails ?? new List<Mail>() }));
        });

        // {"cmd":39,"body":{"title","content"}} -> {"cmd":39,"body":{"result","errmsg","mail":MailItem}}
        On(Cmd.CMD_SEND_MAIL, (s, req) =>
        {
            Player p = s.Player;
            string title = (Str(req["body"]?["title"]) ?? "").Trim(), content = (Str(req["body"]?["content"]) ?? "").Trim();
            string error = p == null ? "Not logged in" : title == "" || content == "" ? "Title or content empty" : null;
            Mail mail = null;
            if (error == null)
            {
                mail = new Mail { mailid = Guid.NewGuid().ToString("N"), title = title, content = content, date = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), isReaded = true };
                p.SentMails.Add(mail);
            }
            s.Send(Msg(Cmd.CMD_SEND_MAIL, new { result = error == null, errmsg = error ?? "", mail }));
        });

        // {"cmd":40,"body":{"isRead","mailId"}}: isRead true marks it read, false deletes it -> {"cmd":40,"body":{"result","errmsg","isRead","mailId"}}
        On(Cmd.CMD_READ_MAIL, (s, req) =>
        {
            Player p = s.Player;
            bool isRead = Bool(req["body"]?["isRead"]);
            string mailId = Str(req["body"]?["mailId"]) ?? "";
            Mail mail = p?.Mails.Concat(p.SentMails).FirstOrDefault(m => m.mailid == mailId);
            if (mail != null && isRead) mail.isReaded = true;
            if (mail != null && !isRead) { p.Mails.Remove(mail); p.SentMails.Remove(mail); }
            s.Send(Msg(Cmd.CMD_READ_MAIL, new { result = mail != null, errmsg = mail != null ? "" : "No such mail", isRead, mailId }));
        });
    }
}
