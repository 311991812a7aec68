/*
 * Receives the Domino QiuQiu table's server traffic and keeps the seats, bets, pots and buttons in
 * step with it. Game messages come in through OnGameMessage: most are parsed into a PBEvent and
 * passed to HandleUpdateGameDataSyncEvent, while buy-jackpot, jackpot-win, add-chips, report,
 * chat, pre-selection and stand-up go straight to their own handlers. Seating is rebuilt from the
 * lobby's cached room-enter body, which OnSitDownMessage overwrites with each sit-down's member
 * list. Two arrays link the server and the screen: mGamePlayerList is indexed by server chair and
 * mGame4PlayerArray by screen seat, with ChairToSeat mapping one to the other.
 */
using DG.Tweening;
using DominoProto;
using Game5;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Domino QiuQiu table (game 5), the piece with the fields, Awake and the server messages: each game message
/// (subcmd) becomes a PBEvent of that type, the stand-up message a StandNtfInfo; the table is laid out from the
/// room-enter data.
/// </summary>
public partial class UIGame5Root : MonoBehaviour
{
	public const string GAME_ID = "5";

	private const int MAX_HISTOYR_STR_COUNT = 190;

	// mSetOpenSet[maxmember, seat] == 1: the seat is open at a table of maxmember players (5 or 7).
	private static int[,] mSetOpenSet = new int[8, 7]
	{
		{ 0, 0, 0, 0, 0, 0, 0 },
		{ 1, 0, 0, 0, 0, 0, 0 },
		{ 1, 0, 0, 1, 0, 0, 0 },
		{ 1, 0, 1, 0, 1, 0, 0 },
		{ 1, 1, 0, 1, 0, 1, 0 },
		{ 1, 1, 1, 0, 1, 1, 0 },
		{ 1, 1, 1, 0, 1, 1, 1 },
		{ 1, 1, 1, 1, 1, 1, 1 },
	};

	/// <summary>
	/// Each subcmd here gets OnGameMessage in Awake and loses it in OnDestroy. A registered subcmd
	/// with no case in OnGameMessage's switch is dropped by its default branch.
	/// </summary>
	private static readonly int[] HANDLED_SUBCMDS = { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, 15, 16, 17 };

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points at this instance, so a newer
	/// table's instance is left in place.
	/// </summary>
	private static UIGame5Root mInstance;

	[SerializeField]
	private UIGame5Player[] mGame4PlayerArray;
	[SerializeField]
	private GameObject[] mPlayerFivePosition;
	[SerializeField]
	private GameObject[] mPlayerSevenPosition;
	[SerializeField]
	private UIGame5TurnBar mTurnBar;
	[SerializeField]
	private UIGame5UserBar mUserBar;
	[SerializeField]
	private UIGame5BuyJackpot mGame4BuyJackpot;
	[SerializeField]
	private Spine.Unity.SkeletonGraphic mGrilAni;
	[SerializeField]
	private string mGrilStandAniName = "stand";
	[SerializeField]
	private GameObject mTablePKGo;
	[SerializeField]
	private Image mTablePKWinnerIcon;
	[SerializeField]
	private Text mTablePKWinnerName;
	[SerializeField]
	private GameObject mDealerIcon;
	[SerializeField]
	private GameObject mCountDownStartGo;
	[SerializeField]
	private Animator mHisdtoryAnimator;
	[SerializeField]
	private Animator mBackAnimator;
	[SerializeField]
	private Button mBackButton;
	[SerializeField]
	private Button mChatButton;
	[SerializeField]
	private Button mJackpotButton;
	[SerializeField]
	private Button mHistoryButton;
	[SerializeField]
	private Button mAddChipsButton;
	[SerializeField]
	private Text mGame4ChipsText;
	[SerializeField]
	private Text mTypeText;
	[SerializeField]
	private Text mChipsText;
	[SerializeField]
	private Text mTableJackPotText;
	[SerializeField]
	private GameObject[] mGame5AllinChipsRoot;
	[SerializeField]
	private Text[] mGame5AllinChipsText;
	[SerializeField]
	private Sprite[] mChipsImage;
	[SerializeField]
	private Sprite[] cardFornt;
	[SerializeField]
	private Sprite[] mEmojiSprites;

	public string mGameID = GAME_ID;
	public int mCurSitNum = -1;

