/*
 * Lists the rooms of the slot game m_GameId and lets the player pick one. Start registers for the
 * direct room-list reply and the lobby's RoomList event, wires the item and room-type buttons, and
 * then sends the first request; OnDestroy removes both handlers. Both replies go through
 * ShowRoomList, which records the current room type and the type list, rebuilds _roomInfoShowLst
 * and fills both item sets from it by position. A type click asks for that type's rooms through
 * LobbyManager.EnterRoom, and an item click enters a playable room through LobbyManager.EnterGame.
 * The request and show steps are virtual, so a subclass can replace them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // The Super Dragon (Deluxe) room page: asks the rooms (cmd 109), lists them by room type (a type's rooms: cmd 211), enters the one
    // clicked. Its own defaults serve the slot game of m_GameId (20, and 18 and 21, whose room pages are the same); 19's page overrides them.
    internal class UIRoomSDDeluxePage : MonoBehaviour
    {
        // A room shown: its id, the player in it and whether it can be played.
        internal class RoomInfo
        {
            public int roomId;
            public string playerName;
            public bool bIsCanPlay;
        }

        /// <summary>
        /// Both sets are filled from the same room list: room i goes to item i in each set.
        /// </summary>
        [SerializeField] protected UIRoomSDDeluxePageItem[] m_DataItems;
        [SerializeField] protected UIRoomSDDeluxePageItem[] m_DataItemsV;
        [SerializeField] private Button[] m_RoomTypeButtons;
        [SerializeField] private Text[] m_RoomTypeTexts;
        [SerializeField] private Text m_TipsText;
        [SerializeField] private Text m_JettonText;
        [SerializeField] private Button m_CloseButton;
        /// <summary>
        /// Sent in both room requests and in the room enter.
        /// </summary>
        [SerializeField] protected string m_GameId = UIRoomSlotMachine.GameSuperDragonDeluxeId;

        /// <summary>
        /// Holds a room type value taken from _roomTypeList, not a position in it.
        /// </summary>
        protected int _iRoomTypeIndex;
        protected List<RoomInfo> _roomInfoShowLst;
        protected List<RoomInfo> _roomInfobothLst;
        protected List<UIRoomSDDeluxePageItem> _roomInfoItemLst;
        protected List<UIRoomSDDeluxePageItem> _roomInfoItemLstV;
        /// <summary>
        /// Room type button i stands for _roomTypeList[i].
        /// </summary>
        private int[] _roomTypeList;

        protected virtual void Start()
        {
            Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_LOBBY_WORD_GAME, OnRoomListMsg);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomTypeList);
            AddItemClicks(m_DataItems);
            AddItemClicks(m_DataItemsV);
            if (m_RoomTypeButtons != null)
            {
                for (int i = 0; i < m_RoomTypeButtons.Length; i++)
                {
                    // A copy of the loop variable, so each listener keeps its own index instead of
                    // the final value of i.
                    int index = i;
                    if (m_RoomTypeButtons[i] != null)
                    {
                        m_RoomTypeButtons[i].onClick.AddListener(() => OnRoomTypeClick(index));
                    }
                }
            }
            if (m_CloseButton != null)
            {
                // Returns to the slot machine page.
                m_CloseButton.onClick.AddListener(() => UIRoomSlotMachine.GetInstance().OpenPage());
            }
            RequestRoomList();
        }

        protected virtual void OnDestroy()
        {
            Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_LOBBY_WORD_GAME, OnRoomListMsg);
            // Removal is skipped when no notifier instance exists.
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.enLobbyNotify_RoomList, OnRoomTypeList);
            }
        }

        // the rooms of a room type (cmd 211, the type buttons' request)
        private void OnRoomTypeList(int eventId, object data)
        {
            // LobbyManager notifies this event with the raw SocketPackage of the room list reply,
            // so the cast matches what it sends; the event id is passed on but ShowRoomList does
            // not use it.
            ShowRoomList(eventId, ((SocketPackage)data).Parse<SuperDragonRoomListMessage>());
        }

        private void OnRoomListMsg(SocketPackage msg)
        {
            ShowRoomList((int)msg.nc, msg.Parse<SuperDragonRoomListMessage>());
        }

        private void AddItemClicks(UIRoomSDDeluxePageItem[] items)
        {
            if (items == null)
            {
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                int index = i;
                if (items[i] != null && items[i].m_EnterButton != null)
                {
                    items[i].m_EnterButton.onClick.AddListener(() => OnItemClick(index));
                }
            }
        }

        private void OnItemClick(int index)
        {
            // The item index is also the room index, because ShowItems gives room i to item i;
            // clicks on unplayable rooms or on items past the list do nothing.
            if (_roomInfoShowLst != null && index < _roomInfoShowLst.Count && _roomInfoShowLst[index].bIsCanPlay)
            {
                EnterRoom(_roomInfoShowLst[index].roomId);
            }
        }

        private void OnRoomTypeClick(int index)
        {
            // Clicks on buttons past the type list are ignored.
            if (_roomTypeList == null || index >= _roomTypeList.Length)
            {
                return;
            }
            // The type and the buttons are updated before the reply comes; the reply then sets the
            // type again from rsp.roomType.
            _iRoomTypeIndex = _roomTypeList[index];
            RefreshRoomTypeButtons();
            RequestRoomTypeRooms();
        }

        // The room list arrived: its rooms fill the items.
        protected virtual void ShowRoomList(int eventId, object data)
        {
            // Both callers pass a SuperDragonRoomListMessage.
            SuperDragonProto.SC_SUBS_QUERY_ROOMLIST rsp = ((SuperDragonRoomListMessage)data).body;
            _iRoomTypeIndex = rsp.roomType;
            // A reply without a type list keeps the previous list and button texts.
            if (rsp.roomTypeList != null)
            {
                SetRoomTypeList(rsp.roomTypeList);
            }
            RefreshRoomTypeButtons();
            _roomInfoShowLst = new List<RoomInfo>();
            // A null room list becomes an empty one, which hides every item.
            foreach (SuperDragonProto.RoomUnit room in rsp.roomList ?? new SuperDragonProto.RoomUnit[0])
            {
                _roomInfoShowLst.Add(new RoomInfo { roomId = room.roomId, playerName = room.playerName, bIsCanPlay = room.bIsCanPlay });
            }
            // The item lists are rebuilt from the serialized arrays on each reply; null arrays
            // give empty lists.
            _roomInfoItemLst = new List<UIRoomSDDeluxePageItem>(m_DataItems ?? new UIRoomSDDeluxePageItem[0]);
            _roomInfoItemLstV = new List<UIRoomSDDeluxePageItem>(m_DataItemsV ?? new UIRoomSDDeluxePageItem[0]);
            ShowRoomItems();
            SetJetton(rsp.showJetton);
        }

        protected virtual void biux(int eventId, object data)
        {
        }

        // Asks the rooms of the room type chosen.
        protected virtual void RequestRoomTypeRooms()
        {
            // The reply comes back as the lobby's RoomList event and reaches OnRoomTypeList.
            LMMonoSingleton<LobbyManager>.GetInstance().EnterRoom(m_GameId, _iRoomTypeIndex);
        }

        protected virtual void biuz()
        {
        }

        // Asks the room list (cmd 109).
        protected virtual void RequestRoomList()
        {
            ClientProto.CS_CMD_LOBBY_WORD_GAME inform = new ClientProto.CS_CMD_LOBBY_WORD_GAME();
            inform.cmd = (int)S2C_MSG_CMD.CMD_LOBBY_WORD_GAME;
            inform.body = new ClientProto.CS_CMD_LOBBY_WORD_GAME_body();
            inform.body.gameId = m_GameId;
            // The request is serialized to JSON with JsonUtility before it is sent.
            Network.SendDataToNetwork(JsonUtility.ToJson(inform), false);
        }

        protected virtual void bivb()
        {
        }

        // Enters a room.
        protected virtual void EnterRoom(int roomId)
        {
            // A takeCoin of -1 takes no chips in; on success LobbyManager switches from the home
            // state to the game state.
            LMMonoSingleton<LobbyManager>.GetInstance().EnterGame(m_GameId, roomId.ToString(), -1L);
        }

        protected virtual void biva(int roomId)
        {
        }

        // The rooms shown fill the items; the items left over hide.
        protected void ShowRoomItems()
        {
            ShowItems(_roomInfoItemLst);
            ShowItems(_roomInfoItemLstV);
        }

        private void ShowItems(List<UIRoomSDDeluxePageItem> items)
        {
            if (items == null)
            {
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] == null)
                {
                    continue;
                }
                // E.g. with 5 rooms and 8 items, items 0 to 4 show and items 5 to 7 hide.
                bool show = _roomInfoShowLst != null && i < _roomInfoShowLst.Count;
                items[i].gameObject.SetActive(show);
                if (show)
                {
                    // The room id is shown as the item's number.
                    items[i].SetData(i, _roomInfoShowLst[i].roomId, _roomInfoShowLst[i].playerName);
                }
            }
        }

        // Clears the rooms shown.
        protected void ClearRooms()
        {
            if (_roomInfoShowLst != null)
            {
                // The list object is kept, so later ShowRoomItems calls see it empty and hide
                // every item.
                _roomInfoShowLst.Clear();
            }
            ShowRoomItems();
        }

        protected void SetTips(string tips)
        {
            if (m_TipsText != null)
            {
                m_TipsText.text = tips;
            }
        }

        protected void SetJetton(long jetton)
        {
            if (m_JettonText != null)
            {
                m_JettonText.text = StringUtils.FormatBalanceStr(jetton);
            }
        }

        // The room type buttons: the chosen one can't be clicked.
        protected void RefreshRoomTypeButtons()
        {
            if (m_RoomTypeButtons == null || _roomTypeList == null)
            {
                return;
            }
            for (int i = 0; i < m_RoomTypeButtons.Length; i++)
            {
                if (m_RoomTypeButtons[i] == null)
                {
                    continue;
                }
                m_RoomTypeButtons[i].gameObject.SetActive(i < _roomTypeList.Length);
                // E.g. with types {1, 2, 5} and type 2 current, buttons 0 to 2 show, button 1
                // can't be clicked and every button from 3 on is hidden.
                m_RoomTypeButtons[i].interactable = i < _roomTypeList.Length && _roomTypeList[i] != _iRoomTypeIndex;
            }
        }

        protected void SetRoomTypeList(int[] roomTypeList)
        {
            _roomTypeList = roomTypeList;
            if (m_RoomTypeTexts == null)
            {
                return;
            }
            // Stops at the shorter of the two arrays; texts with no type keep their old value.
            for (int i = 0; i < m_RoomTypeTexts.Length && i < roomTypeList.Length; i++)
            {
                if (m_RoomTypeTexts[i] != null)
                {
                    m_RoomTypeTexts[i].text = roomTypeList[i].ToString();
                }
            }
        }
    }
}
