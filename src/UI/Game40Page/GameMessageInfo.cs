/*
 * Routes game 40's server messages into GlobalEventNotify events. Register hooks four game subcmds
 * to OnGameMessage and three lobby commands to their own handlers. Each handler parses the
 * SocketPackage and raises one event, so pages get results through listeners rather than from the
 * socket. OnGameMessage wraps every subcmd in a fresh GameMessageInfo, whose cmd tells a listener
 * which payload field to read.
 */
using LotteryProto;
using UnityEngine;

/// <summary>
/// 4D 彩票（game 40）的游戏消息：按 subcmd 解出 privatedata，作为 enGameNotify_GameMsg（9）的数据通知根节点和大厅页（= LotteryNotifyMsg）；
/// 大厅的开奖号码（cmd 107）、投注记录、大厅弹框文字（cmd 109）作为各自的事件通知
/// </summary>
public class GameMessageInfo
{
    /// <summary>
    /// Holds head.subcmd. For subcmds 1, 11, 12 and 14, exactly one of the four fields below is
    /// filled and the other three stay null.
    /// </summary>
    public int cmd;
    public SC_SUBS_SEND_BET sendBet;
    public SC_SUBS_ROOM_BACKLOBBY backLobby;
    public SC_SUBS_REFRESH_BALANCE refreshBalance;
    public SC_SUBS_QUERY_COUNTRYLIST queryCountryList;

    //注册 game 40 的 subcmd 1（押注）、11（国家列表）、12（回大厅）、14（刷新余额），以及大厅的 cmd 107、投注记录、cmd 109
    public static void Register()
    {
        Network.RegisterGameMsgReceiver("40", 1, OnGameMessage);
        Network.RegisterGameMsgReceiver("40", 11, OnGameMessage);
        Network.RegisterGameMsgReceiver("40", 12, OnGameMessage);
        Network.RegisterGameMsgReceiver("40", 14, OnGameMessage);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_WIN_NUMBER_LOTTERY, OnWinNumber);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CS_SUBS_QUERY_LOTTERY_HISTORY, OnHistory);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_LOBBY_WORD_GAME, OnLobbyWord);
    }

    /// <summary>
    /// Removes only the four subcmd receivers. The cmd 107, history and cmd 109 receivers added in
    /// Register are left as they are.
    /// </summary>
    public static void Unregister()
    {
        Network.UnregisterGameMsgReceiver("40", 1, OnGameMessage);
        Network.UnregisterGameMsgReceiver("40", 11, OnGameMessage);
        Network.UnregisterGameMsgReceiver("40", 12, OnGameMessage);
        Network.UnregisterGameMsgReceiver("40", 14, OnGameMessage);
    }

    private static void OnWinNumber(SocketPackage msg)
    {
        // Closes the waiting-tips page before raising the event with the parsed draw list.
        // OnHistory does the same with the bet list.
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLotteryNotify_WinNumber, msg.Parse<ClientProto.SC_WIN_NUMBER_LOTTERY>());
    }

    private static void OnHistory(SocketPackage msg)
    {
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLotteryNotify_History, msg.Parse<ClientProto.SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE>());
    }

    private static void OnLobbyWord(SocketPackage msg)
    {
        // Listeners get only the body. A missing head or body raises nothing, while a body with an
        // empty word is still raised. Unlike the other two lobby handlers, this one closes no
        // waiting tip.
        ClientProto.SC_CMD_LOBBY_WORD_GAME head = msg.Parse<ClientProto.SC_CMD_LOBBY_WORD_GAME>();
        if (head != null && head.body != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLotteryNotify_LobbyWord, head.body);
        }
    }

    private static void OnGameMessage(SocketPackage msg)
    {
        ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        string data = head.body != null ? head.body.privatedata : null;
        GameMessageInfo info = new GameMessageInfo();
        info.cmd = head.subcmd;
        // A subcmd outside the four cases still raises the event, with only cmd set. Example:
        // subcmd 11 parses privatedata into queryCountryList and leaves sendBet, backLobby and
        // refreshBalance null.
        switch (head.subcmd)
        {
            case 1:
                info.sendBet = JsonUtility.FromJson<SC_SUBS_SEND_BET>(data);
                break;
            case 11:
                info.queryCountryList = JsonUtility.FromJson<SC_SUBS_QUERY_COUNTRYLIST>(data);
                break;
            case 12:
                info.backLobby = JsonUtility.FromJson<SC_SUBS_ROOM_BACKLOBBY>(data);
                break;
            case 14:
                info.refreshBalance = JsonUtility.FromJson<SC_SUBS_REFRESH_BALANCE>(data);
                break;
        }
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, info);
    }
}
