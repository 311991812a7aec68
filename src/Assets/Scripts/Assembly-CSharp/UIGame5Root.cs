/*
 * Drives the poker-style table screen when the room is entered or refreshed, when game-sync events
 * arrive, when players stand up, and when pots and results change. HandleSelfEnterEvent rebuilds
 * the whole table from the room-enter body cached by the lobby manager: it resets seats, bars,
 * coroutines and pot displays, parses the room's JSON settings, fills the labels, and seeds
 * mLogicSeq. Every sequenced sync event and stand-up notice then passes through
 * ProcessNeedRevertGame. It compares the event's logicSeq with mLogicSeq and, when the gap is too
 * large, asks the server to revert instead of applying the event. Seat and stand notices are also
 * logged as localized lines in moveHistory. That list works as a ring buffer whose slot 0 holds a
 * flag string.
 */
using DG.Tweening;
using Game5;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class UIGame5Root : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the table from the lobby's cached room-enter body and does nothing when that body
	/// is null. HandleUpdateRoomDataEvent reruns it whenever room data changes.
	/// </summary>
	private void HandleSelfEnterEvent()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body sC_CMD_ROOM_ENTER_body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		if (sC_CMD_ROOM_ENTER_body != null)
		{
			// The pending history line is added once and then cleared, so a later rebuild does not
			// log it again.
			if (!string.IsNullOrEmpty(PlayerWinHisStr))
			{
				AddMoveHistory(PlayerWinHisStr);
				PlayerWinHisStr = null;
			}
			// After a sit-down, seat numbers are rotated so the player views get consecutive
			// chairs starting at mCurSitNum and wrapping at mMaxTableCapatily. For example, with
			// capacity 5 and seat 3 the views get 3, 4, 0, 1, 2. The flag is cleared so this runs
			// only on the first rebuild after sitting. The loop exits at once when mCurSitNum is
			// -1.
			if (mIsSitDown)
			{
				mIsSitDown = false;
				int num = mCurSitNum;
				UIGame5Player[] array = mGame4PlayerArray;
				foreach (UIGame5Player uIGame5Player in array)
				{
					if (mCurSitNum == -1)
					{
						break;
					}
					uIGame5Player.SetPlayerPosition(num, -1);
					num++;
					num = ((num <= mMaxTableCapatily - 1) ? num : 0);
				}
				// Indexes the first mMaxTableCapatily views, so mGame4PlayerArray must hold at
				// least that many.
				for (int i = 0; i < mMaxTableCapatily; i++)
				{
					if (mCurSitNum == -1)
					{
						break;
					}
					mGame4PlayerArray[i].SetSitdownShow(false);
				}
			}
			else
			{
				// Without a pending sit-down, the sit-down buttons are shown (again only when
				// mCurSitNum is not -1) and the seat layout is rebuilt for the room's member
				// count.
				for (int i = 0; i < mMaxTableCapatily; i++)
				{
					if (mCurSitNum == -1)
					{
						break;
					}
					mGame4PlayerArray[i].SetSitdownShow(true);
				}
				_InitTableStatus(sC_CMD_ROOM_ENTER_body.roomInfo.maxmember);
				_UpdatePlayerChairs();
			}
			if (mTurnBar != null)
			{
				mTurnBar.Reset();
			}
			if (mUserBar != null)
			{
				mUserBar.Reset();
			}
			InitTotalChipsText();
			// Running coroutines are stopped so animations from the previous table state cannot
			// write into the freshly reset UI.
			if (mCheckCardCor != null)
			{
				StopCoroutine(mCheckCardCor);
				mCheckCardCor = null;
			}
			if (chipsCoroutine != null)
			{
				StopCoroutine(chipsCoroutine);
				chipsCoroutine = null;
			}
			if (mTablePKGo != null)
			{
				CheckHidePKGoAfterTableChanged(0);
			}
			if (mChipTextChangeCor != null)
			{
				StopCoroutine(mChipTextChangeCor);
				mChipTextChangeCor = null;
				CheckHidePKGoAfterTableChanged(0);
			}
			// Each active pot root goes back to the first chip sprite with its seven extra chip
			// images hidden. Every pot text is zeroed whether or not its root was active, so the
			// text array must be at least as long as the root array.
			if (mGame5AllinChipsRoot != null)
			{
				for (int j = 0; j < mGame5AllinChipsRoot.Length; j++)
				{
					if (mGame5AllinChipsRoot[j] != null && mGame5AllinChipsRoot[j].activeSelf)
					{
						mGame5AllinChipsRoot[j].transform.Find("Chips").GetComponent<Image>().sprite = mChipsImage[0];
						mGame5AllinChipsRoot[j].transform.Find("Chips (1)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (2)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (3)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (4)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (5)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (6)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].transform.Find("Chips (7)").gameObject.SetActive(false);
						mGame5AllinChipsRoot[j].SetActive(false);
					}
					if (mGame5AllinChipsText[j] != null)
					{
						mGame5AllinChipsText[j].text = "0";
					}
				}
			}
			UIManager.CloseAllWindowForType(UIManager.UIType.UT_Win);
			UIManager.CloseAllWindowForType(UIManager.UIType.UT_Tips);
			UIManager.CloseAllWindowForType(UIManager.UIType.UT_Other);
			// On a reconnect, a tip page shows the localized revert message for one second.
			if (sC_CMD_ROOM_ENTER_body.isReconnect)
			{
				GameObject gameObject = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
				if (gameObject != null)
				{
					UITipsPage component = gameObject.GetComponent<UITipsPage>();
					if (component != null)
					{
						component.OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_REVERT_OVER), 1f);
					}
				}
			}
			ClientProto.FixRoomInfo roomInfo = sC_CMD_ROOM_ENTER_body.roomInfo;
			if (roomInfo == null)
			{
				Debug.LogError("RoomInfo is null !!");
			}
			string fixRoomPrivate = roomInfo.fixRoomPrivate;
			if (fixRoomPrivate == null)
			{
				Debug.LogError("fixRoomPrivate is null !!");
			}
			// The room's private settings arrive as a JSON string and are parsed with Unity's
			// JsonUtility. The result is cached and its maxGold is read before the later null
			// check.
			DominoProto.FixRoomTexasInfo fixRoomTexasInfo = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(fixRoomPrivate);
			mFixRoomTexasInfoCache = fixRoomTexasInfo;
			mMaxGold = fixRoomTexasInfo.maxGold;
			if (fixRoomTexasInfo == null)
			{
				Debug.LogError("fixRoomTexasInfo is null !!");
			}
			// The room id is parsed as an int and zero-padded to three digits: 7 becomes "007", 42
			// becomes "042" and 123 stays "123".
			int num2 = int.Parse(roomInfo.roomId);
			string empty = string.Empty;
			if (num2 < 10)
			{
				empty = "00" + num2.ToString();
			}
			else if (num2 >= 10 && num2 < 100)
			{
				empty = "0" + num2.ToString();
			}
			else
			{
				empty = num2.ToString();
			}
			mTypeText.text = GetRoomType((RoomType)roomInfo.roomtype) + " " + empty;
			mChipsText.text = StringUtils.FormatBalanceStr(fixRoomTexasInfo.smallStake);
			mSmallBlind = fixRoomTexasInfo.smallStake;
			mMaxPlayer = roomInfo.maxmember;
			mGameID = sC_CMD_ROOM_ENTER_body.gameid;
			mRoomID = sC_CMD_ROOM_ENTER_body.roomid;
			if (mGame4BuyJackpot != null)
			{
				mGame4BuyJackpot.InitData(fixRoomTexasInfo.buyjackpot1, fixRoomTexasInfo.buyjackpot2, fixRoomTexasInfo.buyjackpot3);
			}
			if (sC_CMD_ROOM_ENTER_body.isCountDownStart)
			{
				SetCountDownStart(true);
			}
			else
			{
				SetCountDownStart(false);
			}
			// mSetOpenSet is indexed by [room size, seat]. A value of 1 marks a seat that is open
			// for that room size, and those views are put in default mode.
			for (int k = 0; k < mGame4PlayerArray.Length; k++)
			{
				if (mSetOpenSet[mMaxPlayer, k] == 1)
				{
					mGame4PlayerArray[k].SetPlayerMode(DominoProto.enPlayerMode.enPlayerMode_Default, false);
				}
			}
			// Seeds the sequence window from the snapshot, so later sync events are compared
			// against the server's current state.
			mLogicSeq = fixRoomTexasInfo.gameStatus.logicSeq;
			MatchCenter(sC_CMD_ROOM_ENTER_body);
			Debug.LogError("isContDownStart:" + sC_CMD_ROOM_ENTER_body.isCountDownStart);
			ResetTableStatus(fixRoomTexasInfo.gameStatus, sC_CMD_ROOM_ENTER_body.isCountDownStart);
			SetDealerPositionByChair();
		}
	}

	/// <summary>
	/// The list grows by appending until it reaches 191 entries. After that, new lines overwrite
	/// the slot at curHistoryStrHeadIndex, and the current head index is stored as text in slot
	/// MAX_HISTOYR_STR_COUNT. Slot 0 is reset to the UnDone flag on every add, apparently marking
	/// new entries to be picked up.
	/// </summary>
	private void AddMoveHistory(string str)
	{
		if (moveHistory.Count >= 191)
		{
			moveHistory[curHistoryStrHeadIndex] = str;
			// The head is pre-incremented and wraps back to 1, not 0, so the flag in slot 0 is
			// never overwritten.
			curHistoryStrHeadIndex = ((++curHistoryStrHeadIndex <= MAX_HISTOYR_STR_COUNT) ? curHistoryStrHeadIndex : 1);
			// The head-index slot is appended the first time the list reaches exactly
			// MAX_HISTOYR_STR_COUNT entries and is overwritten after that.
			if (moveHistory.Count == MAX_HISTOYR_STR_COUNT)
			{
				moveHistory.Add(curHistoryStrHeadIndex.ToString());
			}
			else
			{
				moveHistory[MAX_HISTOYR_STR_COUNT] = curHistoryStrHeadIndex.ToString();
			}
			moveHistory[0] = UIGame5ChatPage.SET_MOVEHIS_FLAG.UnDone.ToString();
		}
		else
		{
			moveHistory.Add(str);
			moveHistory[0] = UIGame5ChatPage.SET_MOVEHIS_FLAG.UnDone.ToString();
		}
	}

	/// <summary>
	/// Mirrors the seat direction: 0 stays 0 and any other chair becomes mMaxPlayer - chair. For
	/// example, with mMaxPlayer 5, chair 1 maps to 4 and chair 4 maps to 1.
	/// </summary>
	private int ChairConvert(int chair)
	{
		if (chair == 0)
		{
			return 0;
		}
		return mMaxPlayer - chair;
	}

	private static void TexasNoStandReqCallBack()
	{
	}

	public bool IsZhuangJia(int chair)
	{
		// A negative chair is never reported as the dealer, even if mZhuangJiaChair is itself
		// negative.
		if (chair < 0)
		{
			return false;
		}
		if (chair == mZhuangJiaChair)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// An empty potShow is logged and ignored. For every entry except the last, the shown pot text
	/// (commas stripped) is compared with the server value; on a mismatch, chips fly to that pot
	/// and the text animates to the new amount. A pot whose text does not parse is left unchanged.
	/// </summary>
	private void ProcessUpdatePotList(DominoProto.SC_SUBS_UPDATE_POTLIST dominoData)
	{
		if (dominoData.potShow.Length <= 0)
		{
			Debug.LogError("error pot list from server !");
			return;
		}
		InitTotalChipsText();
		for (int i = 0; i < dominoData.potShow.Length - 1; i++)
		{
			// The index is copied into a fresh local so each delegate writes to its own pot, not
			// to the loop's final value.
			int potIndex = i;
			int result = 0;
			if (int.TryParse(mGame5AllinChipsText[i].text.Replace(",", string.Empty), out result) && result != dominoData.potShow[i])
			{
				PlayAllinChipMoveAnimation(dominoData.potShow[i], mGame5AllinChipsRoot[i], false, 0f, false);
				AddModifyChipsText(dominoData.potShow[i], mGame5AllinChipsText[i], false, true, delegate(long a)
				{
					mGame5AllinChipsText[potIndex].text = StringUtils.FormatBalanceStr(a);
				}, 0.5f);
			}
		}
		long num = 0L;
		for (int j = 0; j < dominoData.potList.Length; j++)
		{
			num += dominoData.potList[j];
		}
		// The delta is taken before the total is overwritten. For example, 300 before and 500 now
		// gives 200, which plays the add-chips sound. Every player's chip-move callback shares
		// this delta and the same sequence.
		long tempNum = num - mAllGameChip;
		mAllGameChip = num;
		Sequence sequence = null;
		sequence = GetTableJackPotSequence(!(tempNum == 0L));
		if (tempNum != 0L)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_ADD_CHIPS);
		}
		for (int k = 0; k < mGamePlayerList.Count; k++)
		{
			int curPlayerIndex = k;
			mGamePlayerList[k].PlayerChipMove(delegate
			{
				mGamePlayerList[curPlayerIndex].SetTableJackPotText(mTableJackPotText, tempNum, sequence);
			}, false);
		}
		_UpdateBtns();
	}

	public void ShowJackPotWin(DominoProto.JackpotRes msg)
	{
		Debug.LogError("showJackPotWin");
		// The jackpot sound and the 3-second win page run only when the page and its component are
		// both found.
		GameObject gameObject = UIManager.OpenPage(UIManager.S_WINJACKPOT_GAME5, false);
		if (gameObject != null)
		{
			UIGame5WinJackpotPage component = gameObject.GetComponent<UIGame5WinJackpotPage>();
			if (component != null)
			{
				LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_JACKPOT);
				component.ShowJackpotWinPage(msg.winJetton, 3f);
			}
		}
	}

	/// <summary>
	/// Levels are 1-based and capped at 5, so 7 uses index 4. A null slot falls back to the first
	/// sprite.
	/// </summary>
	public Sprite GetChipSprite(int level)
	{
		level = ((level > 5) ? 5 : level);
		return mChipsImage[level - 1] ?? mChipsImage[0];
	}

	private void ResetShowSocreTableLocationToZero(int chair, int value)
	{
	}

	public void SetResultFinalJetton(DominoProto.CmpPlayer[] cmpPlayerArray)
	{
		Debug.LogError("SetResultFinalJetton");
		// A null array does nothing, and ids with no matching player view are skipped.
		if (cmpPlayerArray != null)
		{
			UIGame5Player uIGame5Player = null;
			for (int i = 0; i < cmpPlayerArray.Length; i++)
			{
				uIGame5Player = GetPlayerByUserId(cmpPlayerArray[i].playerid);
				if (uIGame5Player != null)
				{
					Debug.LogError("SetFinaleJetton:" + cmpPlayerArray[i].playerid + ":" + cmpPlayerArray[i].totalJetton);
					uIGame5Player.SetPlayerCoinInfo(cmpPlayerArray[i].totalJetton);
				}
			}
		}
	}

	private void AddMoveHistorySitDown(string name)
	{
		// The localized template has its {NAME} placeholder replaced before it is logged.
		string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_SITDOWN);
		text = text.Replace("{NAME}", name);
		AddMoveHistory(text);
	}

	/// <summary>
	/// Ends the round before the result is shown. It marks playback started, clears the game flag,
	/// refreshes buttons, resets data, stops the countdown, clears every player's shown cards and
	/// turn chips, and swaps the bars instantly. It then updates the local balance and starts the
	/// PK display.
	/// </summary>
	private void ProcessCompCardsRes(DominoProto.SC_SUBS_COMP_CARDS_RES dominoData)
	{
		Debug.LogError("====ProcessCompCardsRes==" + dominoData.GameResult.Length);
		mIsStartPlayResult = true;
		if (dominoData == null)
		{
			Debug.LogError("1.后台数据错误！！！");
		}
		UIManager.CloseAllWindowForType(UIManager.UIType.UT_Scoket);
		mIsGameStart = false;
		_UpdateBtns();
		_ResetData();
		SetCountDownStart(false);
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			mGamePlayerList[i].ClearShow();
			mGamePlayerList[i].ClearTurnChip();
		}
		if (mUserBar != null)
		{
			mUserBar.FadeInImmediately();
		}
		if (mTurnBar != null)
		{
			mTurnBar.FadeOutImmediately();
		}
		int charID = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
		DominoProto.PotCmpRes[] gameResult = dominoData.GameResult;
		if (gameResult == null)
		{
			Debug.LogError("2.后台数据错误！！！");
		}
		if (dominoData.AllPlayerCmpRes != null)
		{
			for (int j = 0; j < dominoData.AllPlayerCmpRes.Length; j++)
			{
				// The entry whose CharId equals the local chair id supplies the player's new total
				// balance.
				if (dominoData.AllPlayerCmpRes[j].CharId == charID)
				{
					LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(dominoData.AllPlayerCmpRes[j].allPacketJetton);
				}
			}
		}
		if (mTablePKGo != null)
		{
			InitTotalChipsText();
			pkCoroutine = StartCoroutine(TablePKShow(dominoData));
		}
	}

	/// <summary>
	/// Yields frame by frame until layer 0 has entered the open state and played it through once
	/// (normalizedTime 1). Only then are the history and chat pages opened and the report
	/// refreshed.
	/// </summary>
	private IEnumerator OpenHistoryPageWaitReady()
	{
		while (!mHisdtoryAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.ui_quan_history_open"))
		{
			yield return null;
		}
		while (mHisdtoryAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
		{
			yield return null;
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_HISTORYPAGE_GAME5, false);
		UIManager.OpenPage(UIManager.S_FIVEDRAGONS_CHAT, false);
		if (gameObject != null)
		{
			UIGame5HistoryPage component = gameObject.GetComponent<UIGame5HistoryPage>();
			if (component != null)
			{
				component.UpdateReportPage();
			}
		}
	}

	/// <summary>
	/// Maps the five room types to localized labels; any other value gives an empty string.
	/// GetRoomTypeText below uses the same mapping.
	/// </summary>
	private string GetRoomType(RoomType eType)
	{
		string empty = string.Empty;
		switch (eType)
		{
		case RoomType.enRoomType_Smallest:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLLEST);
			break;
		case RoomType.enRoomType_Small:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLL);
			break;
		case RoomType.enRoomType_Medium:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_MEDIUM);
			break;
		case RoomType.enRoomType_Large:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_LARGE);
			break;
		case RoomType.enRoomType_VIP:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_VIP);
			break;
		}
		return empty;
	}

	private void GrilAniPlaySetEmpty()
	{
		// Puts Spine track 0 back on the non-looping stand animation and clears every
		// animation-mode flag. Setting grilAniDoMost to 0 means any later completion meets the
		// repeat target at once.
		Spine.AnimationState animationState = mGrilAni.AnimationState;
		animationState.SetAnimation(0, mGrilStandAniName, false);
		mNowIsRandomDoAni = false;
		mNowIsFaPaiAni = false;
		mNowIsTableAni = false;
		mIsGrilRandomDo = false;
		grilAniDoMost = 0;
	}

	/// <summary>
	/// After a 2-second delay, the winner of the last pot result sets the PK icon and background.
	/// The PK object is then shown and held for 3 seconds.
	/// </summary>
	private IEnumerator TablePKShow(DominoProto.SC_SUBS_COMP_CARDS_RES msg)
	{
		yield return new WaitForSeconds(2f);
		DominoProto.PotCmpRes[] potCmpResArray = msg.GameResult;
		SetTablePkPlayerIconAndBG(potCmpResArray[potCmpResArray.Length - 1].winnerid);
		mTablePKGo.SetActive(true);
		yield return new WaitForSeconds(3f);
	}

	/// <summary>
	/// Runs only when the local player has no chair. It defaults the dealer chair to 0 and then
	/// walks the open-seat row for the room size. At the first open column at or past 3 (tables of
	/// 5) or 4 (otherwise), it sets the dealer to maxmember minus the number of open seats counted
	/// so far. With maxmember 5 and columns 0 to 4 open, column 3 is reached after 3 open seats,
	/// giving chair 2.
	/// </summary>
	private void GetZhuangJia()
	{
		if (LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId() < 0)
		{
			int maxmember = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomInfo.maxmember;
			int num = 0;
			LMMonoSingleton<LobbyManager>.GetInstance().SetZhuangjiaChair(0);
			for (int i = 0; i < mSetOpenSet.GetLength(1); i++)
			{
				if (mSetOpenSet[maxmember, i] > 0)
				{
					if (i >= ((mMaxTableNum == 5) ? 3 : 4))
					{
						LMMonoSingleton<LobbyManager>.GetInstance().SetZhuangjiaChair(maxmember - num);
						break;
					}
					num++;
				}
			}
		}
	}

	/// <summary>
	/// Spine completion callback that counts plays. Once grilAniDoMost is reached while any
	/// animation mode is active, it returns to the stand pose and restarts the random-idle timer
	/// from the current real time. Before that, each completion during the deal animation plays the
	/// send-card sound; with a target of 3, plays 1 and 2 sound and play 3 resets.
	/// </summary>
	private void GrilAniHandleComple(Spine.TrackEntry trackEntry)
	{
		grilAniDoTimes++;
		if (grilAniDoTimes >= grilAniDoMost)
		{
			if (mNowIsFaPaiAni || mNowIsRandomDoAni || mNowIsTableAni)
			{
				GrilAniPlaySetEmpty();
				mIsGrilRandomDo = true;
				mCurRandomDoStartTime = Time.realtimeSinceStartup;
			}
		}
		else if (mNowIsFaPaiAni)
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_SEND_CARD);
		}
	}

	public int GetMaxTableCapatily()
	{
		return mMaxTableCapatily;
	}

	/// <summary>
	/// Hides select/check on every player view; ShowAllPlayerSelectOrCheck is its counterpart.
	/// </summary>
	private void CloseAllPlayerSelectOrCheck()
	{
		for (int i = 0; i < mGame4PlayerArray.Length; i++)
		{
			mGame4PlayerArray[i].HidePlayerSelectAndCheck();
		}
	}

	/// <summary>
	/// Adds a signed delta to the running pot total and wakes the label parent's animator. It
	/// scales the parent to full height over 0.4 s with DOTween, flies chips and animates the given
	/// label by the delta, and finally animates the main jackpot text to the new total.
	/// </summary>
	public void AddOrMinusTableJackPot(long tempNum, Text numShowText)
	{
		mAllGameChip += tempNum;
		numShowText.transform.parent.GetComponent<Animator>().enabled = true;
		numShowText.transform.parent.GetComponent<RectTransform>().DOScaleY(1f, 0.4f);
		PlayAllinChipMoveAnimation(tempNum, numShowText.transform.parent.gameObject, true, 0.1f, false);
		AddModifyChipsText(tempNum, numShowText, false, true, delegate(long a)
		{
			numShowText.text = StringUtils.FormatBalanceStr(a);
		}, 0.5f);
		AddModifyChipsText(mAllGameChip, mTableJackPotText, true, false, null, 0.5f);
	}

	private string GetRoomTypeText(RoomType eType)
	{
		string empty = string.Empty;
		switch (eType)
		{
		case RoomType.enRoomType_Smallest:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLLEST);
			break;
		case RoomType.enRoomType_Small:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLL);
			break;
		case RoomType.enRoomType_Medium:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_MEDIUM);
			break;
		case RoomType.enRoomType_Large:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_LARGE);
			break;
		case RoomType.enRoomType_VIP:
			empty = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_VIP);
			break;
		}
		return empty;
	}

	public Sprite GetCardSprite(int index)
	{
		// A null sprite slot falls back to the first card face.
		return cardFornt[index] ?? cardFornt[0];
	}

	/// <summary>
	/// Later checks override earlier ones: check text, then call text, then all-in text. For
	/// example, check true, call 100 and all-in 0 gives the call text with 100. The result is empty
	/// when none apply.
	/// </summary>
	private string GetDoThingText(DominoProto.SC_SUBS_NOTICE_BET msg)
	{
		bool bShowCheck = msg.bShowCheck;
		long num = msg.callValue;
		long num2 = msg.iAllInVal;
		string text = string.Empty;
		if (bShowCheck)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_2);
		}
		if (num > 0)
		{
			text = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_1), num);
		}
		if (num2 > 0)
		{
			text = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_0), num2);
		}
		return text;
	}

	/// <summary>
	/// The param must be a StandNtfInfo. An event outside the sequence window returns before any UI
	/// change. The player's chips are read before their mode changes and are then written back as
	/// their total.
	/// </summary>
	private void HandleUpdateStandUpEvent(int eventID, object param)
	{
		UnityEngine.Debug.Log(" ========================== HandleUpdateStandUpEvent ==========================");
		int charID = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
		StandNtfInfo standNtfInfo = (StandNtfInfo)param;
		if (ProcessNeedRevertGame(standNtfInfo.standData.logicSeq))
		{
			return;
		}
		int clientChair = standNtfInfo.clientChair;
		AddMoveHistoryStandUp(mGamePlayerList[clientChair].GetUserName());
		long currentChip = mGamePlayerList[clientChair].GetPlayerMoney();
		if (mGamePlayerList[clientChair].IsSelfPlayer)
		{
			mGamePlayerList[clientChair].SetPlayerMode(DominoProto.enPlayerMode.enPlayerMode_Watch, true);
			CloseAllWinWindow();
			mAddChipsButton.gameObject.SetActive(false);
		}
		ClientProto.SC_CMD_ROOM_ENTER_body enterRoomData = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		ClientProto.RoomMember[] memberlist = enterRoomData.memberlist;
		mGamePlayerList[clientChair].SetPlayerTotalMoney(currentChip);
		// The first member found on the leaving chair triggers a rebuild of the lobby's cached
		// member list without that chair, shrinking it by one.
		for (int i = 0; i < memberlist.Length; i++)
		{
			if (memberlist[i].chair == clientChair)
			{
				enterRoomData.memberlist = new ClientProto.RoomMember[memberlist.Length - 1];
				int num = 0;
				for (int j = 0; j < memberlist.Length; j++)
				{
					if (memberlist[j].chair != clientChair)
					{
						enterRoomData.memberlist[num] = memberlist[j];
						num++;
					}
				}
				break;
			}
		}
		if (mUserBar != null)
		{
			mUserBar.FadeInImmediately();
		}
		CheckTableState();
		SetDealerPositionByChair();
		// The reason is shown as a tip only to the local player, and only when it is a non-empty
		// string that parses as a positive integer. The null and empty checks short-circuit before
		// int.Parse.
		if (standNtfInfo.standData.reason != null && standNtfInfo.standData.reason.Length > 0 && standNtfInfo.standData.chair == charID && int.Parse(standNtfInfo.standData.reason) > 0)
		{
			GameManager.Show_Msg(standNtfInfo.standData.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
		}
	}

	private bool ProcessNeedRevertGame(int iSeq)
	{
		UnityEngine.Debug.LogError("ISEQ:" + iSeq + ":" + mLogicSeq);
		// Accepts a sequence equal to the stored one or up to two ahead, then stores it. With
		// mLogicSeq 10, values 10, 11 and 12 pass, while 9 or 13 set mLogicSeq to -1, delay the
		// next heartbeat by 2 s and request a revert. While the value is -1, only -1, 0 or 1 pass
		// until a room rebuild reseeds it.
		if (mLogicSeq != iSeq && mLogicSeq != iSeq - 1 && mLogicSeq != iSeq - 2)
		{
			UnityEngine.Debug.LogError("ProcessNeedRevertGame:" + iSeq + ":" + mLogicSeq);
			mLogicSeq = -1;
			Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
			Network.RequestRevertGame();
			return true;
		}
		mLogicSeq = iSeq;
		return false;
	}

	private void HandleUpdateRoomDataEvent(int eventID, object param)
	{
		UnityEngine.Debug.Log("==========HandleUpdateRoomDataEvent=========");
		HandleSelfEnterEvent();
	}

	public int GetMaxTableCap()
	{
		return mMaxTableCapatily;
	}

	private void OnEnable()
	{
		// Listeners are added on each enable, and the chip text and chip level are reset.
		mBackButton.onClick.AddListener(OpenBackPage);
		mChatButton.onClick.AddListener(OnChatBtnClick);
		mJackpotButton.onClick.AddListener(OnJackpotBtnClick);
		mHistoryButton.onClick.AddListener(OpenHistoryPage);
		mAddChipsButton.onClick.AddListener(OnAddChipsBtnClick);
		mGame4ChipsText.text = "0";
		curChipsLevel = 0;
	}

	/// <summary>
	/// Like GetDoThingText, but the all-in text wins only when the call is at least the all-in
	/// amount. Call 100 with all-in 80 shows all-in 80; call 50 with all-in 80 shows call 50.
	/// </summary>
	private string GetNoticeBetText(DominoProto.SC_SUBS_NOTICE_BET msg)
	{
		bool bShowCheck = msg.bShowCheck;
		long num = msg.callValue;
		long num2 = msg.iAllInVal;
		string text = string.Empty;
		if (bShowCheck)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_2);
		}
		if (num > 0)
		{
			text = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_1), num);
		}
		if (num2 > 0 && num >= num2)
		{
			text = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_0), num2);
		}
		return text;
	}

	public void Change2TwoLineText(Text txt)
	{
		// The parent is 105 wide for up to six characters, plus 8 per extra character (nine
		// characters give 129), and its height is kept.
		if (txt.text.Length > 6)
		{
			txt.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(105 + 8 * (txt.text.Length - 6), txt.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
		}
		else
		{
			txt.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(105f, txt.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
		}
	}

	/// <summary>
	/// Works in two passes. The first pass picks the payload whose logicSeq must pass the window
	/// check, for types 14, 7, 1, 2, 3, 4, 5 and 12. The second pass dispatches only if no revert
	/// was requested. Type 2 advances the sequence without other handling. Types 8, 9 and 10 do
	/// nothing, and type 16 is handled without a sequence check.
	/// </summary>
	private void HandleUpdateGameDataSyncEvent(int eventID, object param)
	{
		PBEvent pBEvent = (PBEvent)param;
		bool flag = false;
		switch (pBEvent.type)
		{
		case 14:
			flag = ProcessNeedRevertGame(pBEvent.LastHaichiData.logicSeq);
			break;
		case 7:
			flag = ProcessNeedRevertGame(pBEvent.StartCmdResultData.logicSeq);
			break;
		case 1:
			flag = ProcessNeedRevertGame(pBEvent.CallPlayerData.logicSeq);
			break;
		case 2:
			flag = ProcessNeedRevertGame(pBEvent.CheckPlayerData.logicSeq);
			break;
		case 3:
			flag = ProcessNeedRevertGame(pBEvent.FoldPlayerData.logicSeq);
			break;
		case 4:
			flag = ProcessNeedRevertGame(pBEvent.GameTurnData.logicSeq);
			break;
		case 5:
			flag = ProcessNeedRevertGame(pBEvent.PotListData.logicSeq);
			break;
		case 12:
			flag = ProcessNeedRevertGame(pBEvent.CompCardsResultData.logicSeq);
			break;
		}
		if (flag)
		{
			return;
		}
		switch (pBEvent.type)
		{
		case 14:
			OnHandleGameDataSyncLastHaiChi(pBEvent.LastHaichiData);
			break;
		case 7:
			OnHandleGameDataSyncStart(pBEvent.StartCmdResultData);
			break;
		case 1:
			OnHandleGameDataSyncCall(pBEvent.CallPlayerData);
			break;
		case 2:
			break;
		case 3:
			OnHandleGameDataSyncFold(pBEvent.FoldPlayerData);
			break;
		case 4:
			OnHandleGameDataSyncNextTurn(pBEvent.GameTurnData, true);
			break;
		case 5:
			OnHandleGameDataSyncUpdatePot(pBEvent.PotListData);
			break;
		case 8:
			break;
		case 9:
			break;
		case 10:
			break;
		case 12:
			OnHandleGameDataSyncEndResult(pBEvent.CompCardsResultData);
			break;
		case 16:
			HandlePushShowCards(pBEvent.ShowCardsData);
			break;
		}
	}

	/// <summary>
	/// Applies the same ring-buffer rule as AddMoveHistory to the given line.
	/// </summary>
	private void UpdateSinglePlayerDataForRoomFromData(string data)
	{
		if (moveHistory.Count >= 191)
		{
			moveHistory[curHistoryStrHeadIndex] = data;
			curHistoryStrHeadIndex = ((++curHistoryStrHeadIndex <= MAX_HISTOYR_STR_COUNT) ? curHistoryStrHeadIndex : 1);
			if (moveHistory.Count == MAX_HISTOYR_STR_COUNT)
			{
				moveHistory.Add(curHistoryStrHeadIndex.ToString());
			}
			else
			{
				moveHistory[MAX_HISTOYR_STR_COUNT] = curHistoryStrHeadIndex.ToString();
			}
			moveHistory[0] = UIGame5ChatPage.SET_MOVEHIS_FLAG.UnDone.ToString();
		}
		else
		{
			moveHistory.Add(data);
			moveHistory[0] = UIGame5ChatPage.SET_MOVEHIS_FLAG.UnDone.ToString();
		}
	}

	private void OpenHistoryPage()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
		if (mHisdtoryAnimator != null)
		{
			mHisdtoryAnimator.Play("ui_quan", 0, 0f);
		}
		MonoBehaviour.print("history page open start time : " + Time.realtimeSinceStartup);
		Debug.Log("openhistory:" + Time.realtimeSinceStartup);
		// The report query is sent only on the first open; every open restarts the button
		// animation and opens the history and chat pages straight away.
		if (mOpenHistoryPageTimes == 0)
		{
			SndCmdQueryReport();
		}
		mOpenHistoryPageTimes++;
		GameObject gameObject = UIManager.OpenPage(UIManager.S_HISTORYPAGE_GAME5, false);
		UIManager.OpenPage(UIManager.S_FIVEDRAGONS_CHAT, false);
		if (gameObject != null)
		{
			UIGame5HistoryPage component = gameObject.GetComponent<UIGame5HistoryPage>();
			if (component != null)
			{
				component.OpenPageNow();
			}
		}
	}

	/// <summary>
	/// The outer loop only finds index 0, since ChairConvert(0) is 0. The views are then processed
	/// one every 0.12 s to hide guides and start the free-seat countdown from the user bar's time.
	/// For the view on the local seat, the work targets the next view (wrapping) and also disables
	/// its icon animator and completes its chip value at once.
	/// </summary>
	private IEnumerator MapSyctag(int[] seatPlayersFlags, float yn0)
	{
		int i = 0;
		while (i < seatPlayersFlags.Length)
		{
			if (i == ChairConvert(0))
			{
				i = 0;
				while (i < mGame4PlayerArray.Length)
				{
					if (mGame4PlayerArray[i].ChairID == mCurSitNum)
					{
						int index = (i + 1) % mGame4PlayerArray.Length;
						if (mGame4PlayerArray[index].GetImmediatePlayerIcon() != null)
						{
							mGame4PlayerArray[index].GetImmediatePlayerIcon().transform.GetComponent<Animator>().enabled = false;
						}
						if (mGame4PlayerArray[index].GetImmediatePlayerMoneyText() != null)
						{
							mGame4PlayerArray[index].GetImmediatePlayerMoneyText().GetComponent<Chips>().ValueImmediateChange();
						}
						mGame4PlayerArray[index].HideGuideAni();
						mGame4PlayerArray[index].StartFreeSeatTimeCount(mUserBar.GetCountTime());
						yield return new WaitForSeconds(0.12f);
					}
					else
					{
						mGame4PlayerArray[i].HideGuideAni();
						mGame4PlayerArray[i].StartFreeSeatTimeCount(mUserBar.GetCountTime());
						yield return new WaitForSeconds(0.12f);
					}
					i++;
				}
				break;
			}
			i++;
		}
	}

	private void AddMoveHistoryStandUp(string name)
	{
		string text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_STANDUP);
		text = text.Replace("{NAME}", name);
		AddMoveHistory(text);
	}

	private void HandleUpdatePreSelection(DominoProto.SC_SUBS_PRE_SELECTION preSelection)
	{
		UnityEngine.Debug.Log("==== ProcessPreSelection ====");
		if (mUserBar != null)
		{
			// Forwards the pre-selection to the user bar when one exists.
			mUserBar.PreSelection(preSelection);
		}
	}

	private void OpenBackPage()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
		if (mBackAnimator != null)
		{
			mBackAnimator.Play("ui_quan", 0, 0f);
		}
		GameObject gameObject = UIManager.OpenPage(UIManager.S_FIVEDRAGONS_BACK, false);
		if (gameObject != null)
		{
			// DoBackProcess runs on every UIGame5BackPage found on the opened page or its
			// children.
			UIGame5BackPage[] componentsInChildren = gameObject.GetComponentsInChildren<UIGame5BackPage>();
			if (componentsInChildren != null)
			{
				UIGame5BackPage[] array = componentsInChildren;
				foreach (UIGame5BackPage uIGame5BackPage in array)
				{
					uIGame5BackPage.DoBackProcess();
				}
			}
		}
	}

	private void ShowAllPlayerSelectOrCheck()
	{
		for (int i = 0; i < mGame4PlayerArray.Length; i++)
		{
			mGame4PlayerArray[i].ShowPlayerSelectAndCheck();
		}
	}
}
