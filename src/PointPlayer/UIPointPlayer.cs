/*
 * Drives one seat of a card table: it keeps the seat's identity, chair, room and per-turn bet
 * total, and shows the poker view, the invite prompt or the sit-down prompt. The seat has a game
 * view and a watch view, which may be the same object, and mMode picks which one most calls go to.
 * SetMember fills or empties the seat and SetMode switches it between game and watch use, while
 * UpdatePosition places it from the table size. Bets build up in mTurnAllChip through AddBet and
 * are cleared once they join the pot. The sit-down click checks the room's minimum gold, opens the
 * take-coin page and records the seat number parsed from the object's name.
 */
using System;
using DG.Tweening;
using DominoProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PointGame
{
	public class UIPointPlayer : MonoBehaviour
	{
		/// <summary>
		/// Stays -1 until SetMember assigns a chair, and ClearInfo leaves it as it is.
		/// </summary>
		private int mChairID = -1;

		private string mID = string.Empty;

		private string mName = string.Empty;

		/// <summary>
		/// View used in game mode; it can be the same object as the watch view, and HasWatchView,
		/// ShowMessage and the chip resets compare the two to tell.
		/// </summary>
		[SerializeField]
		private UIPointPlayerPoker mUIGame4PlayerPokerGame;

		/// <summary>
		/// View used in watch mode; OnPlayerLeave and SetMember hide it when it is not the view in
		/// use.
		/// </summary>
		[SerializeField]
		private UIPointPlayerPoker mUIGame4PlayerPokerWatch;

		/// <summary>
		/// SetMember, OnPlayerLeave and SetHistoryMember show at most one of this poker root and
		/// the invite root at a time; in watch mode an empty seat shows the sit-down root instead
		/// of the invite root.
		/// </summary>
		[SerializeField]
		private GameObject mPokerRootObj;

		[SerializeField]
		private GameObject mInviteRootObj;

		[SerializeField]
		private GameObject mSitdownRootObj;

		[SerializeField]
		private Button mInviteButton;

		[SerializeField]
		private Button mSitdownButton;

		[SerializeField]
		private UIPointTalk mTalk;

		/// <summary>
		/// Holds the chips placed in front of the seat; SetPlayerAddChip reads its data and
		/// SetAddChip clears it once the chips move into the pot.
		/// </summary>
		[SerializeField]
		private UIPointPlayerChip mPlayerStartUpChip;

		/// <summary>
		/// Chooses which poker view the forwarding methods use; SetMode sets it, and calls do
		/// nothing when neither mode matches.
		/// </summary>
		[SerializeField]
		private enPlayerMode mMode;

		private string mRoomID;

		/// <summary>
		/// -1 means no layout applied yet; UpdatePosition sets this to 5 or 7, or to whatever count
		/// it was given.
		/// </summary>
		private int mCurRoomCount = -1;

		private int mCurPosition = -1;

		/// <summary>
		/// Running total of what this seat has bet in the current turn; AddBet adds to it, and
		/// SetAddChip(toPot), ResetTurnChip and ClearInfo set it to zero.
		/// </summary>
		private long mTurnAllChip;

		/// <summary>
		/// Holds the enBetState from the last AddBet as an int, and is 0 after ResetBetState.
		/// </summary>
		private int mBetState;

		[SerializeField]
		private bool mIsPlaying;

		private Coroutine mPlayerMoveCor;

		private float PLAYER_MOVE_TIME = 0.5f;

		[SerializeField]
		private bool isPlayerFold;

		/// <summary>
		/// Default anchors for 5-seat and 7-seat tables; if the anchor for the current table size
		/// is missing, the seat is hidden.
		/// </summary>
		[SerializeField]
		private Transform playerFivePosition;

		[SerializeField]
		private Transform playerSevenPosition;

		/// <summary>
		/// Clears identity, turn bet and playing flag only, so chair, room, bet state and fold flag
		/// keep their values.
		/// </summary>
		private void ClearInfo()
		{
			mID = string.Empty;
			mName = string.Empty;
			mTurnAllChip = 0L;
			mIsPlaying = false;
		}

		/// <summary>
		/// With roomCount -1 the table's MaxTableCapatily is used. With position -1 the seat goes
		/// to its own anchor, otherwise to the table's slot for that position. Example:
		/// UpdatePosition(2, 7) moves it to GetPlayerSevenPtn(2), while UpdatePosition(-1, 7) uses
		/// playerSevenPosition.
		/// </summary>
		public void UpdatePosition(int position = -1, int roomCount = -1)
		{
			mCurRoomCount = ((roomCount == -1) ? RootForPointGame.GetInstance().MaxTableCapatily : roomCount);
			mCurPosition = position;
			switch (mCurRoomCount)
			{
			case 5:
				if (playerFivePosition == null)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					base.transform.position = ((position == -1) ? playerFivePosition.position : RootForPointGame.GetInstance().GetPlayerFivePtn(position).transform.position);
				}
				break;
			case 7:
				if (playerSevenPosition == null)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					base.transform.position = ((position == -1) ? playerSevenPosition.position : RootForPointGame.GetInstance().GetPlayerSevenPtn(position).transform.position);
				}
				break;
			// Table sizes other than 5 and 7 only log the error and leave the seat where it is.
			default:
				Debug.LogError("error player postion count :" + mCurRoomCount);
				break;
			}
			// The hand-card layout is refreshed only for the default anchor, using the table size
			// and the current playing flag.
			if (position != -1)
			{
				return;
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.SetHandCardFourType(mCurRoomCount, mIsPlaying);
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetHandCardFourType(mCurRoomCount, mIsPlaying);
			}
		}

		public void PreparePositions()
		{
		}

		/// <summary>
		/// Kills every DOTween tween tagged Move0 to Move6 by id, which means tweens with those ids
		/// on other objects as well, not only on this seat.
		/// </summary>
		public void KillMoveTweens()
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
		/// Turns the seat back into an empty one: it hides the poker root, shows invite in game
		/// mode or sit-down in watch mode, clears poker and identity data, resets chips and hides
		/// the watch view. turnChip is only logged.
		/// </summary>
		public void OnPlayerLeave(long turnChip)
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
					ShowSitdown();
				}
			}
			ClearPokerState();
			ClearInfo();
			Debug.LogError("iTurnJetton:" + turnChip);
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ResetPlayerChip();
			}
			// When both fields point to the same view, its chips were already reset just above, so
			// this second reset is skipped.
			if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
			{
				mUIGame4PlayerPokerGame.ResetPlayerChip();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns early when there is no sit-down root, so calling it is harmless on seats built
		/// without one.
		/// </summary>
		public void ShowSitdown()
		{
			if (!(mSitdownRootObj != null))
			{
				return;
			}
			mSitdownRootObj.gameObject.SetActive(true);
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < RootForPointGame.GetInstance().GetSmallBlind() * 2)
			{
				mSitdownButton.enabled = true;
			}
			else
			{
				mSitdownButton.enabled = true;
			}
		}

		public void ResetActions()
		{
		}

		/// <summary>
		/// Stops the cuopai effect on both views whatever the mode, since either one may be running
		/// it.
		/// </summary>
		public void ResetPokers()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.StopCuopai();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.StopCuopai();
			}
		}

		/// <summary>
		/// SetMember calls this before it applies a new member, so chips, any running move
		/// coroutine and poker state from the last occupant are cleared first.
		/// </summary>
		public void ResetPlayer()
		{
			ResetActions();
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.ResetPlayerChip();
			}
			// Skips the watch view when it is the same object as the game view, so the same view
			// is not reset twice.
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ResetPlayerChip();
			}
			if (mPlayerMoveCor != null)
			{
				StopCoroutine(mPlayerMoveCor);
			}
			ClearPokerState();
		}

		/// <summary>
		/// Identity is cleared before the object is switched on or off; changing the active state
		/// fires OnEnable or OnDisable, which add or remove the button listeners.
		/// </summary>
		public void SetMode(enPlayerMode mode, bool active)
		{
			ClearInfo();
			mMode = mode;
			base.gameObject.SetActive(active);
		}

		/// <summary>
		/// Drops the references to scene objects once the component is destroyed.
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

		/// <summary>
		/// Takes off the listeners that OnEnable added, so turning the seat off and on again never
		/// adds a second handler to a button.
		/// </summary>
		private void OnDisable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.RemoveListener(OnInviteClick);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.RemoveListener(OnSitdownClick);
			}
		}

		private void OnEnable()
		{
			if (mInviteButton != null)
			{
				mInviteButton.onClick.AddListener(OnInviteClick);
			}
			if (mSitdownButton != null)
			{
				mSitdownButton.onClick.AddListener(OnSitdownClick);
			}
		}

		private void Start()
		{
		}

		public long GetTurnChip()
		{
			return mTurnAllChip;
		}

		public int GetBetState()
		{
			return mBetState;
		}

		public void SetBetState(int betState)
		{
			mBetState = betState;
		}

		public void ResetBetState()
		{
			mBetState = 0;
		}

		public void ResetTurnChip()
		{
			mTurnAllChip = 0L;
		}

		public void SetTurnChip(long chip)
		{
			Debug.LogError("SetTurnChip：" + chip);
			mTurnAllChip = chip;
		}

		/// <summary>
		/// Shows the card points on the view for the current mode, the same work RefreshPoker does.
		/// </summary>
		public void RefreshPokerEffect()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowCardPoints();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ShowCardPoints();
			}
		}

		/// <summary>
		/// Returns null when no view fits the mode; SendCardStart and SendCardEnd check for that
		/// and then do nothing.
		/// </summary>
		public UIPointSendCardAnimation GetSendCardAnimation()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetSendCardAnimation();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
			}
			return null;
		}

		public bool IsBusy()
		{
			return false;
		}

		public long GetCoin()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.GetPlayerChips();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch)
			{
				if (mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.GetPlayerChips();
				}
			}
			return 0L;
		}

		/// <summary>
		/// True only when this GameObject is active itself and the seat is marked as playing; a
		/// hidden seat counts as out of the game.
		/// </summary>
		public bool IsInGame()
		{
			bool result = false;
			if (base.gameObject.activeSelf && mIsPlaying)
			{
				result = true;
			}
			return result;
		}

		public bool IsPlaying()
		{
			return mIsPlaying;
		}

		public void SetPlaying(bool playing)
		{
			mIsPlaying = playing;
		}

		public void MoveChipsTo(UIPointPlayerChip.ChipData target, bool animate = false)
		{
		}

		public void SendCardStart()
		{
			UIPointSendCardAnimation uIPointSendCardAnimation = GetSendCardAnimation();
			if (uIPointSendCardAnimation != null)
			{
				uIPointSendCardAnimation.ShowSendCard();
			}
		}

		public void SendCardEnd()
		{
			UIPointSendCardAnimation uIPointSendCardAnimation = GetSendCardAnimation();
			if (uIPointSendCardAnimation != null)
			{
				uIPointSendCardAnimation.HideSendCard();
			}
		}

		/// <summary>
		/// Does nothing for a seat that bet nothing this turn.
		/// </summary>
		public void CollectChips(UIPointPlayerChip.ChipData target)
		{
			if (mTurnAllChip != 0)
			{
				MoveChipsTo(target, true);
			}
		}

		public string GetName()
		{
			return mName;
		}

		public void Refresh()
		{
		}

		public string GetID()
		{
			return mID;
		}

		/// <summary>
		/// Returns the banker transform of the view for the current mode, or null when none fits.
		/// </summary>
		public Transform GetPokerAnchor()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					return mUIGame4PlayerPokerGame.getCurZhaungJiaTransform();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				return mUIGame4PlayerPokerWatch.getCurZhaungJiaTransform();
			}
			return null;
		}

		public void ShowPotResult(PotCmpRes result)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetResultSpecialPoint(result);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetResultSpecialPoint(result);
			}
		}

		public void ShowCompare(CmpPlayer player, int[] cards)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetAlivePlayerCards(player, cards);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetAlivePlayerCards(player, cards);
			}
		}

		public void ClearPokerState()
		{
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.ResetPokerInfo();
			}
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ResetPokerInfo();
			}
		}

		public void ShowSettlement(long first, long second, long third)
		{
		}

		public void ShowTalk(bool isText, string content, Sprite[] sprites)
		{
			mTalk.SetTalk(isText, content, sprites);
		}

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

		/// <summary>
		/// Shown only in game mode and only when there is a separate watch view; otherwise the
		/// message is dropped. Duration is passed on as is, with -1 by default.
		/// </summary>
		public void ShowMessage(string message, float duration = -1f)
		{
			if (!(mUIGame4PlayerPokerGame == mUIGame4PlayerPokerWatch) && mMode == enPlayerMode.enPlayerMode_Game)
			{
				mUIGame4PlayerPokerGame.SetCardTypeAndFee(message, duration);
			}
		}

		public int ChairID
		{
			get
			{
				return mChairID;
			}
		}

		public void UpdateSelfPoker()
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && IsSelf)
			{
				mUIGame4PlayerPokerGame.ShowCardPoints();
			}
		}

		/// <summary>
		/// Checks the GameObject's name, so renaming the local player's object would stop
		/// UpdateSelfPoker and UpdateCards from treating it as self.
		/// </summary>
		public bool IsSelf
		{
			get
			{
				return mMode == enPlayerMode.enPlayerMode_Game && base.gameObject.name == "PlayerInfo_0 (0)";
			}
		}

		/// <summary>
		/// False when one object serves as both game and watch view.
		/// </summary>
		public bool HasWatchView()
		{
			if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
			{
				return true;
			}
			return false;
		}

		public void RefreshPoker()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowCardPoints();
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ShowCardPoints();
			}
		}

		/// <summary>
		/// The view gets the running total, not the new amount. Example: AddBet(call, 100) and then
		/// AddBet(raise, 200) send 300 with the raise state.
		/// </summary>
		public void AddBet(enBetState betState, long chip, bool animate = false)
		{
			mTurnAllChip += chip;
			mBetState = (int)betState;
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetBetChip(betState, mTurnAllChip, animate);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetBetChip(betState, mTurnAllChip, animate);
			}
		}

		/// <summary>
		/// With show set, only the view for the current mode gets the banker marker and its tween
		/// is returned; with show cleared, both views are reset and null is returned.
		/// </summary>
		public Tween MoveChips(bool show, Transform target, bool instant = false)
		{
			if (show)
			{
				if (mMode == enPlayerMode.enPlayerMode_Game)
				{
					if (mUIGame4PlayerPokerGame != null)
					{
						return mUIGame4PlayerPokerGame.SetZhuangjia(true, target, instant);
					}
				}
				else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
				{
					return mUIGame4PlayerPokerWatch.SetZhuangjia(true, target, instant);
				}
			}
			else
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetZhuangjia(false, null, false);
				}
				if (mUIGame4PlayerPokerWatch != null)
				{
					mUIGame4PlayerPokerWatch.SetZhuangjia(false, null, false);
				}
			}
			return null;
		}

		/// <summary>
		/// Stores chair and room and clears the previous occupant before anything else. A non-null
		/// member fills the seat and returns early; null makes the seat empty.
		/// </summary>
		public void SetMember(ClientProto.RoomMember member, int chairID, string roomID)
		{
			mChairID = chairID;
			mRoomID = roomID;
			ResetPlayer();
			if (member != null)
			{
				mID = member.id;
				mName = member.name;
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
						mUIGame4PlayerPokerGame.SetHandCardInfo(member);
						// The fold flag is cleared only when a member takes a seat in game mode.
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
						mUIGame4PlayerPokerWatch.SetHandCardInfo(member);
					}
				}
				return;
			}
			// Empty seat: both poker views are hidden, then invite is shown in game mode or
			// sit-down in watch mode.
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
					ShowSitdown();
				}
			}
		}

		/// <summary>
		/// Always uses the game view whatever the mode, since history replay shows past players'
		/// cards there. bIsSet decides between an occupied seat and an empty one with the invite
		/// prompt.
		/// </summary>
		public void SetHistoryMember(hisMemberInfo member, bool showCards, bool showResult = true)
		{
			if (mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
			}
			if (mUIGame4PlayerPokerGame != null)
			{
				mUIGame4PlayerPokerGame.gameObject.SetActive(true);
			}
			if (member.bIsSet)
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
				mUIGame4PlayerPokerGame.SetHistoryPlayerCards(member, showCards, showResult);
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
				mUIGame4PlayerPokerGame.HidePlayerResult();
			}
		}

		/// <summary>
		/// Passes true as the second argument to SetChipsValue every time, while SetCoin passes the
		/// current playing flag and the caller's animate choice to SetPlayerChip.
		/// </summary>
		public void UpdateCoin(long coin)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetChipsValue(coin, true);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetChipsValue(coin, true);
			}
		}

		public void SetCoin(long coin, bool animate = false)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetPlayerChip(coin, mIsPlaying, animate);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetPlayerChip(coin, mIsPlaying, animate);
			}
		}

		public void SetPokerFlag(bool flag)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.ShowWaitText(flag);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.ShowWaitText(flag);
			}
		}

		/// <summary>
		/// Passes the two values to the view's OnStartMovie for the current mode.
		/// </summary>
		public void SetCardInfo(int first, int second)
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.OnStartMovie(first, second);
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.OnStartMovie(first, second);
			}
		}

		/// <summary>
		/// Picks the view by whether it is active, not by mMode, and tries the game view first. The
		/// watch view is always told the seat is not self.
		/// </summary>
		internal void UpdateCards(int count)
		{
			if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerGame.PlayPaiZhuoZi(IsSelf, count);
			}
			else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
			{
				mUIGame4PlayerPokerWatch.PlayPaiZhuoZi(false, count);
			}
		}

		/// <summary>
		/// Only sets the fold flag, while ShowFold also calls SetPlayerIconEnabled(true) on the
		/// view.
		/// </summary>
		public void MarkFold()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					IsPlayerFold = true;
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				IsPlayerFold = true;
			}
		}

		public void ShowFold()
		{
			if (mMode == enPlayerMode.enPlayerMode_Game)
			{
				if (mUIGame4PlayerPokerGame != null)
				{
					mUIGame4PlayerPokerGame.SetPlayerIconEnabled(true);
					IsPlayerFold = true;
				}
			}
			else if (mMode == enPlayerMode.enPlayerMode_Watch && mUIGame4PlayerPokerWatch != null)
			{
				mUIGame4PlayerPokerWatch.SetPlayerIconEnabled(true);
				IsPlayerFold = true;
			}
		}

		/// <summary>
		/// Swaps the prompts only when the other one is showing at the moment; otherwise the call
		/// does nothing.
		/// </summary>
		public void SwitchSitdown(bool showSitdown)
		{
			if (showSitdown)
			{
				if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
				{
					mInviteRootObj.gameObject.SetActive(false);
					if (mSitdownRootObj != null)
					{
						ShowSitdown();
					}
				}
			}
			else if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
			{
				mSitdownRootObj.gameObject.SetActive(false);
				if (mInviteRootObj != null)
				{
					mInviteRootObj.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Reads the room's limits from the fixRoomPrivate JSON of the room-enter data. With too
		/// little coin it shows a tip and stops; otherwise it opens the take-coin page with the
		/// player's coin, the min and max gold, game id, room and chair.
		/// </summary>
		private void OnSitdownClick()
		{
			ClientProto.SC_CMD_ROOM_ENTER_body sC_CMD_ROOM_ENTER_body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
			FixRoomTexasInfo fixRoomTexasInfo = JsonUtility.FromJson<FixRoomTexasInfo>(sC_CMD_ROOM_ENTER_body.roomInfo.fixRoomPrivate);
			if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < fixRoomTexasInfo.minGold)
			{
				LocManager instance = LMMonoSingleton<LocManager>.GetInstance();
				RootForPointGame.GetInstance().ShowCommonTipsUI(instance.GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH));
				return;
			}
			Debug.Log("坐下:" + mChairID);
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
			GameObject gameObject = UIManager.OpenPage(UIManager.S_TAKE_COIN, false);
			if (gameObject != null)
			{
				UITakeCoinPage component = gameObject.GetComponent<UITakeCoinPage>();
				if (component != null)
				{
					component.InitTakeCoinPage(coin, fixRoomTexasInfo.minGold, fixRoomTexasInfo.maxGold, sC_CMD_ROOM_ENTER_body.gameid, mRoomID, 1, mChairID, true, 0L);
				}
			}
			// Takes the seat number from the object name. Example: "PlayerInfo_0 (3)" split on a
			// space gives "(3)", and removing the brackets gives 3, written straight into
			// mCurSitNum. The name must have a space-separated second part.
			if (int.TryParse(base.gameObject.name.Split(' ')[1].Replace("(", string.Empty).Replace(")", string.Empty), out RootForPointGame.GetInstance().mCurSitNum))
			{
				print("cur Click is " + RootForPointGame.GetInstance().mCurSitNum);
			}
		}

		/// <summary>
		/// Only plays the click sound and logs the action.
		/// </summary>
		private void OnInviteClick()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
			Debug.Log("邀请好友");
		}
	
		/// <summary>
		/// 取玩家面前的下注筹码（底池更新时）
		/// </summary>
		public void SetPlayerAddChip(Action<UIPointPlayerChip.ChipData> onChip, bool animate)
		{
			// Gives the caller the current chip data; it does nothing when there is no chip view
			// or no callback.
			if (mPlayerStartUpChip != null && onChip != null)
			{
				onChip(mPlayerStartUpChip.GetChipData());
			}
		}

		/// <summary>
		/// 下注筹码并入底池后清零
		/// </summary>
		public void SetAddChip(UIPointPlayerChip.ChipData data, bool toPot)
		{
			// Only a merge into the pot clears the turn total and the chips shown in front of the
			// seat; with toPot false nothing changes.
			if (toPot)
			{
				mTurnAllChip = 0L;
				mPlayerStartUpChip.ResetChip();
			}
		}
}
}
