/*
 * Subscribes one handler to every SUB_CMD value under game id "7". Each incoming game message
 * becomes a ServerMsgData holding the raw subcmd and the one body field that subcmd names, with
 * all others left null. Receive parses the outer SC_CMD_GAME_MESSAGE, deserializes its privatedata
 * JSON with JsonUtility into the matching type and broadcasts the result through
 * GlobalEventNotify. Unregister walks the same enum values, so it mirrors Register.
 */
using System;
using RouletteProto;
using UnityEngine;

namespace Game7
{
    /// <summary>
    /// A roulette message from the server (game message of game "7"): its subcmd and the body of that subcmd,
    /// notified to the table as GlobalEventNotify.enNotify.enGameNotify_GameMsg.
    /// </summary>
    public class ServerMsgData
    {
        public const string GAME_ID = "7";

        /// <summary>
        /// The raw subcmd; readers switch on it to know which single field below is filled.
        /// </summary>
        public int msgId;
        public SC_SUBS_SEND_BET bet;
        public SC_SUBS_SEND_BET_CONFIRM betConfirm;
        public SC_SUBS_SEND_BET_UNDO sendBetUndo;
        public SC_SUBS_SEND_BET_CLEAR sendBetClear;
        public SC_SUBS_SEND_SAME_GAME sendSameGame;
        public SC_SUBS_SEND_BET_2X sendBet2X;
        public SC_SUBS_GAME_START gameStart;
        public SC_SUBS_GAME_STOP_BET gameStop;
        public SC_SUBS_GAME_DEALING gameDealing;
        public SC_SUBS_GAME_RESULET gameReslult;
        public SC_SUBS_QUERY_HISTORY queryHistory;
        public SC_SUBS_ROOM_BACKLOBBY leaveGame;
        public SC_SUBS_BET_ERROR betError;
        public SC_SUBS_QUERY_ROW_HISTORY rowHistory;
        public SC_SUBS_QUERY_HISTORY_Detail historyDetail;

        /// <summary>Takes the roulette subcmds from the network (while a table is open).</summary>
        public static void Register()
        {
            // Enum.GetValues covers every declared SUB_CMD, so a value added to the enum is
            // registered but still reaches no listener until Receive has a case for it.
            foreach (SUB_CMD sub in Enum.GetValues(typeof(SUB_CMD)))
            {
                Network.RegisterGameMsgReceiver(GAME_ID, (int)sub, Receive);
            }
        }

        public static void Unregister()
        {
            foreach (SUB_CMD sub in Enum.GetValues(typeof(SUB_CMD)))
            {
                Network.UnregisterGameMsgReceiver(GAME_ID, (int)sub, Receive);
            }
        }

        static void Receive(SocketPackage msg)
        {
            ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            // A missing body or empty privatedata becomes "{}", which JsonUtility turns into an
            // object with default fields, so the chosen field is never null for a handled subcmd.
            string json = head.body != null && !string.IsNullOrEmpty(head.body.privatedata) ? head.body.privatedata : "{}";
            ServerMsgData data = new ServerMsgData();
            data.msgId = head.subcmd;
            // Two cases map to differently named types: CMD_SUBS_GAME_STOP to
            // SC_SUBS_GAME_STOP_BET and CMD_BET_ERROR to SC_SUBS_BET_ERROR.
            switch ((SUB_CMD)head.subcmd)
            {
                case SUB_CMD.CMD_SUBS_SEND_BET:
                    data.bet = JsonUtility.FromJson<SC_SUBS_SEND_BET>(json);
                    break;
                case SUB_CMD.CMD_SUBS_SEND_BET_CONFIRM:
                    data.betConfirm = JsonUtility.FromJson<SC_SUBS_SEND_BET_CONFIRM>(json);
                    break;
                case SUB_CMD.CMD_SUBS_SEND_BET_UNDO:
                    data.sendBetUndo = JsonUtility.FromJson<SC_SUBS_SEND_BET_UNDO>(json);
                    break;
                case SUB_CMD.CMD_SUBS_SEND_BET_CLEAR:
                    data.sendBetClear = JsonUtility.FromJson<SC_SUBS_SEND_BET_CLEAR>(json);
                    break;
                case SUB_CMD.CMD_SUBS_SEND_SAME_GAME:
                    data.sendSameGame = JsonUtility.FromJson<SC_SUBS_SEND_SAME_GAME>(json);
                    break;
                case SUB_CMD.CMD_SUBS_SEND_BET_2X:
                    data.sendBet2X = JsonUtility.FromJson<SC_SUBS_SEND_BET_2X>(json);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_START:
                    data.gameStart = JsonUtility.FromJson<SC_SUBS_GAME_START>(json);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_STOP:
                    data.gameStop = JsonUtility.FromJson<SC_SUBS_GAME_STOP_BET>(json);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_DEALING:
                    data.gameDealing = JsonUtility.FromJson<SC_SUBS_GAME_DEALING>(json);
                    break;
                case SUB_CMD.CMD_SUBS_GAME_RESULET:
                    data.gameReslult = JsonUtility.FromJson<SC_SUBS_GAME_RESULET>(json);
                    break;
                case SUB_CMD.CMD_SUBS_QUERY_HISTORY:
                    data.queryHistory = JsonUtility.FromJson<SC_SUBS_QUERY_HISTORY>(json);
                    break;
                case SUB_CMD.CMD_SUBS_ROOM_BACKLOBBY:
                    data.leaveGame = JsonUtility.FromJson<SC_SUBS_ROOM_BACKLOBBY>(json);
                    break;
                case SUB_CMD.CMD_BET_ERROR:
                    data.betError = JsonUtility.FromJson<SC_SUBS_BET_ERROR>(json);
                    break;
                case SUB_CMD.CMD_SUBS_QUERY_ROW_HISTORY:
                    data.rowHistory = JsonUtility.FromJson<SC_SUBS_QUERY_ROW_HISTORY>(json);
                    break;
                case SUB_CMD.CMD_SUBS_QUERY_HISTORY_DETAIL:
                    data.historyDetail = JsonUtility.FromJson<SC_SUBS_QUERY_HISTORY_Detail>(json);
                    break;
                default:
                    // A subcmd with no case returns here, so no event is raised and the data
                    // object is dropped.
                    return;
            }
            // The event id is shared with the slot games' messages, so listeners tell them apart
            // by the packet's type.
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_GameMsg, data);
        }
    }
}
