using System.Collections.Generic;
using ClientProto;
using UnityEngine;

/// <summary>
/// The lobby pages' answers: leaving the number-game (roulette) lobby (cmd 91), the seven-poker lobby's text (cmd 93)
/// and the Texas hand history (QUERY_GAMEHISTORY), each passed on to the page as an event.
/// </summary>
public partial class LobbyManager
{
    private void OnMsgLeaveNumberGameLobby(SocketPackage socketPackage)
    {
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_LeaveNumberGameLobby, socketPackage);
    }

    private void OnMsgLobbyWord7Poker(SocketPackage socketPackage)
    {
        SC_SUBS_LOBBY_WORD_7POKER msg = socketPackage.Parse<SC_SUBS_LOBBY_WORD_7POKER>();
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_RemoveOtherTypeInfo, msg != null ? msg.content : string.Empty);
    }

    private void OnMsgQueryGameHistory(SocketPackage socketPackage)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        SC_CMD_QUERY_GAMEHISTORY msg = socketPackage.Parse<SC_CMD_QUERY_GAMEHISTORY>();
        HistoryInfo info = new HistoryInfo();
        if (msg != null && msg.body != null && msg.body.histories != null)
        {
            info.DataList.AddRange(msg.body.histories);
        }
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_GameHistory, info);
    }
}
