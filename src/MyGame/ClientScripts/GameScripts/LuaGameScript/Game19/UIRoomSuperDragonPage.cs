/*
 * Lists the rooms of one game type in the lobby for the super dragon game, reusing the Game20 page
 * base class and overriding its network hooks. ShowRoomList and biux handle a room list reply the
 * same way. They reset the rooms, store the room type index, refresh the type buttons, copy every
 * room into the base class lists and show them, then may open a tip page. The request overrides
 * either send a lobby word game command or ask LobbyManager to enter a room type or a game, each
 * time with UIRoomSlotMachine.GameSuperDragonId.
 */
namespace Game19
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    internal sealed class UIRoomSuperDragonPage : Game20.UIRoomSDDeluxePage
    {
        protected override void ShowRoomList(int eventId, object data)
        {
            // The direct cast throws if the event carries data of another type.
            SuperDragonRoomListMessage net = (SuperDragonRoomListMessage)data;
            SuperDragonProto.SC_SUBS_QUERY_ROOMLIST rsp = net.body;
            this.ClearRooms();
            // Stored before the list is drawn, so RequestRoomTypeRooms and biuz later ask for this
            // same type.
            this._iRoomTypeIndex = rsp.roomType;
            if (rsp.roomTypeList != null)
            {
                // A missing type list keeps whatever list was set before.
                this.SetRoomTypeList(rsp.roomTypeList);
            }
            this.RefreshRoomTypeButtons();
            this.SetTips(string.Empty);
            this.SetRoomItems(rsp.roomList);
            this.SetJetton(net.body.showJetton);
            // Tells other listeners that the room type view is shown, with no payload.
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ShowRoomType, null);
            if (!string.IsNullOrEmpty(rsp.willShowMessage))
            {
                // A non-empty server message is shown on a tips page; if the page or its
                // UITipsPage component is missing, the message is dropped.
                GameObject obj = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
                if (obj != null)
                {
                    UITipsPage tips = obj.GetComponent<UITipsPage>();
                    if (tips)
                    {
                        tips.OpenTipsPage(rsp.willShowMessage, 2f);
                    }
                }
            }
        }

        /// <summary>
        /// Lists are created on first use. The two item lists are filled from m_DataItems and
        /// m_DataItemsV only on that first call, while the two room info lists are cleared and
        /// refilled on every call.
        /// </summary>
        private void SetRoomItems(SuperDragonProto.RoomUnit[] rooms)
        {
            if (_roomInfoShowLst == null)
            {
                _roomInfoShowLst = new List<Game20.UIRoomSDDeluxePage.RoomInfo>();
            }
            if (_roomInfobothLst == null)
            {
                _roomInfobothLst = new List<Game20.UIRoomSDDeluxePage.RoomInfo>();
            }
            if (_roomInfoItemLst == null)
            {
                _roomInfoItemLst = new List<Game20.UIRoomSDDeluxePageItem>();
                for (int i = 0; i < m_DataItems.Length; ++i)
                {
                    _roomInfoItemLst.Add(m_DataItems[i]);
                }
            }
            if (_roomInfoItemLstV == null)
            {
                _roomInfoItemLstV = new List<Game20.UIRoomSDDeluxePageItem>();
                if (m_DataItemsV != null)
                {
                    for (int i = 0; i < m_DataItemsV.Length; ++i)
                    {
                        _roomInfoItemLstV.Add(m_DataItemsV[i]);
                    }
                }
            }
            _roomInfoShowLst.Clear();
            _roomInfobothLst.Clear();
            // A null room array leaves both info lists empty, so ShowRoomItems gets no rooms.
            if (rooms != null)
            {
                for (int i = 0; i < rooms.Length; ++i)
                {
                    Game20.UIRoomSDDeluxePage.RoomInfo unit = new Game20.UIRoomSDDeluxePage.RoomInfo();
                    unit.roomId = rooms[i].roomId;
                    unit.playerName = rooms[i].playerName;
                    unit.bIsCanPlay = rooms[i].bIsCanPlay;
                    _roomInfobothLst.Add(unit);
                }
            }
            // Every room is copied into the show list, with no filtering at this step.
            _roomInfobothLst.ForEach(this.AddShowRoom);
            this.ShowRoomItems();
        }

        protected override void RequestRoomTypeRooms()
        {
            // Reloads rooms of the stored type; biuz does the same.
            LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(UIRoomSlotMachine.GameSuperDragonId, _iRoomTypeIndex);
        }

        /// <summary>
        /// Sends the same lobby request as RequestRoomList.
        /// </summary>
        protected override void bivb()
        {
            ClientProto.CS_CMD_LOBBY_WORD_GAME inform = new ClientProto.CS_CMD_LOBBY_WORD_GAME();
            inform.cmd = (int)S2C_MSG_CMD.CMD_LOBBY_WORD_GAME;
            inform.body = new ClientProto.CS_CMD_LOBBY_WORD_GAME_body();
            inform.body.gameId = UIRoomSlotMachine.GameSuperDragonId;
            string jsReq = JsonUtility.ToJson(inform);
            Network.SendDataToNetwork(jsReq, false);
        }

        protected override void biuz()
        {
            LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(UIRoomSlotMachine.GameSuperDragonId, _iRoomTypeIndex);
        }

        protected override void biva(int roomId)
        {
            // The room id is sent as a string with -1 as the last argument; EnterRoom does the
            // same.
            LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(UIRoomSlotMachine.GameSuperDragonId, roomId.ToString(), -1L);
        }

        protected override void EnterRoom(int roomId)
        {
            LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(UIRoomSlotMachine.GameSuperDragonId, roomId.ToString(), -1L);
        }

        protected override void RequestRoomList()
        {
            ClientProto.CS_CMD_LOBBY_WORD_GAME inform = new ClientProto.CS_CMD_LOBBY_WORD_GAME();
            inform.cmd = (int)S2C_MSG_CMD.CMD_LOBBY_WORD_GAME;
            inform.body = new ClientProto.CS_CMD_LOBBY_WORD_GAME_body();
            inform.body.gameId = UIRoomSlotMachine.GameSuperDragonId;
            string jsReq = JsonUtility.ToJson(inform);
            Network.SendDataToNetwork(jsReq, false);
        }

        private void AddShowRoom(Game20.UIRoomSDDeluxePage.RoomInfo room)
        {
            _roomInfoShowLst.Add(room);
        }

        /// <summary>
        /// Handles the reply step for step as ShowRoomList does.
        /// </summary>
        protected override void biux(int eventId, object data)
        {
            SuperDragonRoomListMessage net = (SuperDragonRoomListMessage)data;
            SuperDragonProto.SC_SUBS_QUERY_ROOMLIST rsp = net.body;
            this.ClearRooms();
            _iRoomTypeIndex = rsp.roomType;
            if (rsp.roomTypeList != null)
            {
                this.SetRoomTypeList(rsp.roomTypeList);
            }
            this.RefreshRoomTypeButtons();
            this.SetTips(string.Empty);
            SetRoomItems(rsp.roomList);
            SetJetton(net.body.showJetton);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ShowRoomType, null);
            if (!string.IsNullOrEmpty(rsp.willShowMessage))
            {
                GameObject loading = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
                if (loading != null)
                {
                    UITipsPage tips = loading.GetComponent<UITipsPage>();
                    if (tips)
                    {
                        tips.OpenTipsPage(rsp.willShowMessage, 2f);
                    }
                }
            }
        }
    }
}
