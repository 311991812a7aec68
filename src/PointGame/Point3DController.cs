/*
 * Drives the 3D table view of a card game, placing hand cards, chip stacks, the pot, seat panels,
 * middle placeholder cards and the dealer marker. InitTable, Init or BuildTable must run first:
 * they read RootForPointGame.mSetOpenSet for the seat count and copy the open scene slots into
 * compact per-seat arrays, which most other methods index without null checks. Callers pass chair
 * numbers, and TryMapChair turns each one into an array index through _chair2ItemMap, which
 * RotateChairMap or SetChairMapStart rotate. The middle card pile order is shared through
 * _midCardIndexLst, and CalcChipHeaps splits an amount into heaps of chip meshes from the
 * denomination tables.
 */
using DominoProto;
using DG.Tweening;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PointGame
{
    /// <summary>
    /// Every setup method picks scene slots by index i and pairs them across the card, info,
    /// self-chip and send-chip arrays, so those arrays must line up by position.
    /// </summary>
    internal sealed class Point3DController : MonoBehaviour
    {
        /// <summary>
        /// Scene hand slots by physical position. DealCards treats m_CardItems[0] specially: it
        /// alone can get the seventh DealCards flag and SetSelfCardValues.
        /// </summary>
        [SerializeField]
        Point3DCard[] m_CardItems;
        [SerializeField]
        Transform m_MidCardTF;

        /// <summary>
        /// Indexed in step with m_CardItems. Setup pairs position i here with m_SendChipsItems[i]
        /// and m_PlayerInfoItems[i], so each of these arrays must be at least as long as
        /// m_CardItems.
        /// </summary>
        [SerializeField]
        Point3DChips[] m_PlayerChipsItems; //玩家自己的复玩家显示的筹码堆
        [SerializeField]
        Point3DChips[] m_SendChipsItems; //发送的筹码使用的 ，飞往筹码池的筹码 
        /// <summary>
        /// Pot stacks. IsPoolIndexValid admits pool indices 0 to 2 only, while WinChips and
        /// PayWinChips fly every entry.
        /// </summary>
        [SerializeField]
        Point3DChips[] m_PoolChipsItems;

        [Header("Chair")]
        [SerializeField]
        Point3DPlayerInfo[] m_PlayerInfoItems;

        /// <summary>
        /// Stagger step for animated dealing. Seat i in one deal gets start_x = 0.25 * i, and all
        /// seats share start_y = 0.25 * seat count. For 3 seats that gives x = 0, 0.25, 0.5 and y =
        /// 0.75.
        /// </summary>
        float _CARD_INTERVALS_ = 0.25f;

        #region Table Chips
        [Header("Text In Table")]
        [SerializeField]
        TextMesh m_TableChipPoolCountText; //用来显示当前桌面的筹码池中的总和
        [Header("D in table")]
        [SerializeField]
        GameObject m_DGo; //游戏中庄家的标志

        /// <summary>
        /// Middle placeholders, used as a prefix: indices below _curFakeCardInMidShowCount are
        /// meant to be active. InitTable and Init switch off every entry past four per seat.
        /// </summary>
        [SerializeField]
        GameObject[] m_FakeCardInMid;

        /// <summary>
        /// One mesh per card value, in the triangular order that GetCardMesh computes.
        /// </summary>
        [Header("Card")]
        [SerializeField]
        Mesh[] m_CardMesh = new Mesh[1]; //用来计算卡牌的索引，根据卡牌的索引。选择对应的牌模型

        /// <summary>
        /// Parallel to _CHIPS_FIXED_VALUE_: m_ChipsMesh[k] is the mesh for a chip worth
        /// _CHIPS_FIXED_VALUE_[k], so the two arrays must stay the same length and order.
        /// </summary>
        [Header("Chips")]
        [SerializeField]
        Mesh[] m_ChipsMesh = new Mesh[1];
        /// <summary>
        /// Picked by GetPointMaterial: red only for point 9, green for every other value.
        /// </summary>
        [Header("Card point in table")]
        [SerializeField]
        Material m_RedMaterial;
        [SerializeField]
        Material m_GreenMaterial;


        //数据分布
        Point3DCard[] _playerCardByChairId; //保存所有的卡牌
        /// <summary>
        /// Together with the card and info arrays, these are sized to the seat count and filled in
        /// compact order of open slots. _playerChips stays null until InitTable or Init runs, and
        /// both use that null as their run-once guard.
        /// </summary>
        PlayerChips[] _playerChips; //包含桌面上每一个玩家的筹码显示管理
        /// <summary>
        /// Filled only by InitTable and Init. BuildTable leaves it untouched, so the pot methods
        /// need one of those two to have run.
        /// </summary>
        Point3DChips[] _tableChips;   //桌面总数
        Point3DPlayerInfo[] _playerInfo;

        /// <summary>
        /// Item indices in the order they reached the middle pile. A value's list position is its
        /// pile slot, and removing one shifts every later slot down by one.
        /// </summary>
        List<int> _midCardIndexLst = new List<int>();
        /// <summary>
        /// Chip denominations, strictly ascending. CalcChipHeaps relies on that order both to count
        /// usable kinds and to pick chips greedily from the largest down.
        /// </summary>
        internal long[] _CHIPS_FIXED_VALUE_ = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000, 1000000000, 2000000000, 5000000000, 10000000000, 20000000000, 50000000000 };
        /// <summary>
        /// Cap of each heap, low to high. CalcChipHeaps makes one heap per entry, so at most three
        /// heaps.
        /// </summary>
        internal long[] _CHIPS_HEAP_CLIP_ = { 100000, 100000000, 100000000000 };

        /// <summary>
        /// How many placeholders, counted from index 0, are meant to be visible. Kept between 0 and
        /// _curFakeCardInMidMaxCount by the show and hide methods.
        /// </summary>
        int _curFakeCardInMidShowCount;

        /// <summary>
        /// Four per seat, set only by InitTable and Init.
        /// </summary>
        int _curFakeCardInMidMaxCount;
        /// <summary>
        /// Item index, after chair mapping, of the seat the dealer marker was last sent to.
        /// </summary>
        int _curDIndex;
        int _tableMaxCapacity; //桌面站最大人数
        /// <summary>
        /// Chair number to item index. Setup fills it as the identity, and the rotate methods shift
        /// it so chair 0 lands on any chosen item.
        /// </summary>
        int[] _chair2ItemMap;
        /// <summary>
        /// Running dealer marker move. It is kept so a new move can kill the old one first, and it
        /// is cleared when the move completes.
        /// </summary>
        Tweener _dFlyTw;
        /// <summary>
        /// A struct, so the setup code assigns its fields through _playerChips[i] directly; copying
        /// an element out and editing the copy would leave the array unchanged.
        /// </summary>
        struct PlayerChips
        {
            internal Point3DChips m_SelfChip;
            internal Point3DChips m_SendChip;

            /// <summary>
            /// Both stacks must be assigned before this runs, because it calls Init on each of
            /// them.
            /// </summary>
            internal void Init(Point3DController pControl)
            {
                m_SelfChip.Init(pControl);
                m_SendChip.Init(pControl);
            }
        }
        #endregion

        /// <summary>
        /// Maps the chair, then calls SetCardsActive with false on cards 0 to length-1 before
        /// setting the values. SetHandCards runs the same steps.
        /// </summary>
        internal void SetChairHandCards(int chair, int[] cardValue, bool bygame = false)
        {
            if (!TryMapChair(ref chair))
            {
                return;
            }
            _playerCardByChairId[chair].SetCardsActive(0, cardValue.Length, false);
            _playerCardByChairId[chair].SetCardValues(cardValue, bygame);
        }
        internal void SetHandCards(int chair, int[] cardValue, bool bygame = false)
        {
            if (!TryMapChair(ref chair))
            {
                return;
            }
            _playerCardByChairId[chair].SetCardsActive(0, cardValue.Length, false);
            _playerCardByChairId[chair].SetCardValues(cardValue, bygame);
        }
        /// <summary>
        /// Maps the chair and passes the values and isExistAni straight to ShowCards. An unknown
        /// chair does nothing.
        /// </summary>
        internal void SetCardShow(int iplace, int[] arrValues, int isExistAni)
        {
            if (!TryMapChair(ref iplace))
            {
                return;
            }
            _playerCardByChairId[iplace].ShowCards(arrValues, isExistAni);
        }
        /// <summary>
        /// Walks every scene slot, open or not, instead of the seat arrays, so it also works before
        /// setup. ResetAllPlayerInfo does the same.
        /// </summary>
        internal void ClearPlayerInfoItems()
        {
            for (int i = 0; i < m_PlayerInfoItems.Length; i++)
            {
                m_PlayerInfoItems[i].ClearPlayerInfo();
            }
        }
        internal void ResetAllPlayerInfo()
        {
            for (int i = 0; i < m_PlayerInfoItems.Length; i++)
            {
                m_PlayerInfoItems[i].ClearPlayerInfo();
            }
        }

        /// <summary>
        /// ResetAllChips first stops pot and per-seat flights. Then only the send stacks are
        /// hidden; self stacks stay visible.
        /// </summary>
        internal void CollectTableChips()
        {
            ResetAllChips();
            for (int i = 0; i < _playerChips.Length; i++)
            {
                _playerChips[i].m_SendChip.HideAllChips();
            }
        }
        /// <summary>
        /// Runs once: a second call finds _playerChips set and returns. Seat counts outside 0 to 7
        /// are ignored. Slots whose mSetOpenSet flag is not 1 are hidden and have their chips
        /// recycled.
        /// </summary>
        internal void InitTable(int playerNum)
        {
            if (playerNum < 0 || playerNum > 7)
                return;
            if (m_CardItems == null)
                return;
            if (_playerChips != null)
                return;
            Debug.Log("-----------------init now-------------" + playerNum + " " + Time.time);
            _tableMaxCapacity = playerNum;


            // For example, 5 seats allow 20 placeholders and switch off indices 20 onward here.
            _curFakeCardInMidMaxCount = _tableMaxCapacity * 4;
            for (int i = _curFakeCardInMidMaxCount; i < m_FakeCardInMid.Length; i++)
            {
                m_FakeCardInMid[i].SetActive(false);
            }

            _playerInfo = new Point3DPlayerInfo[_tableMaxCapacity];
            _playerCardByChairId = new Point3DCard[_tableMaxCapacity];   //保存所有的卡牌
            _chair2ItemMap = new int[_tableMaxCapacity];
            _playerChips = new PlayerChips[_tableMaxCapacity];  //包含桌面上每一个玩家的筹码显示管理


            int curDataIndex = 0;
            int opennum = 0;
            for (int i = 0; i < m_CardItems.Length; i++)
            {
                // Row playerNum of mSetOpenSet marks which physical slots are open. The count of
                // 1s in a row must not exceed playerNum, because each 1 fills the next compact
                // index.
                opennum = RootForPointGame.mSetOpenSet[playerNum, i];
                if (opennum == 1)
                {   //当前桌面玩家数
                    // An open slot at physical position i becomes seat curDataIndex. With open
                    // slots 0, 2 and 5, they become seats 0, 1 and 2.
                    _playerCardByChairId[curDataIndex] = m_CardItems[i];
                    _playerCardByChairId[curDataIndex].Init(curDataIndex, this);
                    _playerCardByChairId[curDataIndex].Show();

                    // Identity map until RotateChairMap or SetChairMapStart shifts it.
                    _chair2ItemMap[curDataIndex] = curDataIndex;

                    _playerInfo[curDataIndex] = m_PlayerInfoItems[i];
                    _playerChips[curDataIndex].m_SelfChip = m_PlayerChipsItems[i];
                    _playerChips[curDataIndex].m_SendChip = m_SendChipsItems[i];
                    _playerChips[curDataIndex].Init(this);
                    curDataIndex++;
                }
                else
                {
                    //不显示的对应的物体
                    m_CardItems[i].Hide();
                    m_PlayerInfoItems[i].Hide();
                    m_PlayerChipsItems[i].RecycleChips();
                    m_SendChipsItems[i].RecycleChips();
                }
            }
            // Every pot stack is registered and initialized, whatever the seat count.
            _tableChips = new Point3DChips[m_PoolChipsItems.Length];//包含桌面上每一个玩家的筹码显示管理
            for (int i = 0; i < m_PoolChipsItems.Length; i++)
            {
                _tableChips[i] = m_PoolChipsItems[i];
                _tableChips[i].Init(this);
            }
            // Also gives every seat a slot in _midCardIndexLst.
            ResetCardsToMid(false);

        }
        /// <summary>
        /// Runs exactly the steps of InitTable, including its run-once guard and pot setup.
        /// </summary>
        internal void Init(int playerNum)
        {
            if (playerNum < 0 || playerNum > 7)
                return;
            if (m_CardItems == null)
                return;
            if (_playerChips != null)
                return;
            Debug.Log("-----------------init now-------------" + playerNum + " " + Time.time);
            _tableMaxCapacity = playerNum;


            _curFakeCardInMidMaxCount = _tableMaxCapacity * 4;
            for (int i = _curFakeCardInMidMaxCount; i < m_FakeCardInMid.Length; i++)
            {
                m_FakeCardInMid[i].SetActive(false);
            }

            _playerInfo = new Point3DPlayerInfo[_tableMaxCapacity];
            _playerCardByChairId = new Point3DCard[_tableMaxCapacity];   //保存所有的卡牌
            _chair2ItemMap = new int[_tableMaxCapacity];
            _playerChips = new PlayerChips[_tableMaxCapacity];  //包含桌面上每一个玩家的筹码显示管理


            int curDataIndex = 0;
            int opennum = 0;
            for (int i = 0; i < m_CardItems.Length; i++)
            {
                opennum = RootForPointGame.mSetOpenSet[playerNum, i];
                if (opennum == 1)
                {   //当前桌面玩家数
                    _playerCardByChairId[curDataIndex] = m_CardItems[i];
                    _playerCardByChairId[curDataIndex].Init(curDataIndex, this);
                    _playerCardByChairId[curDataIndex].Show();

                    _chair2ItemMap[curDataIndex] = curDataIndex;

                    _playerInfo[curDataIndex] = m_PlayerInfoItems[i];
                    _playerChips[curDataIndex].m_SelfChip = m_PlayerChipsItems[i];
                    _playerChips[curDataIndex].m_SendChip = m_SendChipsItems[i];
                    _playerChips[curDataIndex].Init(this);
                    curDataIndex++;
                }
                else
                {
                    //不显示的对应的物体
                    m_CardItems[i].Hide();
                    m_PlayerInfoItems[i].Hide();
                    m_PlayerChipsItems[i].RecycleChips();
                    m_SendChipsItems[i].RecycleChips();
                }
            }
            _tableChips = new Point3DChips[m_PoolChipsItems.Length];//包含桌面上每一个玩家的筹码显示管理
            for (int i = 0; i < m_PoolChipsItems.Length; i++)
            {
                _tableChips[i] = m_PoolChipsItems[i];
                _tableChips[i].Init(this);
            }
            ResetCardsToMid(false);

        }

        /// <summary>
        /// Rebuilds the seat arrays every time it is called, with no run-once guard. It also sets
        /// each card's chair index and shows the info panel and both chip objects of each open
        /// slot. It leaves the pot stacks and placeholder limit as they were.
        /// </summary>
        internal void BuildTable(int iplayerCount)
        {
            if (iplayerCount < 0 || iplayerCount > 7)
                return;
            if (m_CardItems == null)
                return;
            _tableMaxCapacity = iplayerCount;
            _playerInfo = new Point3DPlayerInfo[_tableMaxCapacity];
            _playerCardByChairId = new Point3DCard[_tableMaxCapacity];   //保存所有的卡牌
            _chair2ItemMap = new int[_tableMaxCapacity];
            _playerChips = new PlayerChips[_tableMaxCapacity];  //包含桌面上每一个玩家的筹码显示管理


            int curDataIndex = 0;
            int opennum = 0;
            for (int i = 0; i < m_CardItems.Length; i++)
            {
                opennum = RootForPointGame.mSetOpenSet[iplayerCount, i];
                if (opennum == 1)
                {   //当前桌面玩家数
                    _playerCardByChairId[curDataIndex] = m_CardItems[i];
                    _playerCardByChairId[curDataIndex].Init(curDataIndex, this);
                    _playerCardByChairId[curDataIndex].SetChairIndex(curDataIndex);
                    _playerCardByChairId[curDataIndex].Show();

                    _chair2ItemMap[curDataIndex] = curDataIndex;

                    _playerInfo[curDataIndex] = m_PlayerInfoItems[i];
                    _playerInfo[curDataIndex].Show();
                    _playerChips[curDataIndex].m_SelfChip = m_PlayerChipsItems[i];
                    _playerChips[curDataIndex].m_SelfChip.ShowChipsGameObject();
                    _playerChips[curDataIndex].m_SendChip = m_SendChipsItems[i];
                    _playerChips[curDataIndex].m_SendChip.ShowChipsGameObject();
                    _playerChips[curDataIndex].Init(this);
                    curDataIndex++;
                }
                else
                {
                    //不显示的对应的物体
                    m_CardItems[i].Hide();
                    m_PlayerInfoItems[i].Hide();
                    m_PlayerChipsItems[i].RecycleChips();
                    m_SendChipsItems[i].RecycleChips();
                }
            }

            // Seats are rebuilt from scratch here, but _midCardIndexLst keeps any entries left
            // from the last layout.
            ResetCardsToMid(false);
        }
        internal void SetupTable(int iplayerCount)
        {
            BuildTable(iplayerCount);
        }

        /// <summary>
        /// Rejects chairs outside 0 to seat count minus 1. A valid chair is replaced by its item
        /// index, so callers that still need the raw chair copy it first.
        /// </summary>
        private bool TryMapChair(ref int iseatnumber)
        {
            if (iseatnumber < 0 || iseatnumber >= _tableMaxCapacity)
                return false;
            iseatnumber = _chair2ItemMap[iseatnumber];
            return true;
        }

        /// <summary>
        /// Fixed range 0 to 2, independent of how many pot stacks exist.
        /// </summary>
        private bool IsPoolIndexValid(int index)
        {
            if (index < 0 || index >= 3)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Treats the tens digit t and the ones digit u as a pair with u ≥ t. The pairs are laid
        /// out row by row, and row t holds 7 - t entries. GetCardMeshByValue computes the same
        /// index.
        /// </summary>
        internal Mesh GetCardMesh(int ivalue)
        {
            int lineIndex = 0;
            int ga = ivalue / 10;
            for (int i = 0; i < ga; i++)
            {
                lineIndex += 7 - i;
            }
            // For 23: rows 0 and 1 contribute 7 + 6 = 13, then 3 - 2 = 1, giving index 14. For 0
            // the index is 0, and for 66 it is 27.
            lineIndex += ivalue % 10 - ga;

            // Clamps the index into 0 to m_CardMesh.Length before the lookup.
            lineIndex = Mathf.Clamp(lineIndex, 0, m_CardMesh.Length);

            return m_CardMesh[lineIndex];
        }

        /// <summary>
        /// Shifts the map so chair 0 lands on item iseat and the rest follow in order. With 4 seats
        /// and iseat 2, the map becomes 2, 3, 0, 1. SetChairMapStart does the same.
        /// </summary>
        internal void RotateChairMap(int iseat)
        {
            int index = 0;
            for (int i = iseat; i < _tableMaxCapacity; i++)
            {
                _chair2ItemMap[index] = i;
                index++;
            }
            for (int i = 0; i < iseat; i++)
            {
                _chair2ItemMap[index] = i;
                index++;
            }
            // Writes the new map to the log as text such as "2 - 3 - 0 - 1 - ".
            string ss = string.Empty;
            for (int i = 0; i < _chair2ItemMap.Length; i++)
            {
                ss += _chair2ItemMap[i] + " - ";
            }
            Debug.Log(ss);
        }
        internal Mesh GetCardMeshByValue(int ivalue)
        {
            int lineIndex = 0;
            int ga = ivalue / 10;
            for (int i = 0; i < ga; i++)
            {
                lineIndex += 7 - i;
            }
            lineIndex += ivalue % 10 - ga;

            lineIndex = Mathf.Clamp(lineIndex, 0, m_CardMesh.Length);

            return m_CardMesh[lineIndex];
        }

        internal Material GetPointMaterial(int point)
        {
            if (point == 9)
            {
                return m_RedMaterial;
            }
            return m_GreenMaterial;
        }
        internal Material GetCardPointMaterial(int point)
        {
            return GetPointMaterial(point);
        }

        /// <summary>
        /// arrValue lists the chairs to deal to and is overwritten in place with item indices, so
        /// the caller's array changes. The deal runs in two passes over the same seats, then
        /// releases their middle pile slots.
        /// </summary>
        internal void DealCards(int[] arrValue, int[] lineIndex, int iseatnumber, int imover1, int delayExit, bool ihavemove)
        {
            if (arrValue == null)
                return;
            bool containSelf = false;
            for (int i = 0; i < arrValue.Length; i++)
            {
                if (!containSelf)
                {
                    // Compared before mapping and checked only until a match is found, so the flag
                    // says whether any raw chair in the list is the local one.
                    containSelf = arrValue[i] == LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
                }
                // A chair that fails mapping becomes item 0 and is dealt to that seat.
                if (!TryMapChair(ref arrValue[i]))
                {
                    arrValue[i] = 0;
                }
            }
            int tempExitCount = arrValue.Length;

            float start_x = 0;
            if (delayExit > 0)
            {
                // The first pass takes delayExit spread over the seats, rounded up. For example,
                // delayExit 5 with 2 seats gives 3; iseatnumber then moves from 0 to 3 and imover1
                // from 4 to 1, so the second pass starts after the first.
                int standCount = Mathf.CeilToInt(delayExit / (float)arrValue.Length);
                for (int i = 0; i < tempExitCount; i++)
                {
                    _playerCardByChairId[arrValue[i]].DealCards(ihavemove, iseatnumber, standCount, false, 0, 0, false, false);
                }
                iseatnumber += standCount;
                imover1 -= standCount;
            }
            if (imover1 > 0)
            {
                // The second pass passes the fourth DealCards argument as true, with staggered x
                // and a shared y.
                float start_y = _CARD_INTERVALS_ * arrValue.Length;
                for (int i = 0; i < arrValue.Length; i++)
                {
                    start_x = _CARD_INTERVALS_ * i;
                    // The seventh flag is true only for the seat that is m_CardItems[0], and only
                    // when lineIndex has at least one entry.
                    _playerCardByChairId[arrValue[i]].DealCards(ihavemove, iseatnumber, imover1, true,
                        start_x, start_y, _playerCardByChairId[arrValue[i]] == m_CardItems[0] && lineIndex != null && lineIndex.Length > 0, containSelf);
                }
            }
            // Dealt seats give up their middle pile slots, and later slots shift down.
            for (int i = 0; i < arrValue.Length; i++)
            {
                ReleaseMidCardIndex(arrValue[i]);
            }
            // Self card values go to m_CardItems[0] even when an empty lineIndex array is passed.
            if (lineIndex != null)
            {
                m_CardItems[0].SetSelfCardValues(lineIndex);
            }
        }
        internal void DealCardsToChairs(int[] arrValue, int[] lineIndex, int iseatnumber, int imover1, int delayExit, bool ihavemove)
        {
            DealCards(arrValue, lineIndex, iseatnumber, imover1, delayExit, ihavemove);
        }

        private void Update()
        { }

        /// <summary>
        /// Stops flights on both stacks of the seat, hides its self chips and redraws them at
        /// jettonValue. The same amount goes to the info panel. SetPlayerTableChip does the same.
        /// </summary>
        internal void SetTalbeChip(int card, long jettonValue)
        {
            if (!TryMapChair(ref card))
            {
                return;
            }
            ClearPlayerChips(card);
            _playerChips[card].m_SelfChip.HideAllChips();
            _playerChips[card].m_SelfChip.ResetChips(ActionType.NONE, jettonValue);
            _playerInfo[card].SetChip(jettonValue);
        }
        internal void SetPlayerTableChip(int card, long jettonValue)
        {
            SetTalbeChip(card, jettonValue);
        }
        internal void ShowChairCards(int card, int[] tmpCardList, int cardValue)
        {
            if (!TryMapChair(ref card))
                return;
            _playerCardByChairId[card].ShowCards(tmpCardList, cardValue);
        }

        /// <summary>
        /// Sends an empty CS_SUBS_SHOW_LAST_CARD as JSON with sub-command 16 and the current game
        /// id.
        /// </summary>
        internal void SendShowLastCard()
        {
            string activeShowlast = JsonUtility.ToJson(new DominoProto.CS_SUBS_SHOW_LAST_CARD());
            UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, 16, activeShowlast);
        }
        internal void RequestShowLastCard()
        {
            SendShowLastCard();
        }
        /// <summary>
        /// Without showCardInMid the cards stay where they are, but chips are still collected and
        /// every seat's black mask is cleared. ResetTable runs the same steps.
        /// </summary>
        internal void ResetRound(bool showCardInMid = true)
        {
            if (showCardInMid)
            {
                ResetCardsToMid(false);
            }
            CollectTableChips();
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].SetBlackMask(false);
            }
        }
        /// <summary>
        /// Each seat first gets a pile slot. If CollectToMid returns true, that slot is released at
        /// once, so only seats whose CollectToMid returns false keep a place in the pile order.
        /// </summary>
        internal void CollectCardsToMid()
        {
            for (int i = 0; i < _playerCardByChairId.Length; i++)
            {
                int newMidCardIndex = GetMidCardIndex(i);
                if (_playerCardByChairId[i].CollectToMid(newMidCardIndex, m_MidCardTF.position))
                {
                    ReleaseMidCardIndex(i);
                }
            }
        }
        internal void RecycleCards()
        {
            CollectCardsToMid();
        }
        internal void UpdateChairStatus(int seatNumber, ChairStatus status)
        {
            if (!TryMapChair(ref seatNumber))
            {
                return;
            }
            _playerInfo[seatNumber].SetChairStatus(status);
        }
        internal void SetChairStatus(int seatNumber, ChairStatus status)
        {
            UpdateChairStatus(seatNumber, status);
        }
        /// <summary>
        /// Passing the maximum count hides every placeholder from the current show count down to 0
        /// and sets the show count to 0. ClearMidCards does the same.
        /// </summary>
        internal void ResetMidCards()
        {
            HideFakeCards(_curFakeCardInMidMaxCount);

            for (int i = 0; i < _playerCardByChairId.Length; i++)
            {
                _playerCardByChairId[i].ClearCards();
            }
        }
        /// <summary>
        /// Applies one mode to every seat panel. UpdateHistoryInfo forwards here.
        /// </summary>
        internal void RefreshPlayerHistory(enPlayerMode userinfo)
        {
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].SetPlayerMode(userinfo);
            }
        }
        internal void UpdateHistoryInfo(enPlayerMode userinfo)
        {
            RefreshPlayerHistory(userinfo);
        }
        internal void RefreshPlayer(int seatNumber)
        {
            if (!TryMapChair(ref seatNumber))
            {
                return;
            }
            _playerInfo[seatNumber].StopHeadMask();
        }
        internal void RefreshPlayerAt(int seatNumber)
        {
            RefreshPlayer(seatNumber);
        }

        /// <summary>
        /// Stops flights on every pot stack and on both stacks of every seat, without hiding
        /// anything.
        /// </summary>
        void ResetAllChips()
        {
            for (int i = 0; i < _tableChips.Length; i++)
            {
                _tableChips[i].RejectFly();
            }
            for (int i = 0; i < _playerChips.Length; i++)
            {
                ClearPlayerChips(i);
            }
        }
        internal void ResetTable(bool isShowLast = true)
        {
            if (isShowLast)
            {
                ResetCardsToMid(false);
            }
            CollectTableChips();
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].SetBlackMask(false);
            }
        }

        /// <summary>
        /// Does nothing before setup. Each seat gets or keeps its pile slot, so slots follow the
        /// order seats first reach the middle.
        /// </summary>
        internal void ResetCardsToMid(bool hasAnim)
        {
            if (_playerCardByChairId != null)
            {
                int newMidCardIndex = 0;
                for (int i = 0; i < _playerCardByChairId.Length; i++)
                {
                    newMidCardIndex = GetMidCardIndex(i);
                    _playerCardByChairId[i].ResetToMid(newMidCardIndex, m_MidCardTF.position, hasAnim);
                }
            }
        }
        internal void ReturnCardsToMid(bool hasAnim)
        {
            ResetCardsToMid(hasAnim);
        }

        /// <summary>
        /// Same rotation as RotateChairMap.
        /// </summary>
        internal void SetChairMapStart(int index)
        {
            int itepNum = 0;
            for (int i = index; i < _tableMaxCapacity; i++)
            {
                _chair2ItemMap[itepNum] = i;
                itepNum++;

            }
            for (int i = 0; i < index; i++)
            {
                _chair2ItemMap[itepNum] = i;
                itepNum++;
            }
            string ss = string.Empty;
            for (int i = 0; i < _chair2ItemMap.Length; i++)
            {
                ss += _chair2ItemMap[i] + " - ";
            }
            Debug.Log(ss);
        }
        /// <summary>
        /// Sends one seat's cards to the middle and darkens its panel. ResetRound and ResetTable
        /// clear that mask again.
        /// </summary>
        internal void MoveCardToMid(int seatnumber, bool hasAnim = false)
        {
            if (!TryMapChair(ref seatnumber))
            {
                return;
            }
            int newMidCardIndex = GetMidCardIndex(seatnumber);
            _playerCardByChairId[seatnumber].ResetToMid(newMidCardIndex, m_MidCardTF.position, hasAnim);
            _playerInfo[seatnumber].SetBlackMask(true);
        }
        internal void ShowCardInMid(int seatnumber, bool hasAnim = false)
        {
            MoveCardToMid(seatnumber, hasAnim);
        }
        internal void ResetSeatWithChips(int iseatnum, long jettonValue)
        {
            ResetPlayerSeat(iseatnum, jettonValue);
        }
        /// <summary>
        /// Stops flights, then redraws the seat's self stack at member.jetton and fills its panel.
        /// A null member or unknown chair is ignored.
        /// </summary>
        internal void UpdateRoomMember(ClientProto.RoomMember member)
        {
            if (member == null)
                return;
            int iseatnum = member.chair;
            if (!TryMapChair(ref iseatnum))
            {
                return;
            }
            ClearPlayerChips(iseatnum);
            _playerChips[iseatnum].m_SelfChip.HideAllChips();
            _playerChips[iseatnum].m_SelfChip.ResetChips(ActionType.NONE, member.jetton);
            _playerInfo[iseatnum].SetPlayerInfo(member);
        }
        internal void SetRoomMember(ClientProto.RoomMember member)
        {
            UpdateRoomMember(member);
        }
        /// <summary>
        /// Restores a seat from a history record.
        /// </summary>
        internal void SetMemberInfo(DominoProto.hisMemberInfo member)
        {
            if (member == null)
                return;
            int iseatnum = member.iChairId;
            if (!TryMapChair(ref iseatnum))
            {
                return;
            }
            _playerInfo[iseatnum].SetHistoryMember(member);
            // No hand cards, or betState 1, puts the seat's cards in the middle. Otherwise the
            // cards are shown with their count.
            if (member.handCards == null || member.handCards.Length == 0 || member.betState == 1)
            {
                _playerCardByChairId[iseatnum].ResetToMid(GetMidCardIndex(iseatnum), m_MidCardTF.position, false);
            }
            else
            {
                _playerCardByChairId[iseatnum].ShowCards(member.handCards, member.handCards.Length);
            }
        }
        internal void RestoreMemberInfo(DominoProto.hisMemberInfo member)
        {
            SetMemberInfo(member);
        }
        /// <summary>
        /// Returns the item's position in _midCardIndexLst, appending it if absent. With items 3
        /// then 1 added, they get 0 and 1; after 3 is released, item 1 gets 0.
        /// </summary>
        private int GetMidCardIndex(int itemObjectHashCode)
        {
            int index = _midCardIndexLst.IndexOf(itemObjectHashCode);
            if (index == -1)
            {
                index = _midCardIndexLst.Count;
                _midCardIndexLst.Add(itemObjectHashCode);
            }
            return index;
        }

        internal void ClearSeat(int iloca)
        {
            // The panel Init takes the raw chair, so it is saved before TryMapChair overwrites
            // iloca.
            int ieatnum = iloca;
            if (!TryMapChair(ref iloca))
                return;
            // Resets the panel, hides both stacks and sends the seat's cards to the middle without
            // animation.
            _playerInfo[iloca].Init(ieatnum);
            _playerChips[iloca].m_SelfChip.HideAllChips();
            _playerChips[iloca].m_SendChip.HideAllChips();

            int newMidCardIndex = GetMidCardIndex(iloca);
            _playerCardByChairId[iloca].ResetToMid(newMidCardIndex, m_MidCardTF.position, false);
        }
        internal void ClearChair(int iloca)
        {
            ClearSeat(iloca);
        }
        /// <summary>
        /// Starts the panel countdown for a mapped seat, passing imallin and ibetvalue through.
        /// </summary>
        internal void UpdatePlayerBet(int iseatnum, int imallin, int ibetvalue)
        {
            if (!TryMapChair(ref iseatnum))
            {
                return;
            }
            _playerInfo[iseatnum].StartCountdown(imallin, ibetvalue);
        }
        internal void SetPlayerBet(int iseatnum, int imallin, int ibetvalue)
        {
            UpdatePlayerBet(iseatnum, imallin, ibetvalue);
        }

        /// <summary>
        /// Clears a seat for a new occupant, starting by resetting its send stack to amount v.
        /// </summary>
        internal void ResetPlayerSeat(int iseatnum, long v)
        {
            int tempIseat = iseatnum;
            // Called with the raw chair because SetSendChips maps it itself. An unknown chair
            // stops there, and the method returns on the next check.
            SetSendChips(ActionType.NONE, iseatnum, v);
            if (!TryMapChair(ref iseatnum))
                return;

            _playerCardByChairId[iseatnum].ResetToMid(GetMidCardIndex(iseatnum), m_MidCardTF.position, false);
            _playerChips[iseatnum].m_SelfChip.HideAllChips();
            // The panel gets the raw chair number, not the item index.
            _playerInfo[iseatnum].Init(tempIseat);
            _playerInfo[iseatnum].ClearHistoryResult();
        }
        /// <summary>
        /// Removing an item shifts every later pile slot down by one. An absent item is ignored.
        /// </summary>
        private void ReleaseMidCardIndex(int tmpHashCode)
        {
            if (_midCardIndexLst.Contains(tmpHashCode))
            {
                _midCardIndexLst.Remove(tmpHashCode);
            }
        }
        /// <summary>
        /// Shows all placeholders the seat count allows and marks them all visible, then resets
        /// cards to the middle.
        /// </summary>
        internal void ShowFakeCardsInMid()
        {
            for (int i = 0; i < _curFakeCardInMidMaxCount; i++)
            {
                m_FakeCardInMid[i].SetActive(true);
            }
            _curFakeCardInMidShowCount = _curFakeCardInMidMaxCount;
            ResetCardsToMid(false);
        }
        internal void ShowAllFakeCards()
        {
            ShowFakeCardsInMid();
        }
        /// <summary>
        /// Maps the chair and passes the count and flags to ShowCardCount.
        /// </summary>
        internal void ShowChairCardCount(int iseatnum, int showCardCount, bool hasAnim = false, bool isClick = false, bool clickEffect = false)
        {
            if (!TryMapChair(ref iseatnum))
            {
                return;
            }
            _playerCardByChairId[iseatnum].ShowCardCount(showCardCount, hasAnim, isClick, clickEffect);

        }
        internal void ShowCardCount(int iseatnum, int showCardCount, bool hasAnim = false, bool isClick = false, bool clickEffect = false)
        {
            ShowChairCardCount(iseatnum, showCardCount, hasAnim, isClick, clickEffect);
        }

        /// <summary>
        /// Hides both stacks of each seat. It indexes _playerChips up to the seat count, so it
        /// needs setup to have run.
        /// </summary>
        internal void Clean()
        {
            for (int i = 0; i < _tableMaxCapacity; i++)
            {
                _playerChips[i].m_SelfChip.HideAllChips();
                _playerChips[i].m_SendChip.HideAllChips();
            }
        }
        internal void ClearAllChips()
        {
            Clean();
        }

        /// <summary>
        /// Splits value into up to three heaps capped by _CHIPS_HEAP_CLIP_ and returns the total
        /// chip count across them. heapMeshes[i] lists one mesh per chip in heap i, largest first.
        /// A value of 0 or less returns empty arrays.
        /// </summary>
        internal int CalcChipHeaps(long value, out long[] heaps, out Mesh[][] heapMeshes)
        {
            if (value <= 0)
            {
                heaps = new long[0];
                heapMeshes = new Mesh[0][];
                return 0;
            }
            // heaps always has three entries, but heapMeshes gets only as many as are filled.
            heaps = new long[_CHIPS_HEAP_CLIP_.Length];
            heapMeshes = null;
            int heapCount = -1;
            long remain = value;
            for (int i = 0; i < _CHIPS_HEAP_CLIP_.Length; i++)
            {
                if (remain <= 0)
                    break;
                // Each heap takes the remainder under its cap, or a full cap when the remainder is
                // 0. For 250000: the first heap gets 50000, the second 200000, and the loop stops.
                // For 300000: 100000, then 200000.
                heaps[i] = remain % _CHIPS_HEAP_CLIP_[i];
                if (heaps[i] <= 0)
                {
                    heaps[i] = _CHIPS_HEAP_CLIP_[i];
                }
                heapCount = i + 1;
                remain -= heaps[i];
            }
            // With a positive value, this happens only when _CHIPS_HEAP_CLIP_ is empty.
            if (heapCount == -1)
            {
                Debug.LogError("error at calc heap array: " + value);
                heaps = new long[0];
                heapMeshes = new Mesh[0][];
                return 0;
            }
            heapMeshes = new Mesh[heapCount][];
            int chipKinds = 0;
            long heapValue = 0;
            int chipCount = 0;
            List<Mesh> meshes = new List<Mesh>();
            // Runs over all three heaps. Unfilled ones hold 0, give chipKinds 0 and are skipped,
            // so heapMeshes is never indexed past heapCount.
            for (int i = 0; i < heaps.Length; i++)
            {
                chipKinds = 0;
                heapValue = heaps[i];
                // Counts the denominations strictly below both the cap and the heap. A heap of
                // 50000 under cap 100000 counts 1 through 20000, 14 kinds.
                for (int j = 0; j < _CHIPS_FIXED_VALUE_.Length; j++)
                {
                    if (_CHIPS_HEAP_CLIP_[i] > _CHIPS_FIXED_VALUE_[j] && heapValue > _CHIPS_FIXED_VALUE_[j])
                        chipKinds++;
                    else
                        break;
                }
                // A heap of exactly 1 finds no smaller kind, so it adds no chips and its
                // heapMeshes entry stays null.
                if (chipKinds == 0)
                    continue;
                // Moves from a count to the index of the largest usable kind, 20000 in the
                // example.
                chipKinds--;
                meshes.Clear();
                int kind = chipKinds;
                // Greedy from the largest kind down. 50000 becomes 20000, 20000, 10000, three
                // chips. Because 1 is index 0, a heap over 1 is always used up.
                while (kind >= 0)
                {
                    if (heapValue >= _CHIPS_FIXED_VALUE_[kind])
                    {
                        heapValue -= _CHIPS_FIXED_VALUE_[kind];
                        meshes.Add(m_ChipsMesh[kind]);
                        chipCount++;
                    }
                    else
                    {
                        kind--;
                    }
                }
                heapMeshes[i] = meshes.ToArray();
            }
            return chipCount;
        }
        internal int CalcChipHeapMeshes(long value, out long[] heaps, out Mesh[][] heapMeshes)
        {
            return CalcChipHeaps(value, out heaps, out heapMeshes);
        }

        /// <summary>
        /// Bet states not listed fall back to BIG_BLIND. All-in, bet and raise all map to RIASE.
        /// </summary>
        private ActionType ToJettonType(enBetState betState)
        {
            ActionType type = ActionType.BIG_BLIND;
            switch (betState)
            {
                case enBetState.enTPBetState_ALLIN:
                case enBetState.enTPBetState_BET:
                case enBetState.enTPBetState_RAISE:
                    type = ActionType.RIASE;
                    break;
                case enBetState.enTPBetState_BIGBLIND:
                    type = ActionType.BIG_BLIND;
                    break;
                case enBetState.enTPBetState_SMALLBLIND:
                    type = ActionType.MIN_BLIND;
                    break;
                case enBetState.enTPBetState_CHECK:
                    type = ActionType.CHECK;
                    break;
                case enBetState.enTPBetState_CALL:
                    type = ActionType.CALL;
                    break;
                case enBetState.enTPBetState_FOLD:
                    type = ActionType.FOLD;
                    break;
            }
            return type;
        }
        internal void SetBetChips(enBetState betState, int card, long chips)
        {
            SetSendChips(ToJettonType(betState), card, chips);
        }
        internal void SetBetStateChips(enBetState betState, int card, long chips)
        {
            SetSendChips(ToJettonType(betState), card, chips);
        }
        /// <summary>
        /// Maps the chair, stops both stacks' flights and redraws the send stack with the given
        /// type and amount.
        /// </summary>
        internal void SetSendChips(ActionType type, int card, long chips)
        {
            if (!TryMapChair(ref card))
            {
                return;
            }
            ClearPlayerChips(card);
            _playerChips[card].m_SendChip.ResetChips(type, chips);
        }
        internal void SetSendChipsByType(ActionType type, int card, long chips)
        {
            SetSendChips(type, card, chips);
        }
        /// <summary>
        /// Stops the pot's flight and redraws it at the given amount. Indices outside 0 to 2 are
        /// ignored.
        /// </summary>
        internal void SetPoolChips(int poolIndex, long chips)
        {
            if (!IsPoolIndexValid(poolIndex))
            {
                return;
            }
            _tableChips[poolIndex].RejectFly();
            _tableChips[poolIndex].ResetChips(ActionType.NONE, chips);
        }
        internal void SetTablePoolChips(int poolIndex, long chips)
        {
            SetPoolChips(poolIndex, chips);
        }
        /// <summary>
        /// Stops all flights, then flies every seat's send stack to the top of the chosen pot.
        /// </summary>
        internal void CollectToPool(int poolIndex, long chips, bool hasAnim, Action onComplete)
        {
            if (!IsPoolIndexValid(poolIndex))
            {
                return;
            }
            ResetAllChips();
            // Shared by every callback. The first one reporting success adds chips to the pot and
            // calls onComplete once. If no flight reports success, neither happens.
            bool collected = false;
            for (int i = 0; i < _playerChips.Length; i++)
            {
                _playerChips[i].m_SendChip.VictoryChipsFly(hasAnim, _tableChips[poolIndex].GetTopLevelPosition(_CHIPS_HEAP_CLIP_.Length),
                    new Point3DChips.FlyCallback(delegate (bool isok)
                    {
                        if (isok && !collected)
                        {
                            _tableChips[poolIndex].AcceptChipsCount(chips);
                            collected = true;
                            if (onComplete != null)
                            {
                                onComplete();
                            }
                        }
                    }));
            }
        }
        internal void CollectChipsToPool(int poolIndex, long chips, bool hasAnim, Action onComplete)
        {
            CollectToPool(poolIndex, chips, hasAnim, onComplete);
        }

        /// <summary>
        /// Pays the pot to one seat. PayWinChips runs the same steps.
        /// </summary>
        internal void WinChips(int card, long remainValue, long jettonValue, long selfChip, bool hasAnim)
        {
            if (!TryMapChair(ref card))
                return;

            // Send stacks are hidden and flights stopped before the pots fly to the winner's self
            // stack.
            CollectTableChips();
            bool settled = false;
            for (int i = 0; i < _tableChips.Length; i++)
            {
                _tableChips[i].VictoryChipsFly(hasAnim, _playerChips[card].m_SelfChip.GetTopLevelPosition(_CHIPS_HEAP_CLIP_.Length),
                    new Point3DChips.FlyCallback(delegate (bool isok)
                    {
                        // The first callback settles, whatever its isok flag. It adds jettonValue
                        // to the self stack, shows the settlement and writes 0 to the pot text.
                        if (settled)
                            return;
                        settled = true;
                        _playerChips[card].m_SelfChip.AcceptChipsCount(jettonValue);
                        _playerInfo[card].SetSettleChip(jettonValue, remainValue, selfChip);
                        UpdataTableChipPool(0);
                    }));
            }
        }
        /// <summary>
        /// Moves a bet from the seat's self stack to its send stack.
        /// </summary>
        internal void SendChips(enBetState betState, int card, long chips, long sendChips, bool hasAnim)
        {
            if (!TryMapChair(ref card))
                return;

            ClearPlayerChips(card);
            // With a positive sendChips, the panel amount and send stack update only in the flight
            // callback, whatever its isok flag.
            if (sendChips > 0)
            {
                _playerChips[card].m_SelfChip.OperationChips(chips, hasAnim,
                _playerChips[card].m_SendChip.GetTopLevelPosition(_CHIPS_HEAP_CLIP_.Length), new Point3DChips.FlyCallback(delegate (bool isok)
                {
                    _playerInfo[card].SetChip(chips);
                    _playerChips[card].m_SendChip.AcceptChipsCount(sendChips);
                }));
            }
            else
            {
                // Zero or negative sendChips skips the flight: the send stack is redrawn with the
                // bet type and the panel updates at once.
                _playerChips[card].m_SendChip.ResetChips(ToJettonType(betState), sendChips);
                _playerInfo[card].SetChip(chips);
            }
        }
        internal void SendBetChips(enBetState betState, int card, long chips, long sendChips, bool hasAnim)
        {
            SendChips(betState, card, chips, sendChips, hasAnim);
        }
        internal void PayWinChips(int card, long remainValue, long chips, long selfChip, bool hasAnim)
        {
            if (!TryMapChair(ref card))
                return;
            CollectTableChips();
            bool settled = false;
            for (int i = 0; i < _tableChips.Length; i++)
            {
                _tableChips[i].VictoryChipsFly(hasAnim, _playerChips[card].m_SelfChip.GetTopLevelPosition(_CHIPS_HEAP_CLIP_.Length),
                    new Point3DChips.FlyCallback(delegate (bool isok)
                    {
                        if (settled)
                            return;
                        settled = true;
                        _playerChips[card].m_SelfChip.AcceptChipsCount(chips);
                        _playerInfo[card].SetSettleChip(chips, remainValue, selfChip);
                        UpdataTableChipPool(0);
                    }));
            }
        }
        /// <summary>
        /// Moves the dealer marker to a seat's dealer position. ShowFly does the same.
        /// </summary>
        internal void ShowDAnim(int card, bool isHold)
        {
            if (!TryMapChair(ref card))
            {
                return;
            }
            if (m_DGo == null)
                return;

            // Kill(false) stops an earlier move without running its completion, so its final
            // position set is skipped.
            if (_dFlyTw != null)
            {
                _dFlyTw.Kill(false);
            }
            Vector3 imDestinatin = _playerInfo[card].GetDealerPosition();
            if (isHold)
            {
                // A 0.5-second tween whose completion sets the position again and drops the tween
                // reference.
                _dFlyTw = m_DGo.transform.DOMove(imDestinatin, 0.5f)
                    .OnComplete(() =>
                    {
                        SetDealerPosition(imDestinatin);
                        _dFlyTw = null;
                    });

            }
            else
            {
                // Without isHold the marker jumps at once.
                m_DGo.transform.position = imDestinatin;
            }
            _curDIndex = card;
        }
        internal void ShowFly(int card, bool isHold)
        {
            if (!TryMapChair(ref card))
            {
                return;
            }
            if (m_DGo == null)
                return;

            if (_dFlyTw != null)
            {
                _dFlyTw.Kill(false);
            }
            Vector3 imDestinatin = _playerInfo[card].GetDealerPosition();
            if (isHold)
            {
                _dFlyTw = m_DGo.transform.DOMove(imDestinatin, 0.5f)
                    .OnComplete(() =>
                    {
                        SetDealerPosition(imDestinatin);
                        _dFlyTw = null;
                    });

            }
            else
            {
                m_DGo.transform.position = imDestinatin;
            }
            _curDIndex = card;
        }
        private void SetDealerPosition(Vector3 vetcfly)
        {
            if (m_DGo != null)
            {
                m_DGo.transform.position = vetcfly;
            }
        }
        /// <summary>
        /// Same steps as CollectTableChips.
        /// </summary>
        internal void ClearTableChips()
        {
            ResetAllChips();
            for (int i = 0; i < _playerChips.Length; i++)
            {
                _playerChips[i].m_SendChip.HideAllChips();
            }
        }

        /// <summary>
        /// Takes an item index that is already mapped. Stops flights on both stacks without hiding
        /// them.
        /// </summary>
        void ClearPlayerChips(int tindex)
        {
            _playerChips[tindex].m_SelfChip.RejectFly();
            _playerChips[tindex].m_SendChip.RejectFly();
        }
        /// <summary>
        /// Zero-pads to nine digits and adds commas after digits 3 and 6. 12345 becomes
        /// "000,012,345". Longer values get commas only after the first two groups, so 1234567890
        /// becomes "123,456,7890". UpdateTableChipPoolText does the same.
        /// </summary>
        internal void UpdataTableChipPool(long v)
        {
            if (m_TableChipPoolCountText != null)
            {
                StringBuilder stb = new StringBuilder(v.ToString().PadLeft(9, '0'));
                stb.Insert(3, ',');
                stb.Insert(7, ',');
                m_TableChipPoolCountText.text = stb.ToString();
            }
        }
        internal void UpdateTableChipPoolText(long v)
        {
            if (m_TableChipPoolCountText != null)
            {
                StringBuilder stb = new StringBuilder(v.ToString().PadLeft(9, '0'));
                stb.Insert(3, ',');
                stb.Insert(7, ',');
                m_TableChipPoolCountText.text = stb.ToString();
            }
        }

        /// <summary>
        /// Hides up to forwordLine placeholders from the top of the visible prefix down.
        /// HideFakeCards does the same.
        /// </summary>
        internal void HideFakeCardsInMid(int forwordLine)
        {
            if (m_FakeCardInMid == null)
                return;
            // With 10 shown and forwordLine 3, indices 9, 8 and 7 go off and the show count
            // becomes 7. A larger request stops at 0.
            int begIndex = _curFakeCardInMidShowCount - forwordLine;
            if (begIndex < 0)
                begIndex = 0;
            for (int i = _curFakeCardInMidShowCount - 1; i >= begIndex; i--)
            {
                if (i >= _curFakeCardInMidMaxCount || i < 0 || i >= m_FakeCardInMid.Length)
                    break;
                m_FakeCardInMid[i].SetActive(false);
            }
            _curFakeCardInMidShowCount = begIndex;
        }
        internal void ClearMidCards()
        {
            HideFakeCards(_curFakeCardInMidMaxCount);

            for (int i = 0; i < _playerCardByChairId.Length; i++)
            {
                _playerCardByChairId[i].ClearCards();
            }
        }
        /// <summary>
        /// Raises the show count by count, capped at the seat limit.
        /// </summary>
        internal void ShowFakeCards(int count)
        {
            if (m_FakeCardInMid == null)
                return;
            int tempMaxIndex = _curFakeCardInMidShowCount + count;
            if (tempMaxIndex > _curFakeCardInMidMaxCount)
            {
                tempMaxIndex = _curFakeCardInMidMaxCount;
            }
            // The loop runs from the current count minus 1 up to the new count minus 2. With 4
            // shown and count 3, it activates indices 3 to 5 and sets the show count to 7.
            int clampInt = Mathf.Clamp(_curFakeCardInMidShowCount - 1, 0, _curFakeCardInMidMaxCount);
            for (int i = clampInt; i < tempMaxIndex - 1; i++)
            {
                if (i >= _curFakeCardInMidMaxCount || i < 0 || i >= m_FakeCardInMid.Length)
                    break;
                m_FakeCardInMid[i].SetActive(true);
            }
            _curFakeCardInMidShowCount = tempMaxIndex;
        }
        internal void AddFakeCardsInMid(int count)
        {
            ShowFakeCards(count);
        }
        internal void HideFakeCards(int sceneCardCount)
        {
            if (m_FakeCardInMid == null)
                return;
            int begIndex = _curFakeCardInMidShowCount - sceneCardCount;
            if (begIndex < 0)
                begIndex = 0;
            for (int i = _curFakeCardInMidShowCount - 1; i >= begIndex; i--)
            {
                if (i >= _curFakeCardInMidMaxCount || i < 0 || i >= m_FakeCardInMid.Length)
                    break;
                m_FakeCardInMid[i].SetActive(false);
            }
            _curFakeCardInMidShowCount = begIndex;
        }

    
        [Header("Lights")]
        [SerializeField]
        GameObject[] m_Lights;

        /// <summary>
        /// Stops every seat's head mask. Before setup it does nothing.
        /// </summary>
        internal void Check_StopAllTimers()
        {
            if (_playerInfo == null)
                return;
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].StopHeadMask();
            }
        }

        internal void Check_AllLightOpen()
        {
            SetLights(true);
        }

        internal void Check_AllLightClose()
        {
            SetLights(false);
        }

        /// <summary>
        /// Sets every light object to the same state. With no array assigned, it does nothing.
        /// </summary>
        void SetLights(bool on)
        {
            if (m_Lights == null)
                return;
            for (int i = 0; i < m_Lights.Length; i++)
            {
                m_Lights[i].SetActive(on);
            }
        }

        /// <summary>
        /// 结算表现：结束时收起各座位的结果
        /// </summary>
        internal void Check_ShowResultEffect(bool show)
        {
            // Passing true does nothing. Passing false clears each seat's history result.
            if (_playerInfo == null || show)
                return;
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].ClearHistoryResult();
            }
        }

        internal void ShowTable()
        {
            gameObject.SetActive(true);
        }

        internal void HideTable()
        {
            gameObject.SetActive(false);
        }
}
}
