/*
 * Keeps one multicast delegate per event id. AddEventListener combines a callback into it,
 * RemoveEventListener takes one out, and NotifyEvent invokes the combined delegate with the id and
 * whatever payload the caller passes. The lobby manager, for instance, sends room lists, quick
 * seat info and game history to pages this way.
 */
using System.Collections.Generic;

public delegate void GlobalEventCallback(int eventId, object data);

public enum ENUM_EVENT_REPORT
{
    LOGIN_EVENT_REPORT_CHANGELANGUAGE = 5,
}

// Listeners by event id: pages add and remove theirs, whoever has news notifies them.
public class GlobalEventNotify : LMMonoSingleton<GlobalEventNotify>
{
    public enum enNotify
    {
        enGameNotify_UpdateRoomData = 6,
        enGameNotify_GameMsg = 9,
        enLobbyNotify_GameHistory = 11,
        enGameNotify_ReConnect = 14,
        enGameNotify_LogicSeq = 15,
        enLobbyNotify_RoomList = 60,
        enLobbyNotify_QuickSeatInfo = 61,
        enLobbyNotify_JackpotWinList = 62,
        enLobbyNotify_SlotGameInfo = 63,
        enLobbyNotify_ChipsChanged = 64,
        enLobbyNotify_LeaveNumberGameLobby = 65,
        enLobbyNotify_ShowRoomType = 18,
        enLobbyNotify_RemoveOtherTypeInfo = 66,
        PurchaseFinish = 70,
        RefreshPlayerInfo = 3,
        enLotteryNotify_LobbyWord = 26,
        enLotteryNotify_WinNumber = 43,
        enLotteryNotify_History = 44,
        Gaming30HitoryDetail = 45,
    }

    private Dictionary<int, GlobalEventCallback> mListeners = new Dictionary<int, GlobalEventCallback>();

    public void AddEventListener(int eventId, GlobalEventCallback callback)
    {
        GlobalEventCallback callbacks;
        mListeners.TryGetValue(eventId, out callbacks);
        // For a new id callbacks is null, and null + callback is just callback. Adding the same
        // callback twice makes it run twice.
        mListeners[eventId] = callbacks + callback;
    }

    public void RemoveEventListener(int eventId, GlobalEventCallback callback)
    {
        GlobalEventCallback callbacks;
        if (mListeners.TryGetValue(eventId, out callbacks))
        {
            // Removing the last callback leaves null under the id instead of removing the key,
            // which is why NotifyEvent checks for null.
            mListeners[eventId] = callbacks - callback;
        }
    }

    public void NotifyEvent(int eventId, object data)
    {
        GlobalEventCallback callbacks;
        if (mListeners.TryGetValue(eventId, out callbacks) && callbacks != null)
        {
            // Callbacks run synchronously, in the order they were added.
            callbacks(eventId, data);
        }
    }
}
