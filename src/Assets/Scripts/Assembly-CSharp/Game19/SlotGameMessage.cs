/*
 * One Receive handler serves games 18 to 21. It parses the outer message, takes privatedata or
 * "{}" as JSON and hands the subcmd to that game's builder, which fills the field matching the sub
 * and returns the packet. ReceiveGlobal listens to a separate command and builds packets only for
 * sub 17 of games 19 and 20. It uses the same message types, so those packets reach the game like
 * the others. Both handlers end in the same GlobalEventNotify event.
 */
using UnityEngine;

// The game messages of the slot games 18 to 21 from the network: each is made into its game's packet
// (CashCoveMessage, SuperDragonMessage, DataPackOneNtf, GameProto) and notified to the game as
// GlobalEventNotify.enNotify.enGameNotify_GameMsg; the records' answers (cmd 302, sub 17) of games 19 and 20 too.
internal static class SlotGameMessage
{
    /// <summary>
    /// Every game id is registered for all nine subs, including ones its builder has no case for,
    /// such as 11 for each game or 2 for game 19.
    /// </summary>
    private static readonly int[] Subs = new int[] { 1, 2, 8, 10, 11, 15, 17, 18, 19 };

    // Takes the four games' messages from the network (once is enough: a handler stays for its game id).
    internal static void Register()
    {
        foreach (int sub in Subs)
        {
            Network.RegisterGameMsgReceiver("18", sub, Receive);
            Network.RegisterGameMsgReceiver("19", sub, Receive);
            Network.RegisterGameMsgReceiver("20", sub, Receive);
            Network.RegisterGameMsgReceiver("21", sub, Receive);
        }
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_SINGLG_GAME_GLOBAL_MSG, ReceiveGlobal);
    }

    private static void Receive(SocketPackage msg)
    {
        ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        // Same fallback as in a missing body: JsonUtility parses "{}" into an object with default
        // fields.
        string json = head.body != null && !string.IsNullOrEmpty(head.body.privatedata) ? head.body.privatedata : "{}";
        object packet = null;
        // An id outside 18 to 21 leaves packet null and nothing is sent.
        switch (head.gameid)
        {
            case "18": packet = MakeCashCove(head.subcmd, json); break;
            case "19": packet = MakeSuperDragon(head.subcmd, json); break;
            case "20": packet = MakeSuperDragonDeluxe(head.subcmd, json); break;
            case "21": packet = MakeBirdsParty(head.subcmd, json); break;
        }
        // The builders always return an object, so a known game always notifies; for a sub with no
        // case (e.g. sub 11) the packet carries only its id, with every body field null.
        if (packet != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, packet);
        }
    }

    private static void ReceiveGlobal(SocketPackage msg)
    {
        ClientProto.SC_CMD_SINGLG_GAME_GLOBAL_MSG head = msg.Parse<ClientProto.SC_CMD_SINGLG_GAME_GLOBAL_MSG>();
        // Only sub 17 with a non-empty payload passes; other global sub messages are dropped here.
        if (head.body == null || head.body.subMsgId != 17 || string.IsNullOrEmpty(head.body.subMsg))
        {
            return;
        }
        object packet = null;
        // The payload is subMsg itself, not privatedata, and any game id other than 19 or 20
        // builds nothing.
        if (head.body.gameId == "19")
        {
            SuperDragonMessage m = new SuperDragonMessage();
            // The sub id is set by hand to 17 so the packet carries the same id a game message
            // would; the body goes into queryRoomHistroyDetail, which MakeSuperDragon never fills.
            m.subCmd = 17;
            m.queryRoomHistroyDetail = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_QUERY_ROOM_HISTROY_DETAIL>(head.body.subMsg);
            packet = m;
        }
        else if (head.body.gameId == "20")
        {
            SuperDragonDeluxeProto.DataPackOneNtf m = new SuperDragonDeluxeProto.DataPackOneNtf();
            // Game 20's packet uses enMT for the id and s_cs for this body.
            m.enMT = 17;
            m.s_cs = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_QUERY_ROOM_HISTROY_DETAIL>(head.body.subMsg);
            packet = m;
        }
        if (packet != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, packet);
        }
    }

    private static CashCoveMessage MakeCashCove(int sub, string json)
    {
        CashCoveMessage m = new CashCoveMessage();
        // Game 18 reads sub 17 through this path as a balance refresh, while for games 19 and 20
        // sub 18 carries it.
        m.nc = sub;
        switch (sub)
        {
            case 1: m.nv = JsonUtility.FromJson<CashCoveProto.SC_SUBS_GAME_START>(json); break;
            case 2: m.pc = JsonUtility.FromJson<CashCoveProto.SC_SUBS_GAME_SMALLGAME_START>(json); break;
            case 8: m.ot = JsonUtility.FromJson<CashCoveProto.SC_SUBS_LEAVE>(json); break;
            case 10: m.ph = JsonUtility.FromJson<CashCoveProto.SC_SUBS_BROAD_CHANGE_BET>(json); break;
            case 15: m.pk = JsonUtility.FromJson<CashCoveProto.SC_SUBS_SET_AUTO_TIMES>(json); break;
            case 17: m.nt = JsonUtility.FromJson<CashCoveProto.SC_SUBS_REFRESH_BALANCE>(json); break;
        }
        return m;
    }

    private static SuperDragonMessage MakeSuperDragon(int sub, string json)
    {
        SuperDragonMessage m = new SuperDragonMessage();
        m.subCmd = sub;
        // Subs 2, 11 and 17 fall through, leaving only subCmd set.
        switch (sub)
        {
            case 1: m.gameStart = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_GAME_START>(json); break;
            case 8: m.leave = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_LEAVE>(json); break;
            case 10: m.changeBet = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_BROAD_CHANGE_BET>(json); break;
            case 15: m.setAutoTimes = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_SET_AUTO_TIMES>(json); break;
            case 18: m.refreshBalance = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_REFRESH_BALANCE>(json); break;
            case 19: m.holdReel = JsonUtility.FromJson<SuperDragonProto.SC_SUBS_HOLD_REEL>(json); break;
        }
        return m;
    }

    private static SuperDragonDeluxeProto.DataPackOneNtf MakeSuperDragonDeluxe(int sub, string json)
    {
        SuperDragonDeluxeProto.DataPackOneNtf m = new SuperDragonDeluxeProto.DataPackOneNtf();
        m.enMT = sub;
        switch (sub)
        {
            case 1: m._t_S_Start = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_GAME_START>(json); break;
            case 8: m._t_S_Quit = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_LEAVE>(json); break;
            case 10: m._t_S_ChangeBroadBet = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_BROAD_CHANGE_BET>(json); break;
            case 15: m._t_S_SetAutoTimes = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_SET_AUTO_TIMES>(json); break;
            case 18: m._t_S_RefreshBalance = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_REFRESH_BALANCE>(json); break;
            case 19: m._t_S_HoldReel = JsonUtility.FromJson<SuperDragonDeluxeProto.SC_SUBS_HOLD_REEL>(json); break;
        }
        return m;
    }

    private static BirdsPartyProto.GameProto MakeBirdsParty(int sub, string json)
    {
        BirdsPartyProto.GameProto m = new BirdsPartyProto.GameProto();
        m.subcmd = sub;
        // Game 21 has no case for 11, 15, 17 or 19; those packets carry only subcmd.
        switch (sub)
        {
            case 1: m.gameStart = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_GAME_START>(json); break;
            case 2: m.smallGameStart = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_GAME_SMALLGAME_START>(json); break;
            case 8: m.knickLeave = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_LEAVE>(json); break;
            case 10: m.changeBet = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET>(json); break;
            case 18: m.refreshBalance = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_REFRESH_BALANCE>(json); break;
        }
        return m;
    }
}