	private string mRoomID;
	private FixRoomTexasInfo mFixRoomTexasInfoCache;
	private long mMaxGold;
	private long mSmallBlind;
	private int mMaxPlayer = 5;
	/// <summary>
	/// Set in _InitTableStatus to the smaller of mMaxTableNum (5 or 7) and the number of seat
	/// objects.
	/// </summary>
	private int mMaxTableCapatily = 7;
	private int mMaxTableNum = 5;
	private int mLogicSeq = -1;
	private int mZhuangJiaChair = -1;
	private bool mIsSitDown;
	private bool mIsGameStart;
	private bool mIsStartPlayResult;
	internal long mAllGameChip;
	private int mOpenHistoryPageTimes;
	private int curChipsLevel;
	/// <summary>
	/// Indexed by server chair and rebuilt by _UpdatePlayerChairs with mMaxPlayer entries. An entry
	/// stays null when ChairToSeat finds no open seat for that chair.
	/// </summary>
	private List<UIGame5Player> mGamePlayerList = new List<UIGame5Player>();
	/// <summary>
	/// Lines shown on the chat page. Awake puts the chat page's Done flag in as the first entry,
	/// ahead of any history text.
	/// </summary>
	private List<string> moveHistory = new List<string>();
	private int curHistoryStrHeadIndex = 1;
	private string PlayerWinHisStr;
	private Coroutine mCheckCardCor;
	private Coroutine chipsCoroutine;
	private Coroutine mChipTextChangeCor;
	private Coroutine pkCoroutine;
	private bool mNowIsRandomDoAni;
	private bool mNowIsFaPaiAni;
	private bool mNowIsTableAni;
	private bool mIsGrilRandomDo;
	private int grilAniDoMost;
	private int grilAniDoTimes;
	private float mCurRandomDoStartTime;

	public static UIGame5Root GetInstance()
	{
		return mInstance;
	}

	public int GetLogicSeq()
	{
		return mLogicSeq;
	}

