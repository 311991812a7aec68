using System.Collections.Generic;
using ClientProto;
using UnityEngine;

/// <summary>
/// The lobby's state: the games, rooms and the room the player enters. Each area adds the members its pages call.
/// </summary>
public partial class LobbyManager : LMMonoSingleton<LobbyManager>
{
    // the answer of the last room entered (null while the player is in no room)
    private SC_CMD_ROOM_ENTER_body mRoomEnterBody;

    // the text the lobby shows when the player comes back from a game (why he left)
    private string mBackReason = string.Empty;

    // the game the server still holds the player in (entering another game is refused)
    private string mLeaveBeforeGameId = string.Empty;

    // the message the last room list carried for the player (e.g. the roulette table is closed)
    private string mTableOpenMessage = string.Empty;

    // broadcast texts (marquee), each starting with the id of the game it is for ("0" = all)
    private Queue<string> mInfoQueues = new Queue<string>();

    // game messages that came while no game handled them (the game root clears them when it starts)
    private List<SocketPackage> mGameMessageCache = new List<SocketPackage>();

    // quick seat: the open table kinds of the game last asked
    private SC_CMD_QUICKSEAT_INFO_body mQuickSeatInfo;
    private string mQuickSeatGameId = string.Empty;

    public void Init()
    {
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_ENTER, new Network.ProcessMsgHandle(OnMsgRoomEnter));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_REVERT_GAME, new Network.ProcessMsgHandle(OnMsgRevertGame));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_ROOMLIST, new Network.ProcessMsgHandle(OnMsgQueryRoomList));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUICKSEAT_INFO, new Network.ProcessMsgHandle(OnMsgQuickSeatInfo));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_JACKPOT_WINLIST, new Network.ProcessMsgHandle(OnMsgJackpotWinList));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_SLOT_GAME_INFO, new Network.ProcessMsgHandle(OnMsgSlotGameInfo));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_BROADCAST, new Network.ProcessMsgHandle(OnMsgBroadcast));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_GAME_MESSAGE, new Network.ProcessMsgHandle(OnMsgGameMessage));
        InitBank();
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_LEAVE_NUMBERGAME_LOBBY, new Network.ProcessMsgHandle(OnMsgLeaveNumberGameLobby));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_LOBBY_WORD_7POKER, new Network.ProcessMsgHandle(OnMsgLobbyWord7Poker));
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CS_CMD_QUERY_GAMEHISTORY, new Network.ProcessMsgHandle(OnMsgQueryGameHistory));
    }

    public SC_CMD_ROOM_ENTER_body GetRoomEnterBody()
    {
        return mRoomEnterBody;
    }

    public void SetRoomEnterBody(SC_CMD_ROOM_ENTER_body body)
    {
        mRoomEnterBody = body;
    }

    // the chair of the logged-in player in the room entered, -1 when he sits nowhere
    public int GetLocalChairId()
    {
        AccountBaseInfo me = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        if (mRoomEnterBody == null || mRoomEnterBody.memberlist == null || me == null)
        {
            return -1;
        }
        for (int i = 0; i < mRoomEnterBody.memberlist.Length; i++)
        {
            if (mRoomEnterBody.memberlist[i] != null && mRoomEnterBody.memberlist[i].id == me.id)
            {
                return mRoomEnterBody.memberlist[i].chair;
            }
        }
        return -1;
    }

    // enter the room roomId of the game gameId (takeCoin: the chips taken in, -1 none); the answer opens the game
    public void EnterGame(string gameId, string roomId, long takeCoin)
    {
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        CS_CMD_ROOM_ENTER req = new CS_CMD_ROOM_ENTER();
        req.cmd = (int)S2C_MSG_CMD.CMD_ROOM_ENTER;
        req.body = new CS_CMD_ROOM_ENTER_body();
        req.body.gameid = gameId;
        req.body.roomid = roomId;
        req.body.takeCoin = takeCoin;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    private void OnMsgRoomEnter(SocketPackage socketPackage)
    {
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        SC_CMD_ROOM_ENTER msg = socketPackage.Parse<SC_CMD_ROOM_ENTER>();
        if (msg == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(msg.reason))
        {
            if (msg.body != null && !string.IsNullOrEmpty(msg.body.gameid))
            {
                mLeaveBeforeGameId = msg.body.gameid;
            }
            GameManager.Show_Msg(GameManager.getTitleStr(msg.reason), GameManager.ENUM_SHOW_TYPE.enType_Box);
            return;
        }
        mLeaveBeforeGameId = string.Empty;
        mRoomEnterBody = msg.body;
        if (CoreEntry.GetCurStateName() == "CStateHome")
        {
            CoreEntry.ChangeState("CStateGame", false);
        }
    }

    // the answer to a revert (a game's logic sequence went off): the room's data again, as the room enter gives it; the game reloads it
    private void OnMsgRevertGame(SocketPackage socketPackage)
    {
        SC_CMD_ROOM_ENTER msg = socketPackage.Parse<SC_CMD_ROOM_ENTER>();
        if (msg != null && msg.body != null && string.IsNullOrEmpty(msg.reason))
        {
            mRoomEnterBody = msg.body;
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enGameNotify_UpdateRoomData, msg.body);
        }
    }

    // ask the rooms of a game's room type (roomType < 0: the game's own lobby list); the answer is notified
    public void EnterRoom(string gameId, int roomType)
    {
        CS_CMD_QUERY_ROOMLIST req = new CS_CMD_QUERY_ROOMLIST();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUERY_ROOMLIST;
        req.body = new CS_CMD_QUERY_ROOMLIST_body();
        req.body.gameid = gameId;
        req.body.roomType = roomType;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    private void OnMsgQueryRoomList(SocketPackage socketPackage)
    {
        SC_CMD_QUERY_ROOMLIST head = socketPackage.Parse<SC_CMD_QUERY_ROOMLIST>();
        mTableOpenMessage = head != null && head.body != null ? head.body.willShowMessage : string.Empty;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, socketPackage);
    }

    public string GetTableOpenMessage()
    {
        return mTableOpenMessage;
    }

    public string GetLeaveBeforeGameId()
    {
        return mLeaveBeforeGameId;
    }

    public void SetBackReason(string reason)
    {
        mBackReason = reason;
    }

    public string GetBackReason()
    {
        return mBackReason;
    }

    // quick seat: ask which table kinds the game has open
    public void RequestQuickSeatInfo(string gameId)
    {
        CS_CMD_QUICKSEAT_INFO req = new CS_CMD_QUICKSEAT_INFO();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUICKSEAT_INFO;
        req.body = new CS_CMD_QUICKSEAT_INFO_body();
        req.body.gameid = gameId;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    private void OnMsgQuickSeatInfo(SocketPackage socketPackage)
    {
        SC_CMD_QUICKSEAT_INFO msg = socketPackage.Parse<SC_CMD_QUICKSEAT_INFO>();
        mQuickSeatInfo = msg != null ? msg.body : null;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_QuickSeatInfo, mQuickSeatInfo);
    }

    public SC_CMD_QUICKSEAT_INFO_body GetSC_CMD_QUICKSEAT_INFO()
    {
        return mQuickSeatInfo;
    }

    public void SetCurrentQuickSeatGameID(string gameId)
    {
        mQuickSeatGameId = gameId;
    }

    public string GetCurrentQuickSeatGameID()
    {
        return mQuickSeatGameId;
    }

    // quick seat: the server seats the player at a table of the kind chosen (-1: any); it answers as a room enter
    public void ReqQuickSeat(string gameId, int roomType, int maxPlayer, int speed)
    {
        UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
        CS_CMD_QUICKSEAT req = new CS_CMD_QUICKSEAT();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUICKSEAT;
        req.body = new CS_CMD_QUICKSEAT_body();
        req.body.gameid = gameId;
        req.body.roomType = roomType;
        req.body.maxPlayer = maxPlayer;
        req.body.speed = speed;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    // the jackpot winners of a game
    public void RefreshGamePage(string gameId)
    {
        CS_CMD_QUERY_JACKPOT_WINLIST req = new CS_CMD_QUERY_JACKPOT_WINLIST();
        req.cmd = (int)S2C_MSG_CMD.CMD_QUERY_JACKPOT_WINLIST;
        req.body = new CS_CMD_QUERY_JACKPOT_WINLIST_body();
        req.body.gameid = gameId;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    private void OnMsgJackpotWinList(SocketPackage socketPackage)
    {
        JackpotWinListEvent data = new JackpotWinListEvent();
        data.mData = socketPackage.Parse<SC_CMD_QUERY_JACKPOT_WINLIST>();
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_JackpotWinList, data);
    }

    // the slot games' player counts and jackpots
    public void ReqSoltGameInfo()
    {
        CS_CMD_SLOT_GAME_INFO req = new CS_CMD_SLOT_GAME_INFO();
        req.cmd = (int)S2C_MSG_CMD.CMD_SLOT_GAME_INFO;
        Network.SendDataToNetwork(JsonUtility.ToJson(req), false);
    }

    private void OnMsgSlotGameInfo(SocketPackage socketPackage)
    {
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_SlotGameInfo, socketPackage.Parse<TGetSoltGamesRsp>());
    }

    public Queue<string> GetInfoQueues()
    {
        return mInfoQueues;
    }

    private void OnMsgBroadcast(SocketPackage socketPackage)
    {
        SC_CMD_BROADCAST msg = socketPackage.Parse<SC_CMD_BROADCAST>();
        if (msg != null && !string.IsNullOrEmpty(msg.content))
        {
            mInfoQueues.Enqueue(msg.content);
        }
    }

    public List<SocketPackage> GetGameMessageCache()
    {
        return mGameMessageCache;
    }

    private void OnMsgGameMessage(SocketPackage socketPackage)
    {
        mGameMessageCache.Add(socketPackage);
    }
}
