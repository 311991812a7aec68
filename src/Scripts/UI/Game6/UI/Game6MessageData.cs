/*
 * Decodes Seven Poker game messages. Register subscribes HandleGameMessage to subcmds 1 through 15
 * of a game id, and Unregister removes the same range. Each packet is parsed, and its privatedata
 * body is deserialized into the one field that matches the subcmd. The result is broadcast as
 * event 9, with msgType set to the subcmd so listeners know which field is filled. Subcmds 11, 12
 * and 14 are registered but fall to the default case and are dropped.
 */
using ClientProto;
using Poker7Proto;

/// <summary>
/// The game packet of Seven Poker: a game message (cmd 31, gameid of the room) read by its subcmd (msgType 1 to 15)
/// into the body of that subcmd, and handed to the root as the game-message event (9).
/// </summary>
public class Game6MessageData
{
    const int EVENT_GAME_MESSAGE = 9;
    /// <summary>
    /// Upper bound of both registration loops, inclusive.
    /// </summary>
    const int MSG_TYPE_MAX = 15;

    public int msgType;

    public SC_SUBS_CALL_IN callIn;

    public SC_SUBS_SET_FULL setFull;

    public SC_SUBS_SEND_BET sendBet;

    public SC_SUBS_SEND_HAND_CARD handCard;

    public SC_SUBS_COMP_CARDS_RES compCards;

    public SC_SUBS_COMP_CARDS_RES compCardsEnd;

    public SC_SUBS_GAME_START gameStart;

    public SC_SUBS_GAME_STATUS stageInfo;

    public SC_SUBS_ROOM_BACKLOBBY backLobby;

    public SC_SUBS_REFRESH_BALANCE refreshBalance;

    public static void Register(string gameId)
    {
        // A null game id makes the call a no-op.
        if (gameId == null)
            return;
        for (int i = 1; i <= MSG_TYPE_MAX; i++)
            Network.RegisterGameMsgReceiver(gameId, i, HandleGameMessage);
    }

    public static void Unregister(string gameId)
    {
        if (gameId == null)
            return;
        for (int i = 1; i <= MSG_TYPE_MAX; i++)
            Network.UnregisterGameMsgReceiver(gameId, i, HandleGameMessage);
    }

    static void HandleGameMessage(SocketPackage package)
    {
        SC_CMD_GAME_MESSAGE msg = package.Parse<SC_CMD_GAME_MESSAGE>();
        // body stays null when the packet carries no body.
        string body = msg.body != null ? msg.body.privatedata : null;
        Game6MessageData data = new Game6MessageData { msgType = msg.subcmd };
        switch (msg.subcmd)
        {
            // Subcmds 1 and 2 share a body type, and so do 4 and 5. Subcmds 7 and 8 parse the same
            // type into different fields, so the field and msgType both tell them apart.
            case 1:
            case 2:
                data.callIn = UnityEngine.JsonUtility.FromJson<SC_SUBS_CALL_IN>(body);
                break;
            case 3:
                data.setFull = UnityEngine.JsonUtility.FromJson<SC_SUBS_SET_FULL>(body);
                break;
            case 4:
            case 5:
                data.sendBet = UnityEngine.JsonUtility.FromJson<SC_SUBS_SEND_BET>(body);
                break;
            case 6:
                data.handCard = UnityEngine.JsonUtility.FromJson<SC_SUBS_SEND_HAND_CARD>(body);
                break;
            case 7:
                data.compCards = UnityEngine.JsonUtility.FromJson<SC_SUBS_COMP_CARDS_RES>(body);
                break;
            case 8:
                data.compCardsEnd = UnityEngine.JsonUtility.FromJson<SC_SUBS_COMP_CARDS_RES>(body);
                break;
            case 9:
                data.gameStart = UnityEngine.JsonUtility.FromJson<SC_SUBS_GAME_START>(body);
                break;
            case 10:
                data.stageInfo = UnityEngine.JsonUtility.FromJson<SC_SUBS_GAME_STATUS>(body);
                break;
            case 13:
                data.backLobby = UnityEngine.JsonUtility.FromJson<SC_SUBS_ROOM_BACKLOBBY>(body);
                break;
            case 15:
                data.refreshBalance = UnityEngine.JsonUtility.FromJson<SC_SUBS_REFRESH_BALANCE>(body);
                break;
            // Unknown subcmds return before the notify, so no event is raised.
            default:
                return;
        }
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(EVENT_GAME_MESSAGE, data);
    }
}
