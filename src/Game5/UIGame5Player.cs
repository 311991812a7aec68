/*
 * Drives one seat of the card table UI. It holds two UIGame5PlayerPoker views, one for Game mode
 * and one for Watch mode, and most public methods forward to whichever view mMode selects, usually
 * doing nothing when that view is null. Seating takes two steps: SetPlayerMode or
 * SetCurRoomForShow wipe the seat's identity and set the mode, then SetPlayerShowGameOrWatch or
 * SetPlayerSelfInfo branch on that mode to show the poker root for a member, or the invite or
 * sit-down root for an empty seat. The seat keeps a running turn chip total that bet-state calls
 * add to and PlayerChipMove hands to the chip pile animator. Placement on a five- or seven-seat
 * table comes from UIGame5Root slots and the seat's own anchors, and one static field, shared by
 * every seat, makes the pot text pulse once per sequence.
 */
using System.Collections.Generic;
using ClientProto;
using DG.Tweening;
using DominoProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
	/// <summary>
	/// One seat's component. Most forwarding methods do nothing when mMode is neither Game nor
	/// Watch. Several methods compare the two poker view fields by reference, so one object
	/// assigned to both is initialised only once.
	/// </summary>
	public class UIGame5Player : MonoBehaviour
	{
		/// <summary>
		/// Poker view that receives forwarded calls in Game mode. SetPlayerHisInfo and
		/// SetPlayerMyselfBuy use it in every mode.
		/// </summary>
		[SerializeField]
		private UIGame5PlayerPoker mUIGame4PlayerPokerGame;
		/// <summary>
		/// Poker view that receives forwarded calls in Watch mode. SetWatch, SetPlayer and the
		/// Game-mode seating branch hide it.
		/// </summary>
		[SerializeField]
		private UIGame5PlayerPoker mUIGame4PlayerPokerWatch;
		/// <summary>
		/// Shown while a member occupies the seat and hidden for an empty seat.
		/// GetImmediatePlayerIcon returns it.
		/// </summary>
		[SerializeField]
		private GameObject mPokerRootObj;
		/// <summary>
		/// Shown for an empty seat in Game mode. SetWatchShow, SetSitdownShow and HideGuideAni
		/// toggle it.
		/// </summary>
		[SerializeField]
		private GameObject mInviteRootObj;
		/// <summary>
		/// Shown for an empty seat in Watch mode through RefreshBuy. It must have a direct child
		/// named jiantou, which RefreshBuy looks up by name.
		/// </summary>
		[SerializeField]
		private GameObject mSitdownRootObj;
		[SerializeField]
		private Button mInviteButton;
		[SerializeField]
		private Button mSitdownButton;
		[SerializeField]
		private UIGame5Talk mTalk;
		/// <summary>
		/// Chip pile animator. OnReady, ClearPlayerChip, SetFinallyMoney, SetLastPlayerMoneyToPot
		/// and the positive-amount branches of SetWatch, SetPlayer and the bet-state methods call
		/// it without a null check, so those calls throw if it is unassigned.
		/// </summary>
		[SerializeField]
		private UIGame5PlayerChip mPlayerStartUpChip;
		/// <summary>
		/// Selects which poker view gets forwarded calls. Only SetPlayerMode and SetCurRoomForShow
		/// change it at run time, and each clears the seat's identity first.
		/// </summary>
		[SerializeField]
		private enPlayerMode mMode;
		/// <summary>
		/// Room id stored at seating time and passed to the take-coin page when the sit-down button
		/// is clicked.
		/// </summary>
		private string mRoomID;
		/// <summary>
		/// Running chip total for the current turn. EnterBetState and PlayerBetState add to it;
		/// SetTotalJetton and SetPlayerTotalMoney overwrite it; ClearTotalMoney, ClearTurnChip and
		/// RefreshAndInit zero it; PlayerChipMove zeroes it unless asked to keep it.
		/// </summary>
		private long mTurnAllChip;
		/// <summary>
		/// Last bet state stored as an int. The bet-state methods store an enBetState cast,
		/// SetBetState and SetPlayerFold store a raw value, and ResetBetState and PlayerRestart set
		/// it to 0.
		/// </summary>
		private int mBetState;
		/// <summary>
		/// Whether the seat takes part in the current hand. SetWatch, SetPlayer and RefreshAndInit
		/// clear it. SetFinallyMoney, SetLastPlayerMoneyToPot and ShowPlayerSelectAndCheck branch
		/// on it, and SetChips and SetPositionData receive it.
		/// </summary>
		[SerializeField]
		private bool mIsPlaying;

		/// <summary>
		/// When true, PlayerShowCards and ShowCardAction return before touching any view.
		/// PlayGaming, GameStart, StopTimerRun and ResetTimerRunState set it. In this class only
		/// the Game-mode branch of SetPlayerShowGameOrWatch and SetPlayerSelfInfo clears it.
		/// </summary>
		[SerializeField]
		private bool isPlayerFold;

		/// <summary>
		/// Anchor for this seat on a five-seat table. A null anchor makes the position setters
		/// deactivate the seat. The ring move also uses its position as the stop marker.
		/// </summary>
		[SerializeField]
		private Transform playerFivePosition;

		/// <summary>
		/// Anchor for this seat on a seven-seat table, used in the same way as the five-seat
		/// anchor.
		/// </summary>
		[SerializeField]
		private Transform playerSevenPosition;

		/// <summary>
		/// Coroutine handle that ClearChip and AfterOneGame stop when it is set.
		/// </summary>
		private Coroutine mPlayerMoveCor;

		/// <summary>
		/// Chair index, -1 until a seating call stores one. It goes to the take-coin page and to
		/// IsBanker.
		/// </summary>
		private int mChairID = -1;
		/// <summary>
		/// Member id. An empty value marks the seat as free for StartFreeSeatTimeCount, and only
		/// RefreshAndInit empties it again after a member is set.
		/// </summary>
		private string mID = string.Empty;
		private string mName = string.Empty;

		/// <summary>
		/// Table size recorded by the position setters. Only 5 and 7 place the seat; any other
		/// value is logged and the position is left unchanged.
		/// </summary>
		private int mCurRoomCount = -1;

		/// <summary>
		/// Slot index recorded by the position setters. -1 means the seat's own anchor, and the
		/// ring move methods return at once for any negative value.
		/// </summary>
		private int mCurPosition = -1;
		/// <summary>
		/// Total time budget for a ring move, split evenly over every slot in the route. With 4
		/// slots each step gets 0.5 / 4 = 0.125 s; only 3 steps actually play, so the move takes
		/// 0.375 s.
		/// </summary>
		private float PLAYER_MOVE_TIME = 0.5f;

		/// <summary>
		/// Reads and writes the same field as IsFold.
		/// </summary>
		public bool IsPlayerFold
		{
			get
			{
				return isPlayerFold;
			}

			set
			{
				isPlayerFold = value;
			}
		}

		public bool IsFold
		{
			get
			{
				return isPlayerFold;
			}

			set
			{
				isPlayerFold = value;
			}
		}

		/// <summary>
		/// True only in Game mode and when the GameObject's name exactly equals the literal, so
		/// renaming the seat object in the scene changes the result. IsSelfPlayer runs the same
		/// test.
		/// </summary>
		public bool IsGamePlayer
		{
			get
			{
				return mMode == enPlayerMode.enPlayerMode_Game && base.gameObject.name == "PlayerInfo_0 (0)";
			}
		}

		public bool IsSelfPlayer
		{
			get
			{
				return mMode == enPlayerMode.enPlayerMode_Game && base.gameObject.name == "PlayerInfo_0 (0)";
			}
		}

		/// <summary>
		/// Returns the chair index, the same value as ChairID.
		/// </summary>
		public int SelfArry
		{
			get
			{
				return mChairID;
			}
		}

		public int ChairID
		{
			get
			{
				return mChairID;
			}
		}

		/// <summary>
		/// Removes the listeners that OnEnable adds, so repeated enable and disable cycles never
		/// leave a button with stacked duplicate handlers.
		/// </summary>
		void OnDisable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.RemoveListener(OnClickInviteButton);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.RemoveListener(OnClickSitdownButton);
			}
		}

		/// <summary>
		/// Forwards a talk index and type to the current mode's view; the Watch branch folds its
		/// null check into the same condition. ShowTalk does the same thing.
		/// </summary>
		public void ShowPlayerTalk(int index,int type)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowTalk(index,type);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ShowTalk(index,type);
			}
		}

		void OnEnable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.AddListener(OnClickInviteButton);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.AddListener(OnClickSitdownButton);
			}
		}

		/// <summary>
		/// Places the seat. With count -1 the table size comes from the root, otherwise from count.
		/// With pos -1 the seat goes to its own anchor, otherwise to the root's slot pos. For
		/// example, count 7 and pos 3 move it to GetPositionWithIndex7Player(3). mCurPosition is
		/// stored even when the size is unknown. SetPosition does the same thing.
		/// </summary>
		public void SetPlayerPosition(int pos = -1, int count = -1)
		{
			// Recorded before the switch so that the ring move and the chip replay later read the
			// same size.
			mCurRoomCount = count == -1 ? UIGame5Root.GetInstance().GetMyRoomCount() : count;
			mCurPosition = pos;
			switch (mCurRoomCount)
			{
				case 5:
					// A seat without an anchor for this table size is deactivated rather than
					// placed.
					if (playerFivePosition == null)
					{
						gameObject.SetActive(false);
						break;
					}
					transform.position = pos == -1 ? playerFivePosition.position : UIGame5Root.GetInstance().GetPositionWithIndex(pos).transform.position;
					break;
				case 7:
					if (playerSevenPosition == null)
					{
						gameObject.SetActive(false);
						break;
					}
					transform.position = pos == -1 ? playerSevenPosition.position : UIGame5Root.GetInstance().GetPositionWithIndex7Player(pos).transform.position;
					break;
				default:
					// Unknown sizes only log; the own-anchor block below still runs with that
					// size.
					Debug.LogError("error player postion count :" + mCurRoomCount);
					break;
			}
			//自己位置
			if (pos == -1)
			{
				// Only a seat placed at its own anchor replays the chip layout and passes the
				// table size and current playing flag to both views. Slot-placed seats get this
				// from OnRePosMoveComplete after a ring move.
				if (mPlayerStartUpChip != null)
				{
					mPlayerStartUpChip.Replay(mCurRoomCount);
				}
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetPositionData(mCurRoomCount,mIsPlaying);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetPositionData(mCurRoomCount,mIsPlaying);
				}
			}
		}

		void Start()
		{

		}

		/// <summary>
		/// Swaps the empty-seat prompt. True replaces a visible invite root with the sit-down root
		/// via RefreshBuy; false replaces a visible sit-down root with the invite root. Each swap
		/// happens only from the currently visible state, so a second identical call does nothing.
		/// SetSitdownShow does the same thing.
		/// </summary>
		public void SetWatchShow(bool isShow)
		{
			if (isShow)
			{
				if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
				{
					mInviteRootObj.gameObject.SetActive(false);
					if (mSitdownRootObj != null)
					{
						RefreshBuy();
					}
				}
			}
			else
			{
				if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
				{
					mSitdownRootObj.gameObject.SetActive(false);
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(true);
					}
				}
			}
		}

		public string GetUserID()
		{
			return mID;
		}

		public void SetTexasTypeForShow(bool isTexas)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetTexasTypeForShow(isTexas);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetTexasTypeForShow(isTexas);
				}
			}
		}

		/// <summary>
		/// Handles the sit-down click. The room's fixRoomPrivate JSON gives minGold and maxGold.
		/// With coins below minGold, a tip is shown and nothing else happens. Otherwise the
		/// take-coin page opens with the account's coins, the limits, game id, room id and chair,
		/// and the seat number is parsed from the object name into the root.
		/// </summary>
		private void OnClickSitdownButton()
		{
			SC_CMD_ROOM_ENTER_body enter_body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
			FixRoomTexasInfo fix_room_data = JsonUtility.FromJson<FixRoomTexasInfo>(enter_body.roomInfo.fixRoomPrivate);
			// Equal coins pass: with minGold 1000, a balance of 1000 proceeds and 999 shows the
			// tip.
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < fix_room_data.minGold)
			{
				UIGame5Root.GetInstance().ShowTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH));
				return;
			}
			Debug.Log("坐下:" + mChairID);
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			long nCheckInMoney = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
			// The page and its component are each checked, so a missing page skips its setup but
			// the seat number below is still parsed.
			GameObject take_coin_obj = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
			if (take_coin_obj != null)
			{
				UITakeCoinPage take_coin_page = take_coin_obj.GetComponent<UITakeCoinPage>();
				if (take_coin_page != null)
				{
					take_coin_page.InitTakeCoinPage(nCheckInMoney, fix_room_data.minGold, fix_room_data.maxGold, enter_body.gameid, mRoomID, 1, mChairID, true);
				}
			}
			// Takes the text after the last space and drops the parentheses, so "PlayerInfo_0 (3)"
			// becomes "3" and mCurSitNum becomes 3. If parsing fails, TryParse still writes 0 into
			// the out field.
			if(int.TryParse(gameObject.name.Substring(gameObject.name.LastIndexOf(' ') + 1).Replace("(",string.Empty).Replace(")",string.Empty), out UIGame5Root.GetInstance().mCurSitNum))
			{
				print("cur Click is " + UIGame5Root.GetInstance().mCurSitNum);
			}
		}

		/// <summary>
		/// True only when this GameObject is active by its own flag, ignoring its parents, and
		/// mIsPlaying is set. IsPlayerPlaying does the same thing.
		/// </summary>
		public bool IsPlayer()
		{
			bool bIsPlayer = false;
			if (gameObject.activeSelf && mIsPlaying)
			{
				bIsPlayer = true;
			}
			return bIsPlayer;
		}

		public void SetIsPlaying(bool isPlaying)
		{
			mIsPlaying = isPlaying;
		}

		/// <summary>
		/// Turns the seat into an empty seat. It hides the poker root, shows the invite root in
		/// Game mode or the sit-down root in Watch mode, clears both views, and wipes identity,
		/// turn chips and playing state. It then plays a chip move for the passed amount and
		/// reinitialises and hides the views. SetPlayer does the same thing.
		/// </summary>
		public void SetWatch(long turnAllChip)
		{
			mIsPlaying = false;
			if (mPokerRootObj != null)
			{
				mPokerRootObj.gameObject.SetActive(false);
			}
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					RefreshBuy();
				}
			}
			// The views are cleared before RefreshAndInit resets the fields.
			ClearPlayerShow();
			RefreshAndInit();
			Debug.LogError("iTurnJetton:" + turnAllChip);
			// Uses the argument, since RefreshAndInit has just set mTurnAllChip to 0.
			if (turnAllChip > 0)
			{
				mPlayerStartUpChip.PlayMoveAnim(Op.FOLD, turnAllChip, true);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.InitPlayer();
			}
			// Skips the second InitPlayer when both fields refer to the same view.
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
			{
				mUIGame4PlayerPokerGame.InitPlayer();
			}
			// The watch view is hidden last, after its InitPlayer call.
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// mTalk is used without a null check. PlayerTalk does the same thing.
		/// </summary>
		public void SetTalk(bool isLeft, string content, Sprite[] sprites)
		{
			mTalk.SetTalk(isLeft, content, sprites);
		}

		/// <summary>
		/// DOTween.Kill by id is global, so this stops the ring moves of every seat whose position
		/// is 0 through 6, not only this one's. Ids beyond Move6 are not covered. KillPlayerMove
		/// does the same thing.
		/// </summary>
		public void StopPlayerMove()
		{
			DOTween.Kill("Move1");
			DOTween.Kill("Move2");
			DOTween.Kill("Move3");
			DOTween.Kill("Move4");
			DOTween.Kill("Move5");
			DOTween.Kill("Move6");
			DOTween.Kill("Move0");
		}

		/// <summary>
		/// Forwards the opened hand cards and the last flag to the current mode's view.
		/// ShowCardAnimation does the same thing.
		/// </summary>
		public void PlayerShowCardAnimation(int[] handcards, bool last)
		{
			// Only logs when the two view fields refer to different objects; the cards are shown
			// in either case.
			if (IsPlayerWantToOrMaybeLeave())
			{
				Debug.LogError("该Player是0的玩家:" + mChairID + ":" + mID + ":");
			}

			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowOpenCard(handcards, last);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ShowOpenCard(handcards, last);
				}
			}
		}

		/// <summary>
		/// Resets the chip pile with Init(true) at the ready step.
		/// </summary>
		public void OnReady()
		{
			mPlayerStartUpChip.Init(true);
		}

		/// <summary>
		/// Starts the turn clock on the current mode's view.
		/// </summary>
		public void OnTurnStart()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowTimeClock();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ShowTimeClock();
				}
			}
		}

		/// <summary>
		/// Clears id, name, turn chips and playing state before switching mode and activity, so no
		/// earlier occupant survives a mode change. The roots stay as they are until a seating call
		/// or SetWatch redraws them. SetCurRoomForShow does the same thing.
		/// </summary>
		public void SetPlayerMode(enPlayerMode mode, bool isActive)
		{
			RefreshAndInit();
			mMode = mode;
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// Reinitialises the current mode's view and marks the seat folded, which blocks card
		/// showing until a Game-mode seating clears the flag. Nothing happens when that view is
		/// null. GameStart does the same thing.
		/// </summary>
		public void PlayGaming()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.InitPlayer();
					IsPlayerFold = true;
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.InitPlayer();
					IsPlayerFold = true;
				}
			}
		}

		/// <summary>
		/// Resets the chip pile, reinitialises each distinct non-null view, stops the coroutine if
		/// one is held and clears both views' display. Seating calls this first, so a reseated seat
		/// starts blank. AfterOneGame does the same thing.
		/// </summary>
		public void ClearChip()
		{
			ClearPlayerChip();
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.InitPlayer();
			}
			// The reference check keeps a view shared by both fields from being initialised twice.
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.InitPlayer();
			}
			if (mPlayerMoveCor != null)
			{
				StopCoroutine(mPlayerMoveCor);
			}
			ClearPlayerShow();
		}

		public void AfterOneGame()
		{
			ClearPlayerChip();
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.InitPlayer();
			}
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.InitPlayer();
			}
			if (mPlayerMoveCor != null)
			{
				StopCoroutine(mPlayerMoveCor);
			}
			ClearPlayerShow();
		}

		public void SetPlayerIsplaying(bool isPlaying)
		{
			mIsPlaying = isPlaying;
		}

		/// <summary>
		/// Resets only the chip pile; the views and turn total are untouched.
		/// </summary>
		public void ClearPlayerChip()
		{
			mPlayerStartUpChip.Init(true);
		}

		/// <summary>
		/// Acts only in Watch mode and calls the watch view without a null check.
		/// SetPlayerBuyTxtObjShow does the same thing.
		/// </summary>
		public void ShowWatchBuyTxt(int buyMoney)
		{
			if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				mUIGame4PlayerPokerWatch.SetLastNum(buyMoney);
			}
		}

		/// <summary>
		/// Tweens the seat around the table. The route starts at mCurPosition, runs to the last
		/// slot, wraps to slot 0 and stops after the slot whose position equals this seat's anchor.
		/// With 5 seats, position 3 and the anchor at slot 0, the route is 3, 4, 0.
		/// PlayerStopingFlashMove does the same thing.
		/// </summary>
		public void PlayerShowRePosAnim()
		{
			if (mCurPosition < 0)
			{
				return;
			}
			List<Transform> rootList = new List<Transform>();
			bool haveSpecial = false;
			// The first loop covers the current slot up to the end of the table; haveSpecial stops
			// it once the anchor slot has been added.
			for (int i = mCurPosition; i < mCurRoomCount && haveSpecial == false; i++)
			{
				rootList.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPositionWithIndex(i).transform : UIGame5Root.GetInstance().GetPositionWithIndex7Player(i).transform);
				if (rootList[rootList.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
				{
					haveSpecial = true;
				}
			}

			// The wrap-around loop runs only when the first loop did not reach the anchor. If the
			// anchor matches no slot, the route holds every slot once: from position 2 on five
			// seats it is 2, 3, 4, 0, 1.
			for (int i = 0; i < mCurPosition && haveSpecial == false; i++)
			{
				rootList.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPositionWithIndex(i).transform : UIGame5Root.GetInstance().GetPositionWithIndex7Player(i).transform);
				if (rootList[rootList.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
				{
					haveSpecial = true;
				}
			}

			// A single-slot route, where the current slot is the anchor, plays no move.
			if (rootList.Count > 1)
			{
				//开始显示1-2的Move
				var time = PLAYER_MOVE_TIME / rootList.Count;
				// The id "Move" plus the starting position is what StopPlayerMove and
				// KillPlayerMove kill.
				var seq = DOTween.Sequence();
				seq.SetId("Move" + mCurPosition);
				// Entry 0 is the starting slot, so the first step goes to entry 1. Append returns
				// the sequence itself, so OnComplete sets the sequence's completion callback here.
				seq.Append(transform.DOMove(rootList[1].position, time).SetEase(Ease.Linear)).OnComplete(OnRePosMoveComplete);

				if (rootList.Count > 2)
				{
					// Each further OnComplete replaces the sequence's callback, so with more than
					// two slots only the last lambda runs, and its myLast is true. It does the
					// same work as OnRePosMoveComplete.
					for (var i = 2; i < rootList.Count; i++)
					{
						// The loop variable is copied so that each lambda keeps its own index.
						var myI = i;
						var myLast = myI == rootList.Count - 1;
						seq.Append(transform.DOMove(rootList[myI].position, time).SetEase(Ease.Linear)).OnComplete(() =>
						{
							if (myLast)
							{
								if (mPlayerStartUpChip != null)
								{
									mPlayerStartUpChip.Replay(mCurRoomCount);
								}
								if (mUIGame4PlayerPokerGame != null)
								{
									mUIGame4PlayerPokerGame.SetPositionData(mCurRoomCount, false);
								}
								if (mUIGame4PlayerPokerWatch != null)
								{
									mUIGame4PlayerPokerWatch.SetPositionData(mCurRoomCount, false);
								}
							}
						});
					}
				}
			}
			rootList.Clear();
			rootList = null;
		}

		/// <summary>
		/// Runs after a ring move: it replays the chip layout for the table size and passes false
		/// as the playing flag to both views.
		/// </summary>
		private void OnRePosMoveComplete()
		{
			if (mPlayerStartUpChip != null)
			{
				mPlayerStartUpChip.Replay(mCurRoomCount);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.SetPositionData(mCurRoomCount, false);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetPositionData(mCurRoomCount, false);
			}
		}

		/// <summary>
		/// Hides the current mode's timer and marks the seat folded, unlike OnTurnEnd, which only
		/// hides the timer. ResetTimerRunState does the same thing.
		/// </summary>
		public void StopTimerRun()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.HideTimer();
					IsPlayerFold = true;
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.HideTimer();
					IsPlayerFold = true;
				}
			}
		}

		public bool GetIsPlaying()
		{
			return mIsPlaying;
		}

		/// <summary>
		/// Clears the display of both views regardless of mode. ClearShow does the same thing.
		/// </summary>
		public void ClearPlayerShow()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.ClearShow();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ClearShow();
			}
		}

		/// <summary>
		/// Returns false in every case. IsPlayerOffline does the same thing.
		/// </summary>
		public bool IsPlayerLeave()
		{
			return false;
		}

		public void KillPlayerMove()
		{
			DOTween.Kill("Move1");
			DOTween.Kill("Move2");
			DOTween.Kill("Move3");
			DOTween.Kill("Move4");
			DOTween.Kill("Move5");
			DOTween.Kill("Move6");
			DOTween.Kill("Move0");
		}

		/// <summary>
		/// Sends a chip count, the playing flag and the extra flag to the current mode's view.
		/// SetPlayerCoinInfo does the same thing.
		/// </summary>
		public void SetWatchCoinBuyIn(long coinBuyIn, bool flag = false)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetChips(coinBuyIn, mIsPlaying, flag);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetChips(coinBuyIn, mIsPlaying, flag);
				}
			}
		}

		public void ShowTalk(int index, int type)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowTalk(index, type);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ShowTalk(index, type);
			}
		}

		/// <summary>
		/// Returns the current view's send-card animation, or null when the view is missing or the
		/// mode is neither value. GetCardPointAnimation does the same thing.
		/// </summary>
		public UIGame5SendCardAnimation GetCardAnimation()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetSendCardAnimation();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the current view's poker transform, or null. GetStartPokerTrans does the same
		/// thing.
		/// </summary>
		public Transform GetPokerTrans()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetPokerTransform();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetPokerTransform();
				}
			}
			return null;
		}

		public UIGame5SendCardAnimation GetCardPointAnimation()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetSendCardAnimation();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
				}
			}
			return null;
		}

		public void SetBetState(int betState)
		{
			mBetState = betState;
		}

		/// <summary>
		/// Resets the seat in the same way as SetWatch, with the buy-in amount driving the chip
		/// move.
		/// </summary>
		public void SetPlayer(long playerBuyIn)
		{
			mIsPlaying = false;
			if (mPokerRootObj != null)
			{
				mPokerRootObj.gameObject.SetActive(false);
			}
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					RefreshBuy();
				}
			}
			ClearPlayerShow();
			RefreshAndInit();
			Debug.LogError("iTurnJetton:" + playerBuyIn);
			if (playerBuyIn > 0)
			{
				mPlayerStartUpChip.PlayMoveAnim(Op.FOLD, playerBuyIn, true);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.InitPlayer();
			}
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
			{
				mUIGame4PlayerPokerGame.InitPlayer();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
		}

		public void ShowCardAnimation(int[] handcards, bool last)
		{
			if (IsPlayerWantToOrMaybeLeave())
			{
				Debug.LogError("该Player是0的玩家:" + mChairID + ":" + mID + ":");
			}

			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowOpenCard(handcards, last);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ShowOpenCard(handcards, last);
				}
			}
		}

		/// <summary>
		/// Shows hand cards with the last-show flag, wait time and fire flag. Folded seats return
		/// before any view is touched, and the views are called without a null check. The turn
		/// argument is not forwarded. ShowCardAction does the same thing.
		/// </summary>
		public void PlayerShowCards(int[] cards, bool lastShow = false, float waitTime = 0f, bool isFire = false, int turn = -1)
		{
			// The inverse test of the card-animation methods: this one logs when the two view
			// fields refer to the same object.
			if (!IsPlayerWantToOrMaybeLeave())
			{
				Debug.LogError("该Player不是0的玩家:" + mChairID + ":" + mID + ":");
			}
			if (IsPlayerFold)
			{
				return;
			}
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				mUIGame4PlayerPokerGame.ShowHanldeCard(cards, lastShow, waitTime, isFire);
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				mUIGame4PlayerPokerWatch.ShowHanldeCard(cards, lastShow, waitTime, isFire);
			}
		}

		/// <summary>
		/// Acts only when a turn total exists, with either sign, and then settles it with ignoreImg
		/// set to true. SetSpecialLastMoney does the same thing.
		/// </summary>
		public void SetSpecialFinallyMoney(UIGame5PlayerChip.enFinallyType type)
		{
			if (mTurnAllChip != 0)
			{
				SetFinallyMoney(type, true);
			}
		}

		/// <summary>
		/// Cancels the all-in display on the current mode's view. ExcuteAllIn does the same thing.
		/// </summary>
		public void OnWinLosed()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.CancelAllIn();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.CancelAllIn();
				}
			}
		}

		/// <summary>
		/// With isMove set, returns the tween that the current view builds toward root, or null.
		/// Otherwise both views get a clear request with a null root and the method returns null.
		/// RePosition does the same thing.
		/// </summary>
		public Tween MovePosition(bool isMove,Transform root,bool disFirst = false)
		{
			if (isMove)
			{
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						return mUIGame4PlayerPokerGame.ChangeZhuangImageState(true,root,disFirst);
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch)
				{
					if (mUIGame4PlayerPokerWatch != null)
					{
						return mUIGame4PlayerPokerWatch.ChangeZhuangImageState(true, root, disFirst);
					}
				}
			}
			else
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ChangeZhuangImageState(false, null, false);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ChangeZhuangImageState(false, null, false);
				}
			}
			return null;
		}

		public void SetPlayerBuyTxtObjShow(int buyMoney)
		{
			if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				mUIGame4PlayerPokerWatch.SetLastNum(buyMoney);
			}
		}

		public void ClearShow()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.ClearShow();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ClearShow();
			}
		}

		public bool IsPlayerOffline()
		{
			return false;
		}

		/// <summary>
		/// Seats a member or clears the seat. It stores chair and room and runs ClearChip. A member
		/// sets id and name, shows the poker root, hides both prompts, activates the current mode's
		/// view and hands the member to it. A null member hides everything and shows the mode's
		/// prompt, but leaves mID and mName as they were. SetPlayerSelfInfo does the same thing.
		/// </summary>
		public void SetPlayerShowGameOrWatch(RoomMember roomMember, int playerArray, string roomID)
		{
			mChairID = playerArray;
			mRoomID = roomID;
			ClearChip();
			if (roomMember != null)
			{
				mID =roomMember.id;
				mName = roomMember.name;
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				// Only the Game branch clears the fold flag; a Watch seat keeps its previous fold
				// state.
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(true);
						mUIGame4PlayerPokerGame.SetRoomMember(roomMember);
						IsPlayerFold = false;
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
						mUIGame4PlayerPokerWatch.SetRoomMember(roomMember);
					}
				}
			}
			else
			{
				// For an empty seat both views are hidden in every mode; only the prompt depends
				// on the mode.
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(false);
				}
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.gameObject.SetActive(false);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
				}
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(true);
					}
					if (mSitdownRootObj != null)
					{
						mSitdownRootObj.gameObject.SetActive(false);
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch)
				{
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(false);
					}
					if (mSitdownRootObj != null)
					{
						RefreshBuy();
					}
				}
			}
		}

		/// <summary>
		/// Passes the comparison result and high cards to the current view's mask update.
		/// UpdateHiddenCards does the same thing.
		/// </summary>
		public void UpdateCmpPlayerInfo(CmpPlayer cmpPlayer, int[] highHandCards)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ChangeOpenPokerMaskState(cmpPlayer, highHandCards);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ChangeOpenPokerMaskState(cmpPlayer, highHandCards);
				}
			}
		}

		/// <summary>
		/// Runs ChangeCardAndShowLast on the current send-card animation, if there is one.
		/// PlayerShowFirst makes the same call.
		/// </summary>
		public void PlayerShowLast()
		{
			UIGame5SendCardAnimation cardAni = GetCardPointAnimation();
			if (cardAni != null)
			{
				cardAni.ChangeCardAndShowLast();
			}
		}

		public string GetUserName()
		{
			return mName;
		}

		/// <summary>
		/// Returns the member id, the same value as GetUserID, not the stored room id.
		/// </summary>
		public string GetPlayerRoomID()
		{
			return mID;
		}

		/// <summary>
		/// Returns the same stored name as GetUserName.
		/// </summary>
		public string GetRealName()
		{
			return mName;
		}

		public Transform GetStartPokerTrans()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetPokerTransform();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetPokerTransform();
				}
			}
			return null;
		}

		/// <summary>
		/// Resets the card state only when the game view is active and IsGamePlayer passes its name
		/// test. ResetSelfPoker does the same thing.
		/// </summary>
		public void ResetWatchOrGame()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && IsGamePlayer)
			{
				mUIGame4PlayerPokerGame.ResetCardState();
			}
		}

		/// <summary>
		/// Shows the sit-down root and toggles its jiantou child by coins against twice the root's
		/// minimum buy-in. With a minimum of 500, 999 coins hide the child and 1000 show it. The
		/// button is enabled in both branches. RefreshSitButton does the same thing.
		/// </summary>
		public void RefreshBuy()
		{
			if (mSitdownRootObj != null)
			{
				mSitdownRootObj.gameObject.SetActive(true);

				//最小带入*2
				if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame5Root.GetInstance().GetMinBuyIn()*2)
				{
					mSitdownButton.enabled = true;
					// Transform.Find searches only direct children by name; a missing child
					// returns null and this line throws.
					mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(false);
				}
				else
				{
					mSitdownButton.enabled = true;
					mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(true);
				}
			}
		}

		public bool IsPlayerPlaying()
		{
			bool bIsPlayer = false;
			if (gameObject.activeSelf && mIsPlaying)
			{
				bIsPlayer = true;
			}
			return bIsPlayer;
		}

		/// <summary>
		/// Sets the remaining chip number on the current view with the flag true. PlayerBuyIn does
		/// the same thing.
		/// </summary>
		public void PlayerReBuy(long coinBuyIn)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetLastNum(coinBuyIn, true);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetLastNum(coinBuyIn, true);
				}
			}
		}

		/// <summary>
		/// Returns the current view's chips, or 0 when there is no view for the mode.
		/// GetPlayerMoney does the same thing.
		/// </summary>
		public long GetPlayerSelfMoney()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetChips();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetChips();
				}
			}
			return 0L;
		}

		/// <summary>
		/// Acts only in Game mode and when the two view fields differ; the game view is then called
		/// without a null check. ExcuteTimerCount does the same thing.
		/// </summary>
		public void ExcuteDouble(string checkString,float pushTime = -1)
		{
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch && mMode == enPlayerMode.enPlayerMode_Game)
			{
				mUIGame4PlayerPokerGame.SetTimerCount(checkString,pushTime);
			}
		}

		/// <summary>
		/// Records a bet. A positive amount animates the chip pile directly only when neither view
		/// is active. The amount is always added to the turn total, so bets of 100 and 200 leave
		/// 300, and the running total goes to SetChipsBg. PlayerBetState does the same thing.
		/// </summary>
		public void EnterBetState(enBetState betState, long allTimeChip, bool tag = false)
		{
			bool bFlag = true;
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				bFlag = false;
			}
			if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				bFlag = false;
			}
			if (bFlag && allTimeChip > 0)
			{
				mPlayerStartUpChip.PlayMoveAnim(Op.FOLD, allTimeChip, false);
			}
			Debug.LogError("AddTurnChip：" + allTimeChip);
			// Added without a sign check, so a negative amount lowers the total.
			mTurnAllChip += allTimeChip;
			mBetState = (int)betState;
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetChipsBg(betState, mTurnAllChip, tag);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetChipsBg(betState, mTurnAllChip, tag);
				}
			}
		}

		public void ResetBetState()
		{
			mBetState = 0;
		}

		/// <summary>
		/// Plays the click sound and logs; nothing else happens here.
		/// </summary>
		private void OnClickInviteButton()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			Debug.Log("邀请好友");
		}

		/// <summary>
		/// Forwards tag to SetTexasTypeForShow on the current view, the same call as
		/// SetTexasTypeForShow.
		/// </summary>
		public void ShowBetRoot(bool tag)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetTexasTypeForShow(tag);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetTexasTypeForShow(tag);
				}
			}
		}

		/// <summary>
		/// Runs RealChangeCardAndShowLast on the current send-card animation, if there is one.
		/// PlayerSendFiveCard does the same thing.
		/// </summary>
		public void PlayerShowFive()
		{
			UIGame5SendCardAnimation cardAni = GetCardPointAnimation();
			if (cardAni != null)
			{
				cardAni.RealChangeCardAndShowLast();
			}
		}

		public long GetTotalChip()
		{
			return mTurnAllChip;
		}

		/// <summary>
		/// Hides the current timer without changing the fold flag.
		/// </summary>
		public void OnTurnEnd()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.HideTimer();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.HideTimer();
				}
			}
		}

		/// <summary>
		/// Starts the deal animation. The last argument is true in Game mode and false in Watch
		/// mode, and neither view is null-checked. PlayerSendCard does the same thing.
		/// </summary>
		public void SendCard(float maxWaitTime = 0,int posIndex = 0)
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					mUIGame4PlayerPokerGame.DoubleStartAnim(maxWaitTime, posIndex, true, true);
					break;
				case enPlayerMode.enPlayerMode_Watch:
					mUIGame4PlayerPokerWatch.DoubleStartAnim(maxWaitTime, posIndex, true, false);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Cancels delayed chip displays on both views and clears the chip pile. OnBuyin does the
		/// same thing.
		/// </summary>
		public void ClearAllPlayerShowChips()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.CancelChipDelay();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.CancelChipDelay();
			}
			if (mPlayerStartUpChip != null)
			{
				mPlayerStartUpChip.ClearInfo();
			}
		}

		public void PlayerBuyIn(long coinBuyIn)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetLastNum(coinBuyIn, true);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetLastNum(coinBuyIn, true);
				}
			}
		}

		public void SetSitdownShow(bool isShow)
		{
			if (isShow)
			{
				if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
				{
					mInviteRootObj.gameObject.SetActive(false);
					if (mSitdownRootObj != null)
					{
						RefreshBuy();
					}
				}
			}
			else
			{
				if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
				{
					mSitdownRootObj.gameObject.SetActive(false);
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(true);
					}
				}
			}
		}

		public void SetPosition(int pos = -1, int count =-1)
		{
			mCurRoomCount = count == -1 ? UIGame5Root.GetInstance().GetMyRoomCount() : count;
			mCurPosition = pos;
			switch (mCurRoomCount)
			{
				//五人桌
				case 5:
					if (playerFivePosition == null)
					{
						gameObject.SetActive(false);
						break;
					}
					transform.position = pos == -1 ? playerFivePosition.position : UIGame5Root.GetInstance().GetPositionWithIndex(pos).transform.position;
					break;
				//七人桌
				case 7:
					if (playerSevenPosition == null)
					{
						gameObject.SetActive(false);
						break;
					}
					transform.position = pos == -1 ? playerSevenPosition.position : UIGame5Root.GetInstance().GetPositionWithIndex7Player(pos).transform.position;
					break;
				default:
					Debug.LogError("error player postion count :" + mCurRoomCount);
					break;
			}
			//自己位置
			if (pos == -1)
			{
				if (mPlayerStartUpChip != null)
				{
					mPlayerStartUpChip.Replay(mCurRoomCount);
				}
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetPositionData(mCurRoomCount, mIsPlaying);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetPositionData(mCurRoomCount, mIsPlaying);
				}
			}
		}

		/// <summary>
		/// Applies saved member data to the game view in every mode: the watch view is hidden and
		/// the game view shown. A set record shows the occupied look and hands over the data with
		/// both flags; an unset record shows the invite prompt and calls CloseHis. The game view is
		/// used without a null check. SetPlayerMyselfBuy does the same thing.
		/// </summary>
		public void SetPlayerHisInfo(hisMemberInfo myselfBuyIn, bool bMoveAfter, bool bReback = true)
		{
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (myselfBuyIn.bIsSet)
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.SetHisInitData(myselfBuyIn, bMoveAfter, bReback);
			}
			else
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(false);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.CloseHis();
			}
		}

		public void RefreshSitButton()
		{
			if (mSitdownRootObj != null)
			{
				mSitdownRootObj.gameObject.SetActive(true);

				//最小带入*2
				if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame5Root.GetInstance().GetMinBuyIn() * 2)
				{
					mSitdownButton.enabled = true;
					mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(false);
				}
				else
				{
					mSitdownButton.enabled = true;
					mSitdownRootObj.transform.Find("jiantou").gameObject.SetActive(true);
				}
			}
		}

		public void OnBuyin()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.CancelChipDelay();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.CancelChipDelay();
			}
			if (mPlayerStartUpChip != null)
			{
				mPlayerStartUpChip.ClearInfo();
			}
		}

		/// <summary>
		/// For a seat outside the hand, settles the pile itself with zero, but only when its local
		/// y scale is exactly 1, then returns. Playing seats settle through the current view.
		/// SetFinallyMoney does the same thing.
		/// </summary>
		public void SetLastPlayerMoneyToPot(UIGame5PlayerChip.enFinallyType type, bool ignoreImg = false)
		{
			if (!mIsPlaying)
			{
				// The comparison is exact, so a pile still scaling, say at 0.98, is skipped.
				if (mPlayerStartUpChip.transform.localScale.y == 1)
				{
					mPlayerStartUpChip.SetFinallyMoney(false, 0, type, ignoreImg);
				}
				return;
			}
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetFinallyTotalMoney(type, ignoreImg);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetFinallyTotalMoney(type, ignoreImg);
				}
			}
		}

		public void SetSpecialLastMoney(UIGame5PlayerChip.enFinallyType type)
		{
			if (mTurnAllChip != 0)
			{
				SetFinallyMoney(type, true);
			}
		}

		/// <summary>
		/// Drops serialized and coroutine references when the component is destroyed.
		/// </summary>
		private void OnDestroy()
		{
			mUIGame4PlayerPokerGame = null;
			mUIGame4PlayerPokerWatch = null;
			mPokerRootObj = null;
			mInviteRootObj = null;
			mSitdownRootObj = null;
			mInviteButton = null;
			mSitdownButton = null;
			mPlayerMoveCor = null;
		}

		public void ExcuteAllIn()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.CancelAllIn();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.CancelAllIn();
				}
			}
		}

		public void SetFinallyMoney(UIGame5PlayerChip.enFinallyType type, bool ignoreImg = false)
		{
			if (!mIsPlaying)
			{
				if (mPlayerStartUpChip.transform.localScale.y == 1)
				{
					mPlayerStartUpChip.SetFinallyMoney(false, 0, type, ignoreImg);
				}
				return;
			}

			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.SetFinallyTotalMoney(type, ignoreImg);
					}
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.SetFinallyTotalMoney(type, ignoreImg);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Overwrites the turn total, unlike the bet-state methods, which add to it.
		/// SetPlayerTotalMoney does the same thing.
		/// </summary>
		public void SetTotalJetton(long allTimeChip)
		{
			Debug.LogError("SetTurnChip：" + allTimeChip);
			mTurnAllChip = allTimeChip;
		}

		public Tween RePosition(bool isMove, Transform root, bool disFirst = false)
		{
			if (isMove)
			{
				switch (mMode)
				{
					case enPlayerMode.enPlayerMode_Game:
						if (mUIGame4PlayerPokerGame != null)
						{
							return mUIGame4PlayerPokerGame.ChangeZhuangImageState(true, root, disFirst);
						}
						break;
					case enPlayerMode.enPlayerMode_Watch:
						if (mUIGame4PlayerPokerWatch != null)
						{
							return mUIGame4PlayerPokerWatch.ChangeZhuangImageState(true, root, disFirst);
						}
						break;
					default:
						break;
				}
			}
			else
			{
				if (mUIGame4PlayerPokerGame != null)
					mUIGame4PlayerPokerGame.ChangeZhuangImageState(false, null, false);
				if (mUIGame4PlayerPokerWatch != null)
					mUIGame4PlayerPokerWatch.ChangeZhuangImageState(false, null, false);
			}
			return null;
		}

		public bool IsPlaying()
		{
			return mIsPlaying;
		}

		public void ClearTotalMoney()
		{
			mTurnAllChip = 0;
		}

		/// <summary>
		/// Chooses the view by which one is active rather than by mode, preferring the game view.
		/// Only the game view receives IsGamePlayer; the watch view always gets false. ShowTurnChip
		/// does the same thing.
		/// </summary>
		internal void GetReconnectBlindChip(int turn)
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.UpdateGamePlayer(IsGamePlayer, turn);
			}
			else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.UpdateGamePlayer(false, turn);
			}
		}

		public void ShowCardAction(int[] cards = null, bool lastShow = false, float maxWaitTime = 0f, bool isFire = false, int turn = -1)
		{
			if (!IsPlayerWantToOrMaybeLeave())
			{
				Debug.LogError("该Player不是0的玩家:" + mChairID + ":" + mID + ":");
			}
			if (IsPlayerFold)
			{
				return;
			}
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					mUIGame4PlayerPokerGame.ShowHanldeCard(cards, lastShow, maxWaitTime, isFire);
					break;
				case enPlayerMode.enPlayerMode_Watch:
					mUIGame4PlayerPokerWatch.ShowHanldeCard(cards, lastShow, maxWaitTime, isFire);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Passes three values to the current view's SetGiveChipsToBanker. RefreshWinLosedIntro
		/// does the same thing.
		/// </summary>
		public void ShowPlayerWinOrlossIntro(long value1, long value2, long value3)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetGiveChipsToBanker(value1, value2, value3);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetGiveChipsToBanker(value1, value2, value3);
				}
			}
		}

		/// <summary>
		/// Cancels all-in on whichever view is active, preferring the game view when both are
		/// active. SetSpecialCanceAllIngStatus does the same thing.
		/// </summary>
		public void CancelAllIn()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.CancelAllIn();
			}
			else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.CancelAllIn();
			}
		}

		public void SetPlayerCoinInfo(long coinBuyIn, bool flag = false)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetChips(coinBuyIn, mIsPlaying, flag);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetChips(coinBuyIn, mIsPlaying, flag);
				}
			}
		}

		/// <summary>
		/// Passes the pot comparison result to the current view. UpdatePoolCards does the same
		/// thing.
		/// </summary>
		public void UpdateCmpPoolInfo(PotCmpRes cmpRes)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetAftChipCount(cmpRes);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetAftChipCount(cmpRes);
				}
			}
		}

		/// <summary>
		/// Clears identity, turn total and playing state. Chair, room, bet state, fold flag and
		/// mode are kept.
		/// </summary>
		private void RefreshAndInit()
		{
			mID = string.Empty;
			mName = string.Empty;
			mTurnAllChip = 0L;
			mIsPlaying = false;
		}

		public void SetPlayerMyselfBuy(hisMemberInfo myselfBuyIn, bool bMoveAfter,bool bReback = true)
		{
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (myselfBuyIn.bIsSet)
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.SetHisInitData(myselfBuyIn, bMoveAfter,bReback);
			}
			else
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(false);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				mUIGame4PlayerPokerGame.CloseHis();
			}
		}

		public void ClearTurnChip()
		{
			mTurnAllChip = 0;
		}

		public void PlayerSendCard(float maxWaitTime = 0, int posIndex = 0)
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					mUIGame4PlayerPokerGame.DoubleStartAnim(maxWaitTime, posIndex, true, true);
					break;
				case enPlayerMode.enPlayerMode_Watch:
					mUIGame4PlayerPokerWatch.DoubleStartAnim(maxWaitTime, posIndex, true, false);
					break;
				default:
					break;
			}
		}

		public long GetPlayerMoney()
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
						return mUIGame4PlayerPokerGame.GetChips();
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
						return mUIGame4PlayerPokerWatch.GetChips();
					break;
				default:
					break;
			}
			return 0L;
		}

		public void PlayerShowFirst()
		{
			UIGame5SendCardAnimation cardAni = GetCardPointAnimation();
			if (cardAni != null)
			{
				cardAni.ChangeCardAndShowLast();
			}
		}

		public void ResetSelfPoker()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && IsGamePlayer)
			{
				mUIGame4PlayerPokerGame.ResetCardState();
			}
		}

		public void PlayerSendFiveCard()
		{
			UIGame5SendCardAnimation cardAni = GetCardPointAnimation();
			if (cardAni != null)
			{
				cardAni.RealChangeCardAndShowLast();
			}
		}

		public int GetBetState()
		{
			return mBetState;
		}

		public void SetPlayerSelfInfo(RoomMember myHis, int v, string roomID)
		{
			mChairID = v;
			mRoomID = roomID;
			ClearChip();
			if (myHis != null)
			{
				mID = myHis.id;
				mName = myHis.name;
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(true);
				}
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(false);
				}
				if (mSitdownRootObj != null)
				{
					mSitdownRootObj.gameObject.SetActive(false);
				}
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(true);
						mUIGame4PlayerPokerGame.SetRoomMember(myHis);
						IsPlayerFold = false;
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.gameObject.SetActive(false);
					}
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
						mUIGame4PlayerPokerWatch.SetRoomMember(myHis);
					}
				}
			}
			else
			{
				if (mPokerRootObj != null)
				{
					mPokerRootObj.gameObject.SetActive(false);
				}
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.gameObject.SetActive(false);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
				}
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(true);
					}
					if (mSitdownRootObj != null)
					{
						mSitdownRootObj.gameObject.SetActive(false);
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch)
				{
					if (mInviteRootObj != null)
					{
						mInviteRootObj.gameObject.SetActive(false);
					}
					if (mSitdownRootObj != null)
					{
						RefreshBuy();
					}
				}
			}
		}

		public void SetCurRoomForShow(enPlayerMode mode, bool isActive)
		{
			RefreshAndInit();
			mMode = mode;
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// True whenever the two view fields refer to different objects, including when exactly one
		/// is null; false when they are the same object or both null. IsPlayerWatch does the same
		/// thing.
		/// </summary>
		public bool IsPlayerWantToOrMaybeLeave()
		{
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
			{
				return true;
			}
			return false;
		}

		public void UpdateHiddenCards(CmpPlayer hiddenCards, int[] highCards)
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
						mUIGame4PlayerPokerGame.ChangeOpenPokerMaskState(hiddenCards, highCards);
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
						mUIGame4PlayerPokerWatch.ChangeOpenPokerMaskState(hiddenCards, highCards);
					break;
				default:
					break;
			}
		}

		public void UpdatePoolCards(PotCmpRes hiddenCards)
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
						mUIGame4PlayerPokerGame.SetAftChipCount(hiddenCards);
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
						mUIGame4PlayerPokerWatch.SetAftChipCount(hiddenCards);
					break;
				default:
					break;
			}
		}

		public void PlayerStopingFlashMove()
		{
			if (mCurPosition <0)
			{
				return;
			}
			List<Transform> rootList = new List<Transform>();
			bool haveSpecial = false;
			for (int i = mCurPosition; i < mCurRoomCount && haveSpecial == false; i++)
			{
				rootList.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPositionWithIndex(i).transform : UIGame5Root.GetInstance().GetPositionWithIndex7Player(i).transform);
				if (rootList[rootList.Count-1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
				{
					haveSpecial = true;
				}
			}

			for (int i = 0; i < mCurPosition && haveSpecial == false; i++)
			{
				rootList.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPositionWithIndex(i).transform : UIGame5Root.GetInstance().GetPositionWithIndex7Player(i).transform);
				if (rootList[rootList.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
				{
					haveSpecial = true;
				}
			}

			if (rootList.Count > 1)
			{
				//开始显示1-2的Move
				var time = PLAYER_MOVE_TIME / rootList.Count;
				var seq = DOTween.Sequence();
				seq.SetId("Move" + mCurPosition);
				seq.Append(transform.DOMove(rootList[1].position, time).SetEase(Ease.Linear)).OnComplete(OnRePosMoveComplete);

				if (rootList.Count > 2)
				{
					for (var i = 2; i < rootList.Count; i++)
					{
						var myI = i;
						var myLast = myI == rootList.Count - 1;
						seq.Append(transform.DOMove(rootList[myI].position, time).SetEase(Ease.Linear)).OnComplete(() => {
							if (myLast)
							{
								if (mPlayerStartUpChip != null)
								{
									mPlayerStartUpChip.Replay(mCurRoomCount);
								}
								if (mUIGame4PlayerPokerGame != null)
								{
									mUIGame4PlayerPokerGame.SetPositionData(mCurRoomCount, false);
								}
								if (mUIGame4PlayerPokerWatch != null)
								{
									mUIGame4PlayerPokerWatch.SetPositionData(mCurRoomCount,false);
								}
							}
						});
					}
				}
			}
			rootList.Clear();
			rootList = null;
		}

		public void GameStart()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.InitPlayer();
					IsPlayerFold = true;
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.InitPlayer();
					IsPlayerFold = true;
				}
			}
		}

		public void PlayerRestart()
		{
			mBetState = 0;
		}

		internal void ShowTurnChip(int idx)
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.UpdateGamePlayer(IsGamePlayer, idx);
			}else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.UpdateGamePlayer(false, idx);
			}
		}

		public void PlayerTalk(bool isLeft, string content, Sprite[] sprites)
		{
			mTalk.SetTalk(isLeft, content, sprites);
		}

		public void ResetTimerRunState()
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.HideTimer();
						IsPlayerFold = true;
					}
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.HideTimer();
						IsPlayerFold = true;
					}
					break;
				default:
					break;
			}
		}

		public void ShowTimeClock()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowTimeClock();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.ShowTimeClock();
				}
			}
		}

		public void HideTimeClock()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.HideTimer();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.HideTimer();
				}
			}
		}

		public void PlayerBetState(enBetState betState, long allTimeChip, bool tag = false)
		{
			bool bFlag = true;

			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				bFlag = false;
			}
			if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				bFlag = false;
			}
			if (bFlag && allTimeChip > 0)
			{
				mPlayerStartUpChip.PlayMoveAnim(Op.FOLD, allTimeChip, false);
			}
			Debug.LogError("AddTurnChip：" + allTimeChip);
			mTurnAllChip += allTimeChip;
			mBetState = (int)betState;
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetChipsBg(betState, mTurnAllChip, tag);
				}
			}else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetChipsBg(betState, mTurnAllChip, tag);
				}
			}
		}

		public void SetPlayerTotalMoney(long totalMoney)
		{
			Debug.LogError("SetTurnChip：" + totalMoney);
			mTurnAllChip = totalMoney;
		}

		public void ExcuteTimerCount(string checkString, float pushTime = -1)
		{
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch && mMode == enPlayerMode.enPlayerMode_Game)
			{
				mUIGame4PlayerPokerGame.SetTimerCount(checkString, pushTime);
			}
		}

		public bool IsPlayerWatch()
		{
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stores the value as the bet state only; the fold flag is not touched.
		/// </summary>
		public void SetPlayerFold(int betState)
		{
			mBetState = betState;
		}

		public void RefreshWinLosedIntro(long value1, long value2, long value3)
		{
			switch (mMode)
			{
				case enPlayerMode.enPlayerMode_Game:
					if (mUIGame4PlayerPokerGame != null)
					{
						mUIGame4PlayerPokerGame.SetGiveChipsToBanker(value1, value2, value3);
					}
					break;
				case enPlayerMode.enPlayerMode_Watch:
					if (mUIGame4PlayerPokerWatch != null)
					{
						mUIGame4PlayerPokerWatch.SetGiveChipsToBanker(value1, value2, value3);
					}
					break;
				default:
					break;
			}
		}

		public int GetCurBetState()
		{
			return mBetState;
		}

		public void SetSpecialCanceAllIngStatus()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.CancelAllIn();
			}
			else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.CancelAllIn();
			}
		}

		public long GetPlayerTotalMoney()
		{
			return mTurnAllChip;
		}
	
		/// <summary>
		/// False when the root singleton is missing; otherwise the root decides by chair index,
		/// which is -1 before seating.
		/// </summary>
		public bool IsBanker()
		{
			return UIGame5Root.GetInstance() != null && UIGame5Root.GetInstance().IsZhuangJia(mChairID);
		}

		/// <summary>
		/// Any mode other than Game yields the watch view, unlike the forwarding methods, which do
		/// nothing for unknown modes.
		/// </summary>
		private UIGame5PlayerPoker GetCurPoker()
		{
			return mMode == enPlayerMode.enPlayerMode_Game ? mUIGame4PlayerPokerGame : mUIGame4PlayerPokerWatch;
		}

		public GameObject GetImmediatePlayerIcon()
		{
			return mPokerRootObj;
		}

		public GameObject GetImmediatePlayerMoneyText()
		{
			UIGame5PlayerPoker poker = GetCurPoker();
			return poker != null ? poker.gameObject : null;
		}

		/// <summary>
		/// Hides the invite root and nothing else.
		/// </summary>
		public void HideGuideAni()
		{
			if (mInviteRootObj != null)
			{
				mInviteRootObj.SetActive(false);
			}
		}

		// A free seat offers sitting down for a while (seconds), then goes back to the invite.
		public void StartFreeSeatTimeCount(float seconds)
		{
			// An occupied seat, with a non-empty id, shows no timed sit-down prompt.
			if (!string.IsNullOrEmpty(mID))
			{
				return;
			}
			// This swaps only when the invite root is visible at that moment.
			SetSitdownShow(true);
			// A tween with an empty setter serves as a timer of the given seconds. Each call
			// starts its own timer, and each timer's completion runs.
			DOTween.To(delegate(float t0) { }, 0f, 1f, seconds).OnComplete(delegate
			{
				// Unity's overloaded equality makes this false once the component is destroyed.
				// The id is checked again because the seat may have been taken while the timer
				// ran.
				if (this != null && string.IsNullOrEmpty(mID))
				{
					SetSitdownShow(false);
				}
			});
		}

		/// <summary>
		/// Clears the wait mark on the current view whether or not the seat is playing.
		/// </summary>
		public void HidePlayerSelectAndCheck()
		{
			UIGame5PlayerPoker poker = GetCurPoker();
			if (poker != null)
			{
				poker.MarkWait(false);
			}
		}

		/// <summary>
		/// Sets the wait mark only for a seat in the current hand.
		/// </summary>
		public void ShowPlayerSelectAndCheck()
		{
			UIGame5PlayerPoker poker = GetCurPoker();
			if (poker != null && mIsPlaying)
			{
				poker.MarkWait(true);
			}
		}

		// The player's bet of the round moves to the pot; then onMoved.
		public void PlayerChipMove(System.Action onMoved, bool keepChip)
		{
			// Nothing to move when the pile is missing or the total is zero or below, so the
			// callback runs at once, inside this call.
			if (mPlayerStartUpChip == null || mTurnAllChip <= 0)
			{
				if (onMoved != null)
				{
					onMoved();
				}
				return;
			}
			// The pile animates the current total and calls back when it is done.
			mPlayerStartUpChip.SetPaoAniCallBack(false, mTurnAllChip, delegate
			{
				if (onMoved != null)
				{
					onMoved();
				}
			}, true);
			// Zeroing happens right after the animation starts, so a callback that reads the total
			// sees 0 unless keepChip was set.
			if (!keepChip)
			{
				mTurnAllChip = 0L;
			}
		}

		// The table's total after the bets moved in: the sequence pulses the text, which shows the root's total as it is
		// now (a later pot list may have come while the chips moved).
		public void SetTableJackPotText(Text jackPotText, long addNum, Sequence sequence)
		{
			// every player's move calls it with the same sequence: the text pulses once.
			if (sequence == null || sequence == sLastJackPotSequence)
			{
				return;
			}
			// Remembers the sequence so that the calls from the other seats with the same sequence
			// return early.
			sLastJackPotSequence = sequence;
			// Shows the root's total at call time, formatted as a balance.
			jackPotText.text = StringUtils.FormatBalanceStr(UIGame5Root.GetInstance().mAllGameChip);
			sequence.Play();
		}

		/// <summary>
		/// Shared by every seat instance; it holds the last sequence that SetTableJackPotText
		/// played.
		/// </summary>
		private static Sequence sLastJackPotSequence;
	}
}
