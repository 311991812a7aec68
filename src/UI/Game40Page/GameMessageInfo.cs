using LotteryProto;
using UnityEngine;

/// <summary>
/// 4D 彩票（game 40）的游戏消息：按 subcmd 解出 privatedata，作为 enGameNotify_GameMsg（9）的数据通知根节点
/// </summary>
public class GameMessageInfo
{
    public int cmd;
    public SC_SUBS_SEND_BET sendBet;
    public SC_SUBS_ROOM_BACKLOBBY backLobby;
    public SC_SUBS_REFRESH_BALANCE refreshBalance;

    //注册 game 40 的 subcmd 1（押注）、12（回大厅）、14（刷新余额）
    public static void Register()
    {
        Network.byx("40", 1, OnGameMessage);
        Network.byx("40", 12, OnGameMessage);
        Network.byx("40", 14, OnGameMessage);
    }

    public static void Unregister()
    {
        Network.byy("40", 1, OnGameMessage);
        Network.byy("40", 12, OnGameMessage);
        Network.byy("40", 14, OnGameMessage);
    }

    private static void OnGameMessage(SocketPackage msg)
    {
        ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        string data = head.body != null ? head.body.privatedata : null;
        GameMessageInfo info = new GameMessageInfo();
        info.cmd = head.subcmd;
        switch (head.subcmd)
        {
            case 1:
                info.sendBet = JsonUtility.FromJson<SC_SUBS_SEND_BET>(data);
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
