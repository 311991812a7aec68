/*
 * Turns game 30's server messages into events. Register hooks OnGameMessage to each subcmd in SUBS
 * and OnGlobalMessage to the global-message command, and Unregister removes the same pairs, so the
 * two must be called in step. OnGameMessage parses the envelope and fills only the field that
 * matches the subcmd, using the JSON in privatedata. It then sends one CommonProtocol per message
 * through the global notifier, where each listener picks the messages it wants by messageId.
 */
using JokerPokerProto;
using UnityEngine;

/// <summary>
/// Game 30 (Joker poker): a game message (cmd 31, gameid "30") read by its subcmd into the body of that subcmd and
/// handed to the root as the game-message event (9); the room's big-win history (cmd 302, sub 15) as its own event.
/// </summary>
public class CommonProtocol
{
    /// <summary>
    /// Always the message's subcmd. Listeners check it before reading a body field, because only
    /// the matching field is set and the rest stay null.
    /// </summary>
    public int messageId;
    public SC_SUBS_GAME_START scBetResult;
    public SC_SUBS_HOLD_CARD scHoldCardResult;
    public SC_SUBS_FLUSH_RESULT scFlushResult;
    public SC_SUBS_DEALER_SEND_CARD scDealerSendCard;
    public SC_SUBS_GAMBLE_RESULT scGambleResult;
    public SC_SUBS_START_SWAP scInStartSwap;
    public SC_SUBS_EXCHANGE scInSubsExchange;
    public SC_SUBS_CANCEL_EXCHANGE scInSubsCancelExchange;

    /// <summary>
    /// Subs 14 and 17 are registered but have no case in OnGameMessage, so they arrive with
    /// messageId set and every body field null.
    /// </summary>
    private static readonly int[] SUBS = { 1, 2, 8, 12, 13, 14, 16, 17, 18, 19 };

    public static void Register()
    {
        for (int i = 0; i < SUBS.Length; i++)
            Network.RegisterGameMsgReceiver("30", SUBS[i], OnGameMessage);
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_SINGLG_GAME_GLOBAL_MSG, OnGlobalMessage);
    }

    public static void Unregister()
    {
        // Mirrors Register pair for pair, with the same method, so each handler that was added is
        // the one asked to be removed.
        for (int i = 0; i < SUBS.Length; i++)
            Network.UnregisterGameMsgReceiver("30", SUBS[i], OnGameMessage);
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_SINGLG_GAME_GLOBAL_MSG, OnGlobalMessage);
    }

    private static void OnGameMessage(SocketPackage package)
    {
        ClientProto.SC_CMD_GAME_MESSAGE msg = package.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
        string body = msg.body != null ? msg.body.privatedata : null;
        CommonProtocol data = new CommonProtocol { messageId = msg.subcmd };
        // Any subcmd without a case below still produces an event, holding only messageId.
        switch (msg.subcmd)
        {
            case 1:
                data.scBetResult = JsonUtility.FromJson<SC_SUBS_GAME_START>(body);
                break;
            case 2:
                data.scHoldCardResult = JsonUtility.FromJson<SC_SUBS_HOLD_CARD>(body);
                break;
            case 8:
                data.scFlushResult = JsonUtility.FromJson<SC_SUBS_FLUSH_RESULT>(body);
                break;
            case 12:
                data.scDealerSendCard = JsonUtility.FromJson<SC_SUBS_DEALER_SEND_CARD>(body);
                break;
            case 13:
                data.scGambleResult = JsonUtility.FromJson<SC_SUBS_GAMBLE_RESULT>(body);
                break;
            case 16:
                data.scInStartSwap = JsonUtility.FromJson<SC_SUBS_START_SWAP>(body);
                break;
            case 18:
                data.scInSubsExchange = JsonUtility.FromJson<SC_SUBS_EXCHANGE>(body);
                break;
            case 19:
                data.scInSubsCancelExchange = JsonUtility.FromJson<SC_SUBS_CANCEL_EXCHANGE>(body);
                break;
        }
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, data);
    }

    // the answer has the request's shape: {cmd:302, body:{gameId, subMsgId, subMsg}}
    private static void OnGlobalMessage(SocketPackage package)
    {
        ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG msg = package.Parse<ClientProto.CS_CMD_SINGLG_GAME_GLOBAL_MSG>();
        // Command 302 also carries other games and other subs; anything that is not game "30", sub
        // 15 is dropped and raises no event.
        if (msg == null || msg.body == null || msg.body.gameId != "30" || msg.body.subMsgId != 15)
            return;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.Gaming30HitoryDetail, JsonUtility.FromJson<SC_SUBS_QUERY_ROOM_HISTROY_DETAIL>(msg.body.subMsg));
    }
}