	/// <summary>
	/// Registers the game-message and sit-down handlers. Global event 6 and the reconnect event
	/// both lead to HandleUpdateRoomDataEvent.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
		moveHistory.Add(UIGame5ChatPage.SET_MOVEHIS_FLAG.Done.ToString());
		for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
		{
			Network.RegisterGameMsgReceiver(GAME_ID, HANDLED_SUBCMDS[i], OnGameMessage);
		}
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, OnSitDownMessage);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(6, HandleUpdateRoomDataEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, HandleUpdateRoomDataEvent);
		if (mGrilAni != null)
		{
			// Lets the dealer character's animation ends reach GrilAniHandleComple, which works
			// with the grilAniDo counters that OnHandleGameDataSyncStart resets.
			mGrilAni.AnimationState.Complete += GrilAniHandleComple;
		}
	}

	private void Start()
	{
		HandleSelfEnterEvent();
	}

	private void OnDisable()
	{
		mBackButton.onClick.RemoveListener(OpenBackPage);
		mChatButton.onClick.RemoveListener(OnChatBtnClick);
		mJackpotButton.onClick.RemoveListener(OnJackpotBtnClick);
		mHistoryButton.onClick.RemoveListener(OpenHistoryPage);
		mAddChipsButton.onClick.RemoveListener(OnAddChipsBtnClick);
	}

	/// <summary>
	/// Undoes Awake's registrations so the network and event hub stop calling into a destroyed
	/// table.
	/// </summary>
	private void OnDestroy()
	{
		for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
		{
			Network.UnregisterGameMsgReceiver(GAME_ID, HANDLED_SUBCMDS[i], OnGameMessage);
		}
		Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, OnSitDownMessage);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(6, HandleUpdateRoomDataEvent);
		LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enGameNotify_ReConnect, HandleUpdateRoomDataEvent);
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	/// <summary>
	/// Messages with an empty or missing privatedata are dropped before any parsing. Each case that
	/// fills a PBEvent breaks out to the shared sync call at the end, while each directly handled
	/// case returns early and skips it.
	/// </summary>
	private void OnGameMessage(SocketPackage msg)
	{
		ClientProto.SC_CMD_GAME_MESSAGE head = msg.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
		string data = head.body != null ? head.body.privatedata : null;
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		PBEvent pBEvent = new PBEvent();
		pBEvent.type = head.subcmd;
		switch ((SUB_CMD)head.subcmd)
		{
			case SUB_CMD.SC_SUBS_CALL:
				pBEvent.CallPlayerData = JsonUtility.FromJson<SC_SUBS_BET_RES>(data);
				break;
			case SUB_CMD.SC_SUBS_CHECK:
				pBEvent.CheckPlayerData = JsonUtility.FromJson<SC_SUBS_BET_RES>(data);
				break;
			case SUB_CMD.SC_SUBS_FOLD:
				pBEvent.FoldPlayerData = JsonUtility.FromJson<SC_SUBS_BET_RES>(data);
				break;
			case SUB_CMD.SC_SUBS_NOTICE_BET:
				pBEvent.GameTurnData = JsonUtility.FromJson<SC_SUBS_NOTICE_BET>(data);
				break;
			case SUB_CMD.SC_SUBS_UPDATE_POTLIST:
				pBEvent.PotListData = JsonUtility.FromJson<SC_SUBS_UPDATE_POTLIST>(data);
				break;
			case SUB_CMD.SC_SUBS_GAME_START:
				pBEvent.StartCmdResultData = JsonUtility.FromJson<SC_SUBS_GAME_START>(data);
				break;
			case SUB_CMD.SC_SUBS_COMP_CARDS_RES:
				pBEvent.CompCardsResultData = JsonUtility.FromJson<SC_SUBS_COMP_CARDS_RES>(data);
				break;
			case SUB_CMD.SC_SUBS_SEND_HAND_CARD:
				pBEvent.LastHaichiData = JsonUtility.FromJson<SC_SUBS_SEND_HAND_CARD>(data);
				break;
			case SUB_CMD.SC_SUBS_SHOW_LAST_CARD:
				pBEvent.ShowCardsData = JsonUtility.FromJson<SC_SUBS_SHOW_LAST_CARD>(data);
				break;
			case SUB_CMD.SC_SUBS_PRE_SELECTION:
				HandleUpdatePreSelection(JsonUtility.FromJson<SC_SUBS_PRE_SELECTION>(data));
				return;
			case SUB_CMD.SC_SUBS_BUY_JACKPOT:
				if (mGame4BuyJackpot != null)
				{
					mGame4BuyJackpot.OnBuyJackpotRes(JsonUtility.FromJson<SC_SUBS_BUY_JACKPOT>(data));
				}
				return;
			case SUB_CMD.SC_SUBS_JACKPOT_WIN:
				ShowJackPotWin(JsonUtility.FromJson<JackpotRes>(data));
				return;
			case SUB_CMD.SC_SUBS_ADD_CHIPS:
				OnAddChips(JsonUtility.FromJson<SC_SUBS_ADD_CHIPS>(data));
				return;
			case SUB_CMD.SC_SUBS_QUERY_REPORT:
				OnQueryReport(JsonUtility.FromJson<SC_SUBS_QUERY_REPORT>(data));
				return;
			case SUB_CMD.SC_SUBS_CHAT:
				OnChat(JsonUtility.FromJson<SC_SUBS_CHAT>(data));
				return;
			case SUB_CMD.SC_SUBS_STANDUP:
				// The stand-up notice takes its clientChair directly from the server chair,
				// without running it through ChairToSeat.
				StandNtfInfo standNtfInfo = new StandNtfInfo();
				standNtfInfo.standData = JsonUtility.FromJson<SC_SUBS_STANDUP>(data);
				standNtfInfo.clientChair = standNtfInfo.standData.chair;
				HandleUpdateStandUpEvent(head.subcmd, standNtfInfo);
				return;
			default:
				return;
		}
		HandleUpdateGameDataSyncEvent(head.subcmd, pBEvent);
	}

	/// <summary>
	/// The wait tip is closed before any checks, so even a refused or empty answer clears it.
	/// </summary>
	private void OnSitDownMessage(SocketPackage msg)
	{
		ClientProto.SC_CMD_ROOM_SITDOWN sitDown = msg.Parse<ClientProto.SC_CMD_ROOM_SITDOWN>();
		OpenWaitTip(false);
		if (sitDown == null || sitDown.body == null)
		{
			return;
		}
		// A reason of "0" or an empty reason means success. Any other text is shown as a tip, and
		// the seating is left unchanged.
		if (!string.IsNullOrEmpty(sitDown.body.reason) && sitDown.body.reason != "0")
		{
			GameManager.Show_Msg(sitDown.body.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip);
			return;
		}
		ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		if (enter == null)
		{
			return;
		}
		// The old list is kept so that only chairs that were empty before are treated as new
		// arrivals. After this, the cached room-enter body holds the new list, and every later
		// seating lookup reads it.
		ClientProto.RoomMember[] oldList = enter.memberlist;
		enter.memberlist = sitDown.body.memberlist;
		string myId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
		if (sitDown.body.memberlist != null)
		{
			for (int i = 0; i < sitDown.body.memberlist.Length; i++)
			{
				ClientProto.RoomMember member = sitDown.body.memberlist[i];
				// A chair that was filled before is skipped, so a repeated list adds no history
				// lines. A new chair holding the player's own id marks the player as seated at
				// that chair.
				if (GetMemberByChair(oldList, member.chair) == null)
				{
					AddMoveHistorySitDown(member.name);
					if (member.id == myId)
					{
						mIsSitDown = true;
						mCurSitNum = member.chair;
					}
				}
			}
		}
		_UpdatePlayerChairs();
		_UpdateBtns();
	}

	/// <summary>
	/// Returns the first member at that chair. A null list gives null.
	/// </summary>
	private static ClientProto.RoomMember GetMemberByChair(ClientProto.RoomMember[] members, int chair)
	{
		if (members != null)
		{
			for (int i = 0; i < members.Length; i++)
			{
				if (members[i].chair == chair)
				{
					return members[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The seat index (0: the bottom one) that shows a server chair: the player's own chair sits at the bottom.
	/// </summary>
	private int ChairToSeat(int chair)
	{
		int myChair = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
		int offset = myChair >= 0 ? myChair : 0;
		int count = 0;
		for (int seat = 0; seat < mGame4PlayerArray.Length; seat++)
		{
			if (mSetOpenSet[mMaxPlayer, seat] != 1)
			{
				continue;
			}
			if ((count + offset) % mMaxPlayer == chair)
			{
				return seat;
			}
			count++;
		}
		return -1;
	}

	private void _InitTableStatus(int maxMember)
	{
		// A count outside 1..7 falls back to 5. A count of 6 still uses the seven-seat layout,
		// since mMaxTableNum becomes 7.
		mMaxPlayer = (maxMember > 0 && maxMember < mSetOpenSet.GetLength(0)) ? maxMember : 5;
		mMaxTableNum = mMaxPlayer <= 5 ? 5 : 7;
		mMaxTableCapatily = Mathf.Min(mMaxTableNum, mGame4PlayerArray.Length);
		mIsGameStart = false;
		mAllGameChip = 0L;
		// Runs after mIsGameStart is set to false, so _ResetData also clears the banker chair.
		_ResetData();
	}

	/// <summary>
	/// Rebuilds the chair-to-seat mapping from the cached member list. It sets every seat's mode
	/// before filling any chair, so seats no chair maps to stay in watch mode with their open flag.
	/// Only the bottom seat goes to game mode, and only when the player's own id is in the list.
	/// </summary>
	private void _UpdatePlayerChairs()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		if (enter == null)
		{
			return;
		}
		string myId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
		bool iAmSeated = false;
		if (enter.memberlist != null)
		{
			for (int i = 0; i < enter.memberlist.Length; i++)
			{
				if (enter.memberlist[i].id == myId)
				{
					iAmSeated = true;
					mCurSitNum = enter.memberlist[i].chair;
				}
			}
		}
		mGamePlayerList.Clear();
		for (int chair = 0; chair < mMaxPlayer; chair++)
		{
			mGamePlayerList.Add(null);
		}
		for (int seat = 0; seat < mGame4PlayerArray.Length; seat++)
		{
			// The second argument comes from mSetOpenSet and decides whether the seat is shown at
			// all for this table size.
			mGame4PlayerArray[seat].SetPlayerMode(seat == 0 && iAmSeated ? enPlayerMode.enPlayerMode_Game : enPlayerMode.enPlayerMode_Watch, mSetOpenSet[mMaxPlayer, seat] == 1);
		}
		for (int chair = 0; chair < mMaxPlayer; chair++)
		{
			int seat = ChairToSeat(chair);
			if (seat < 0)
			{
				continue;
			}
			UIGame5Player player = mGame4PlayerArray[seat];
			mGamePlayerList[chair] = player;
			ClientProto.RoomMember member = GetMemberByChair(enter.memberlist, chair);
			player.SetPlayerShowGameOrWatch(member, chair, mRoomID);
			if (member != null)
			{
				player.SetPlayerCoinInfo(member.jetton);
				player.SetIsPlaying(member.bReady);
			}
			// Sit buttons appear only on empty chairs, and only while the player is not seated
			// anywhere.
			player.SetSitdownShow(member == null && !iAmSeated);
		}
	}

	private void MatchCenter(ClientProto.SC_CMD_ROOM_ENTER_body enterBody)
	{
		mRoomID = enterBody.roomid;
		_UpdatePlayerChairs();
	}

	private void ResetTableStatus(SC_SUBS_GAME_STATUS gameStatus, bool isCountDownStart)
	{
		if (gameStatus == null)
		{
			return;
		}
		// Used on entering or reconnecting mid-hand. The banker, the playing flags and each
		// chair's total are taken from the server's snapshot.
		mZhuangJiaChair = gameStatus.bankerChair;
		mIsGameStart = gameStatus.gamePlayingStatus != 0;
		if (gameStatus.chairStatusList != null)
		{
			for (int i = 0; i < gameStatus.chairStatusList.Length; i++)
			{
				ChairStatus status = gameStatus.chairStatusList[i];
				UIGame5Player player = GetPlayerByChair(status.charId);
				if (player != null)
				{
					player.SetIsPlaying(status.isPlaying);
					player.SetPlayerTotalMoney(status.totalJetton);
				}
			}
		}
		// Pots are drawn only when the snapshot has both a pot list and a non-empty potShow. A
		// missing potShow becomes an empty array, which skips the update.
		if (gameStatus.potList != null && gameStatus.potList.Length > 0)
		{
			SC_SUBS_UPDATE_POTLIST potList = new SC_SUBS_UPDATE_POTLIST();
			potList.potList = gameStatus.potList;
			potList.potShow = gameStatus.potShow ?? new long[0];
			if (potList.potShow.Length > 0)
			{
				ProcessUpdatePotList(potList);
			}
		}
		SetCountDownStart(isCountDownStart);
		_UpdateBtns();
	}

	private UIGame5Player GetPlayerByChair(int chair)
	{
		// Negative chairs, or chairs at or beyond mMaxPlayer, give null, so callers can pass
		// server chairs without checking them.
		if (chair < 0 || chair >= mGamePlayerList.Count)
		{
			return null;
		}
		return mGamePlayerList[chair];
	}

	private UIGame5Player GetPlayerByUserId(string playerId)
	{
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			if (mGamePlayerList[i] != null && mGamePlayerList[i].GetUserID() == playerId)
			{
				return mGamePlayerList[i];
			}
		}
		return null;
	}

	private void SetDealerPositionByChair()
	{
		if (mDealerIcon == null)
		{
			return;
		}
		// The icon is hidden when the banker chair is -1 or maps to no seat. Otherwise it moves to
		// that seat's position.
		int seat = ChairToSeat(mZhuangJiaChair);
		mDealerIcon.SetActive(seat >= 0);
		if (seat >= 0)
		{
			mDealerIcon.transform.position = mGame4PlayerArray[seat].transform.position;
		}
	}

	private void SetCountDownStart(bool start)
	{
		if (mCountDownStartGo != null)
		{
			mCountDownStartGo.SetActive(start);
		}
	}

	private void InitTotalChipsText()
	{
		mTableJackPotText.text = StringUtils.FormatBalanceStr(mAllGameChip);
	}

	private void _ResetData()
	{
		// The banker is kept only while a hand is running. Every seated player's bet state is
		// cleared.
		mZhuangJiaChair = mIsGameStart ? mZhuangJiaChair : -1;
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			if (mGamePlayerList[i] != null)
			{
				mGamePlayerList[i].ResetBetState();
			}
		}
	}

	private void _UpdateBtns()
	{
		// Adding chips is offered only to a seated player between hands. The jackpot button
		// appears whenever the player is seated.
		bool seated = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() >= 0;
		mAddChipsButton.gameObject.SetActive(seated && !mIsGameStart);
		mJackpotButton.gameObject.SetActive(seated);
	}

	private void CheckTableState()
	{
		_UpdatePlayerChairs();
		_UpdateBtns();
	}

	private void CloseAllWinWindow()
	{
		UIManager.CloseAllWindowForType(UIManager.UIType.UT_Win);
	}

	/// <summary>
	/// A delay of zero or less stops any running PK coroutine and hides the panel at once. A
	/// positive delay runs an empty tween of that many seconds and hides the panel when it
	/// completes, without stopping the coroutine.
	/// </summary>
	private void CheckHidePKGoAfterTableChanged(int delay)
	{
		if (pkCoroutine != null && delay <= 0)
		{
			StopCoroutine(pkCoroutine);
			pkCoroutine = null;
		}
		if (delay <= 0)
		{
			mTablePKGo.SetActive(false);
		}
		else
		{
			DOTween.To(delegate(float t0) { }, 0f, 1f, delay).OnComplete(delegate
			{
				mTablePKGo.SetActive(false);
			});
		}
	}

	private void SetTablePkPlayerIconAndBG(string winnerId)
	{
		UIGame5Player winner = GetPlayerByUserId(winnerId);
		if (mTablePKWinnerName != null)
		{
			mTablePKWinnerName.text = winner != null ? winner.GetUserName() : string.Empty;
		}
		if (mTablePKWinnerIcon != null && winner != null)
		{
			mTablePKWinnerIcon.gameObject.SetActive(true);
		}
	}

	private Sequence GetTableJackPotSequence(bool changed)
	{
		// When unchanged, the sequence is returned empty, so callers can chain onto it either way.
		Sequence sequence = DOTween.Sequence();
		if (changed)
		{
			sequence.Append(mTableJackPotText.transform.DOScale(1.2f, 0.2f));
			sequence.Append(mTableJackPotText.transform.DOScale(1f, 0.2f));
		}
		return sequence;
	}

	/// <summary>
	/// Counts the text from the value it shows to value over duration; onStep gets each value (else the text
	/// shows it with commas). animate false: at once.
	/// </summary>
	private void AddModifyChipsText(long value, Text text, bool setText, bool animate, Action<long> onStep, float duration)
	{
		// The starting value is read back from the text with commas removed. Text that does not
		// parse starts the count at 0.
		long from = 0L;
		long.TryParse(text.text.Replace(",", string.Empty), out from);
		Action<long> show = onStep ?? delegate(long a)
		{
			text.text = StringUtils.FormatBalanceStr(a);
		};
		if (!animate || duration <= 0f)
		{
			show(value);
			return;
		}
		// The tween writes into this local, and the final show(value) makes the last frame exact.
		// For example, going from "1,000" to 4000 over 0.5 s counts 1,000 up to 4,000.
		long current = from;
		DOTween.To(() => current, delegate(long x)
		{
			current = x;
			show(x);
		}, value, duration).OnComplete(delegate
		{
			show(value);
		});
	}

	/// <summary>
	/// Counts the text up or down to value over duration, then calls onFinish.
	/// </summary>
	public void PlayChipsNumberAnimation(long value, Text text, bool setText, bool animate, Action onFinish, float duration)
	{
		AddModifyChipsText(value, text, setText, animate, null, duration);
		// An empty tween of the same length fires onFinish once the count ends. When not
		// animating, it uses zero length, so the callback still goes through DOTween rather than
		// being called directly.
		DOTween.To(delegate(float t0) { }, 0f, 1f, animate ? duration : 0f).OnComplete(delegate
		{
			if (onFinish != null)
			{
				onFinish();
			}
		});
	}

	/// <summary>
	/// Shows a pot's chip stack: the stack grows with the amount (one more chip image per level).
	/// </summary>
	private void PlayAllinChipMoveAnimation(long value, GameObject potRoot, bool isAdd, float delay, bool fly)
	{
		if (potRoot == null)
		{
			return;
		}
		potRoot.SetActive(true);
		// Each level needs four times the amount of the one before, starting at the small blind
		// and capped at 7. For example, with a small blind of 1,000 and a value of 20,000, the
		// checks pass at 1,000, 4,000 and 16,000 and fail at 64,000, so level 3 shows the children
		// "Chips (1)" to "Chips (3)". A value below the small blind shows the root with no chips.
		int level = 0;
		long step = mSmallBlind > 0 ? mSmallBlind : 1;
		while (value >= step && level < 7)
		{
			level++;
			step *= 4;
		}
		for (int i = 1; i <= 7; i++)
		{
			Transform chip = potRoot.transform.Find("Chips (" + i + ")");
			if (chip != null)
			{
				chip.gameObject.SetActive(i <= level);
			}
		}
		curChipsLevel = level;
	}

	/// <summary>
	/// Starting a hand clears the PK panel at once, moves the dealer icon and zeroes the pot total.
	/// </summary>
	private void OnHandleGameDataSyncStart(SC_SUBS_GAME_START msg)
	{
		mIsGameStart = true;
		mIsStartPlayResult = false;
		mAllGameChip = 0L;
		mZhuangJiaChair = msg.bankerChair;
		CheckHidePKGoAfterTableChanged(0);
		SetCountDownStart(false);
		SetDealerPositionByChair();
		InitTotalChipsText();
		// Every seat is first marked not playing, then only the chairs flagged as playing in the
		// start message are switched back on and given their chip totals.
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			if (mGamePlayerList[i] != null)
			{
				mGamePlayerList[i].SetIsPlaying(false);
			}
		}
		if (msg.chairStatusList != null)
		{
			for (int i = 0; i < msg.chairStatusList.Length; i++)
			{
				UIGame5Player player = GetPlayerByChair(msg.chairStatusList[i].charId);
				if (player != null && msg.chairStatusList[i].isPlaying)
				{
					player.SetIsPlaying(true);
					player.SetPlayerCoinInfo(msg.chairStatusList[i].totalJetton);
					player.GameStart();
					player.IsPlayerFold = false;
				}
			}
		}
		// The dealer character loops its dealing animation. grilAniDoMost and grilAniDoTimes are
		// reset here for the completion handler.
		mNowIsFaPaiAni = true;
		grilAniDoMost = 3;
		grilAniDoTimes = 0;
		if (mGrilAni != null)
		{
			mGrilAni.AnimationState.SetAnimation(0, "fapai", true);
		}
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_SEND_CARD);
		_UpdateBtns();
	}

	/// <summary>
	/// The list index is the server chair, so the local chair's seat is the one that gets the card
	/// faces. Every seat in player mode gets a deal: 3 tiles on the first turn, 4 after that.
	/// </summary>
	private void OnHandleGameDataSyncLastHaiChi(SC_SUBS_SEND_HAND_CARD msg)
	{
		int myChair = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			UIGame5Player player = mGamePlayerList[i];
			if (player == null || !player.IsPlayer())
			{
				continue;
			}
			if (i == myChair)
			{
				player.PlayerShowCards(msg.cardList, false);
			}
			player.SendCard(0f, msg.isFirstTurn ? 3 : 4);
		}
	}

	private void OnHandleGameDataSyncCall(SC_SUBS_BET_RES msg)
	{
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player == null)
		{
			return;
		}
		// The acting player's timer is stopped before the bet is shown. The chip sound plays only
		// when chips are actually put in, so a check makes no sound.
		player.OnTurnEnd();
		player.EnterBetState((enBetState)msg.betState, msg.betJetton);
		AddMoveHistory(GetBetHistoryText(player.GetUserName(), (enBetState)msg.betState, msg.betJetton));
		if (msg.betJetton > 0)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_ADD_CHIPS);
		}
		if (player.IsSelfPlayer && mTurnBar != null)
		{
			mTurnBar.FadeOutImmediately();
		}
	}

	private void OnHandleGameDataSyncFold(SC_SUBS_BET_RES msg)
	{
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player == null)
		{
			return;
		}
		player.OnTurnEnd();
		player.SetPlayerFold(msg.iCharId);
		player.EnterBetState(enBetState.enTPBetState_FOLD, 0L);
		AddMoveHistory(GetBetHistoryText(player.GetUserName(), enBetState.enTPBetState_FOLD, 0L));
		if (player.IsSelfPlayer && mTurnBar != null)
		{
			mTurnBar.FadeOutImmediately();
		}
	}

	/// <summary>
	/// Every timer is cleared before the new one starts, so at most one seat shows a countdown.
	/// </summary>
	private void OnHandleGameDataSyncNextTurn(SC_SUBS_NOTICE_BET msg, bool showTimer)
	{
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			if (mGamePlayerList[i] != null)
			{
				mGamePlayerList[i].OnTurnEnd();
			}
		}
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player == null)
		{
			return;
		}
		if (showTimer)
		{
			player.OnTurnStart();
		}
		// On the player's own turn the user bar gives way to the turn bar. On anyone else's turn
		// the turn bar is hidden and the user bar comes back, but only if the player is seated and
		// a turn bar exists.
		bool myTurn = msg.iCharId == LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
		if (myTurn)
		{
			if (mUserBar != null)
			{
				mUserBar.FadeOutImmediately();
			}
			if (mTurnBar != null)
			{
				mTurnBar.ShowTurn(msg, GetNoticeBetText(msg), mSmallBlind);
			}
		}
		else if (mTurnBar != null)
		{
			mTurnBar.FadeOutImmediately();
			if (mUserBar != null && LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() >= 0)
			{
				mUserBar.FadeInImmediately();
			}
		}
	}

	private void OnHandleGameDataSyncUpdatePot(SC_SUBS_UPDATE_POTLIST msg)
	{
		ProcessUpdatePotList(msg);
	}

	/// <summary>
	/// Each compared player gets their tiles and win or loss shown. The pot stacks are hidden, and
	/// the PK panel closes 5 s later.
	/// </summary>
	private void OnHandleGameDataSyncEndResult(SC_SUBS_COMP_CARDS_RES msg)
	{
		ProcessCompCardsRes(msg);
		if (msg.AllPlayerCmpRes != null)
		{
			for (int i = 0; i < msg.AllPlayerCmpRes.Length; i++)
			{
				CmpPlayer cmp = msg.AllPlayerCmpRes[i];
				UIGame5Player player = GetPlayerByChair(cmp.CharId);
				if (player != null)
				{
					player.UpdateCmpPlayerInfo(cmp, cmp.cardList);
					player.ShowPlayerWinOrlossIntro(cmp.winJetton, cmp.totalJetton, cmp.feeJetton);
				}
			}
		}
		SetResultFinalJetton(msg.AllPlayerCmpRes);
		for (int j = 0; j < mGame5AllinChipsRoot.Length; j++)
		{
			mGame5AllinChipsRoot[j].SetActive(false);
		}
		CheckHidePKGoAfterTableChanged(5);
	}

	private void HandlePushShowCards(SC_SUBS_SHOW_LAST_CARD msg)
	{
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player != null)
		{
			player.PlayerShowCards(msg.cardList, true);
		}
	}

	private void OnAddChips(SC_SUBS_ADD_CHIPS msg)
	{
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player != null)
		{
			// addToJetton is shown as the player's new chip count. The wallet is updated only when
			// the chair is the local player's.
			player.SetPlayerCoinInfo(msg.addToJetton);
			AddMoveHistory(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_ADDCHIPS).Replace("{NAME}", player.GetUserName()).Replace("{MONEY}", msg.addToJetton.ToString()));
		}
		if (msg.iCharId == LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId())
		{
			LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.allPacketJetton);
		}
	}

	// Asks the last hand's report (subcmd 15): the answer fills the history page.
	private void SndCmdQueryReport()
	{
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, mGameID, (int)SUB_CMD.CS_SUBS_QUERY_REPORT, "{}");
	}

	private void OnQueryReport(SC_SUBS_QUERY_REPORT msg)
	{
		GameObject gameObject = UIManager.OpenPage(UIManager.S_HISTORYPAGE_GAME5, false);
		if (gameObject != null)
		{
			UIGame5HistoryPage component = gameObject.GetComponent<UIGame5HistoryPage>();
			if (component != null)
			{
				component.SetReport(msg.hisList);
			}
		}
	}

	private void OnChat(SC_SUBS_CHAT msg)
	{
		UIGame5Player player = GetPlayerByChair(msg.iCharId);
		if (player != null)
		{
			int seat = Array.IndexOf(mGame4PlayerArray, player);
			// The first argument is true for seats in the first half of the array. For example,
			// with 7 seats it is true for seats 0 to 3. Emoji sprites are passed only for type 1
			// messages.
			player.SetTalk(seat * 2 < mGame4PlayerArray.Length, msg.content, msg.type == 1 ? mEmojiSprites : null);
		}
	}

	private string GetBetHistoryText(string name, enBetState betState, long jetton)
	{
		// The enum name without its "enTPBetState_" prefix, followed by the amount only when it is
		// positive. A raise of 1000 reads as the name, "RAISE" and "1,000".
		return name + " " + betState.ToString().Replace("enTPBetState_", string.Empty) + (jetton > 0 ? " " + StringUtils.FormatBalanceStr(jetton) : string.Empty);
	}

	/// <summary>
	/// Returns the list itself, so anything added later also reaches a chat page that already holds
	/// it.
	/// </summary>
	public List<string> GetMoveHistory()
	{
		return moveHistory;
	}

	private void OnChatBtnClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
		GameObject gameObject = UIManager.OpenPage(UIManager.S_FIVEDRAGONS_CHAT, false);
		if (gameObject != null)
		{
			UIGame5ChatPage component = gameObject.GetComponent<UIGame5ChatPage>();
			if (component != null)
			{
				component.SetMoveHistory(moveHistory);
			}
		}
	}

	private void OnJackpotBtnClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
		if (mGame4BuyJackpot != null)
		{
			// Each click flips the panel between shown and hidden.
			mGame4BuyJackpot.gameObject.SetActive(!mGame4BuyJackpot.gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Add chips: the take-coin page in its add mode (open type 2) for the player's own chair.
	/// </summary>
	private void OnAddChipsBtnClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
		ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		GameObject gameObject = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
		if (gameObject != null && enter != null)
		{
			UITakeCoinPage component = gameObject.GetComponent<UITakeCoinPage>();
			if (component != null)
			{
				// The page is bounded by the wallet balance, the room's minimum and mMaxGold, and
				// it opens for the local chair.
				component.InitTakeCoinPage(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin, mFixRoomTexasInfoCache.minGold, mMaxGold, enter.gameid, mRoomID, 2, LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId(), true);
			}
		}
	}

	public bool IsAlreadyHaveSeat(int chair)
	{
		ClientProto.SC_CMD_ROOM_ENTER_body enter = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		// Reads the cached member list, which OnSitDownMessage keeps current.
		return enter != null && GetMemberByChair(enter.memberlist, chair) != null;
	}

	public void OpenWaitTip(bool open)
	{
		if (open)
		{
			UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		}
		else
		{
			UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
		}
	}

	public void ShowTipsPage(string text)
	{
		GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
		if (gameObject != null)
		{
			gameObject.GetComponent<UITipsPage>().OpenTipsPage(text, 1f);
		}
	}

	public int GetMyRoomCount()
	{
		return mMaxTableNum;
	}

	public long GetMinBuyIn()
	{
		// Gives 0 until room info has been cached.
		return mFixRoomTexasInfoCache != null ? mFixRoomTexasInfoCache.minGold : 0L;
	}

	public GameObject GetPositionWithIndex(int index)
	{
		return mPlayerFivePosition[index];
	}

	public GameObject GetPositionWithIndex7Player(int index)
	{
		return mPlayerSevenPosition[index];
	}
}
