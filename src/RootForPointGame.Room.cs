/*
 * Runs the room side of the card table: setup, game messages, seat layout, bet turns, dealing,
 * results, timers and teardown. Awake registers OnGameMessage for each sub-command in
 * HANDLED_SUBCMDS and listeners for several global event ids, and Start rebuilds the table from
 * the stored room-enter body. OnGameMessage parses each message's JSON; most kinds are packed into
 * a PBEvent and re-sent on event 9 for ProcessNotify, while a few are handled at once. The
 * handlers share table state: the banker chair, max player count, logic sequence and check-card
 * end time, which ProcessShowTimeTime reads on each call. OnDestroy undoes the registrations made
 * in Awake and restores free screen rotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientProto;
using DG.Tweening;

using PointGame;
using UnityEngine;
using UnityEngine.UI;

public partial class RootForPointGame : MonoBehaviour
{
    /// <summary>
    /// Builds the dealing order from the chair after the banker, wrapping to chair 0 and ending at
    /// the banker. Only players who are playing and have not folded are kept. The order, the cards
    /// and the timing values go to DealCards. Example: with the banker at index 2 and five entries,
    /// indices are visited as 3,4,0,1,2 before filtering.
    /// </summary>
    void ProcessCheckHandEnd(int[] cardsList, int num, bool isreconnect)
    {
        // Integer division, so num 1000 gives 4 and any num below 250 gives 0.
        int delaytime = num / 250;
        var locallst = new List<int>();
        for (int i = mZhuangJiaChair + 1; i < mGamePlayerList.Count; i++)
        {
            if (mGamePlayerList[i].IsPlaying() && !mGamePlayerList[i].IsPlayerFold)
            {
                locallst.Add(mGamePlayerList[i].ChairID);
            }
        }
        for (int i = 0; i < mZhuangJiaChair + 1; i++)
        {
            if (mGamePlayerList[i].IsPlaying() && !mGamePlayerList[i].IsPlayerFold)
            {
                locallst.Add(mGamePlayerList[i].ChairID);
            }
        }

        int countstarttime;
        int countsttime;
        int delaytiem1;
        // A live deal starts at an index equal to the player count, uses 3 and delay 1, and opens
        // a countdown window of mCountTableTime. A reconnect starts at three times the player
        // count and opens no countdown window.
        if (!isreconnect)
        {
            countstarttime = locallst.Count;
            countsttime = 3;
            delaytiem1 = 1;

            mCountAllTime = mCountTableTime;
            mCountSubTime = 0;
        }
        else
        {
            countstarttime = locallst.Count * 3;
            countsttime = 0;
            delaytiem1 = 3;

            mCountAllTime = 0;
            mCountSubTime = 0;
        }
        // Deadline in real seconds. Example: delaytime 4 and mCountTableTime 10 put it 1 + 0.5 +
        // 10 = 11.5 s from now. ProcessShowTimeTime reads this value for the check-card countdown
        // text.
        mCheckCardEndTime = delaytime / 4f + 0.5f + mCountTableTime + Time.realtimeSinceStartup;
        if (isreconnect)
        {
            // A negative deadline makes ProcessShowTimeTime skip the countdown text entirely.
            mCheckCardEndTime = -1f;
        }

        // Example: four players on a live deal with num 500 give 4 - 2 = 2.
        int lastpostindex = countstarttime - delaytime;

        m_3DController.DealCards(locallst.ToArray(), cardsList, countsttime, delaytiem1, lastpostindex,
            isreconnect);
    }
    
    /// <summary>
    /// Reached through mGameResultControl.OnShowJackPotWin, which Awake subscribes. The sound and
    /// the 3-second jackpot display run only when the page opens and carries a
    /// UIPointWinJackpotPage.
    /// </summary>
    public void OnResultShowJackPotWin(DominoProto.JackpotRes vo9)
    {
        Debug.LogError("showJackPotWin");
        GameObject objToggle = UIManager.OpenPage(UIManager.S_POINT_WINJACKPOT, false);
        if (objToggle != null)
        {
            var jackpotWIn = objToggle.GetComponent<UIPointWinJackpotPage>();
            if (jackpotWIn != null)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_JACKPOT);
                jackpotWIn.OnShowJackpotPage(vo9.winJetton, 3f);
            }
        }
    }
    
    /// <summary>
    /// Handles three jobs on each call: the Escape key opens the back-to-lobby box, the jackpot
    /// value is polled every 10 seconds, and the check-card countdown text is refreshed from
    /// mCheckCardEndTime.
    /// </summary>
    void ProcessShowTimeTime()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While mEscapeMessageBox holds a page, repeated Escape presses do not open a second
            // box.
            if (mEscapeMessageBox == null)
            {
                EscapeExitMessageBox();
            }
        }
        if (Time.time > mNextQueryJeackPotTime)
        {
            // When the object's name ends in "v" (any case), no request is sent and the next query
            // time is not moved. The check therefore repeats on every call.
            if (!gameObject.name.ToLower().EndsWith("v"))
            {
                mNextQueryJeackPotTime = Time.time + 10;
                LMMonoSingleton<LobbyManager>.GetInstance().RequestJackpotValue();
            }
        }

        if (mCheckCardEndTime > 0f)
        {
            // Text shows only while the deadline is ahead and the remaining time, less
            // mCountSubTime, fits within mCountAllTime. Example: mCountAllTime 10 and sub 0; 10.8
            // s left stays hidden, 9.3 s left shows Ceil(9.3) = 10. Rounding up means the last
            // partial second reads 1, never 0.
            if (mCheckCardEndTime > Time.realtimeSinceStartup &&
                (mCheckCardEndTime - Time.realtimeSinceStartup) - mCountSubTime <= mCountAllTime)
            {
                string loctext = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_CHECK_CARD_TIME);
                mCheckCardTimeText.text = loctext.Replace(CHECK_CARD_KEY_TIME,
                    Mathf.Ceil(mCheckCardEndTime - Time.realtimeSinceStartup).ToString());
            }
            else
            {
                // Reached once the deadline passes. HandleSCSUBSNOTICEBET moves the deadline one
                // second into the past to land here and clear the text.
                mCheckCardTimeText.text = string.Empty;
            }
        }
    }
    
    /// <summary>
    /// Linear search that skips inactive player objects and returns the first ID match, or null if
    /// none matches.
    /// </summary>
    UIPointPlayer GetPointPlayerByPlayerId(string playerId)
    {
        for (int i = 0; i < mGamePlayerList.Count; ++i)
        {
            if (mGamePlayerList[i].gameObject.activeSelf && mGamePlayerList[i].GetID() == playerId)
            {
                return mGamePlayerList[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// Write-only; sets the same flag as IsSeated, which ProcessRoomEnter reads to choose its
    /// seat-rotation branch.
    /// </summary>
    public bool IsSitDown {
        set {
            mIsSitDown = value;
        }
    }
    
    //比牌
    public void HandleSCSUBSCOMPCARDSRES(DominoProto.SC_SUBS_COMP_CARDS_RES vpi)
	{
        // Reached through mGameResultControl.OnShowPlayerCard. Every player's poker state is
        // cleared first, then hole cards are shown for each compared chair except the local one.
        DominoProto.CmpPlayer[] CmpArray = vpi.AllPlayerCmpRes;
        int mLocalChairId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            mGamePlayerList[i].ClearPokerState();
        }
        for (int i = 0; i < CmpArray.Length; i++)
        {
            if (mLocalChairId != CmpArray[i].CharId)
            {
                m_3DController.SetHandCards(CmpArray[i].CharId, CmpArray[i].holeCards, true);
            }
        }
    }

    /// <summary>
    /// Row mMaxPlayer of mSetOpenSet marks the UI slots in use with 1, and the chair id counts only
    /// marked slots. Example: a row starting 1,0,1,1 maps chair 0 to slot 0 and chair 1 to slot 2.
    /// A chair id at or past the number of marked slots logs and returns null.
    /// </summary>
    public UIPointPlayer GetBaseShowPlayer(int iChairId)
    {
        int arrCount = 0;
        for (int j = 0; j < mGame4PlayerArray.Length; j++)
        {
            if (mSetOpenSet[mMaxPlayer, j] == 1)
            {
                if (iChairId == arrCount)
                {
                    return mGame4PlayerArray[j];
                }
                arrCount++;
            }
        }
        Debug.LogError("收到比实际大的iChairId:" + iChairId + " MaxPlayer:" + mMaxPlayer +
                       "当前玩家数量: " + mGame4PlayerArray.Length + " " + arrCount);
        return null;
    }
    
    /// <summary>
    /// Zero maps to itself; others count back from mMaxPlayer. Example: with mMaxPlayer 5, input 1
    /// gives 4 and input 4 gives 1.
    /// </summary>
    int ConvertInputChairIdToInChairId(int input)
    {
        if (input == 0)
        {
            return 0;
        }
        return mMaxPlayer - input;
    }
    
    /// <summary>
    /// Tweens only the anchored y to endValue and keeps x; the tween length comes from mJumpTime.
    /// The tween is returned and also kept in mJumpTweenerLst.
    /// </summary>
    Tween DoMoveJumpTexts(Text target, float endValue, float duration)
    {
        Tweener jumpTween = DOTween.To(() => target.rectTransform.anchoredPosition,
            v => target.rectTransform.anchoredPosition = v, new Vector2(target.rectTransform.anchoredPosition.x, endValue), mJumpTime);
        mJumpTweenerLst.Add(jumpTween);
        return jumpTween;
    }

    /// <summary>
    /// Reached through mGameResultControl.OnEnd, and acts only if a result playback has started.
    /// The result controller is stopped before the table UI is cleared and the 3D table is reset.
    /// </summary>
    public void OnResultEnd()
    {
        if (mIsStartPlayResult)
        {
            mGameResultControl.Stop();
            CleanUpTableResult();
            m_3DController.Check_ShowResultEffect(false);
            m_3DController.ResetTable(true);
        }
    }

    /// <summary>
    /// Sets the static _instance and locks the screen to landscape; OnDestroy clears both.
    /// </summary>
    void InitInstance()
    {
        _instance = this;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    /// <summary>
    /// Plays the click sound and restarts the "ui_quan" animation from time 0, then shows the back
    /// page if it opens.
    /// </summary>
    void HandleBackButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
        if (mBackAnimator != null)
        {
            mBackAnimator.Play("ui_quan", 0, 0f);
        }
        GameObject backPageGo = UIManager.OpenPage(UIManager.S_POINT_BACK, false);
        if (backPageGo != null)
        {
            var backPage = backPageGo.GetComponent<UIPointBackPage>();
            if (backPage != null)
            {
                backPage.ShowPage();
            }
        }
    }

    /// <summary>
    /// Room types outside the five listed return an empty string.
    /// </summary>
    string GetRoomTypeName(RoomType roomType)
    {
        string name = string.Empty;
        switch (roomType)
        {
            case RoomType.enRoomType_Smallest:
                name = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLLEST);
                break;
            case RoomType.enRoomType_Small:
                name = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_SAMLL);
                break;
            case RoomType.enRoomType_Medium:
                name = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_MEDIUM);
                break;
            case RoomType.enRoomType_Large:
                name = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_LARGE);
                break;
            case RoomType.enRoomType_VIP:
                name = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_ROOMLIST_TAP_VIP);
                break;
        }
        return name;
    }

    /// <summary>
    /// Reached from OnGameMessage on the jackpot-win sub-command; shows the same page, sound and
    /// 3-second display as OnResultShowJackPotWin.
    /// </summary>
    public void HandleSCSUBJACKPOTWIN(DominoProto.JackpotRes msg)
	{
		Debug.LogError ("showJackPotWin");
		GameObject objToggle = UIManager.OpenPage(UIManager.S_POINT_WINJACKPOT, false);
		if (objToggle != null)
		{
			var effect_winjackpot = objToggle.GetComponent<UIPointWinJackpotPage> ();
			if (effect_winjackpot != null) 
			{
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_JACKPOT);
                effect_winjackpot.OnShowJackpotPage( msg.winJetton, 3f);
			}
		}
	}
    
    /**
     * return base player start Index 
     * */
    int ConvertChairIdToBaseIndex(int input)
    {
        // Same mapping as ConvertInputChairIdToInChairId: 0 stays 0, otherwise mMaxPlayer - input.
        if (input == 0)
        {
            return 0;
        }
        return mMaxPlayer - input;
    }
    
    /// <summary>
    /// Only non-local chairs that are playing and whose betType is not 1 are updated. Statuses 2
    /// and 3 pass 3 to SetCardShow; statuses 4 and 9 pass 4. Any other status leaves the cards as
    /// they are.
    /// </summary>
    void SuperwiseGameStatus(DominoProto.SC_SUBS_GAME_STATUS msg)
    {
        int mLocalChairId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        for (int i = 0; i < msg.chairStatusList.Length; i++)
        {
            if (msg.chairStatusList[i].charId != mLocalChairId)
            {
                if (msg.chairStatusList[i].isPlaying && msg.chairStatusList[i].betType != 1)
                {
                    if (msg.gamePlayingStatus == 2)
                    {
                        m_3DController.SetCardShow(msg.chairStatusList[i].charId, null, 3);
                    }
                    else if (msg.gamePlayingStatus == 3)
                    {
                        m_3DController.SetCardShow(msg.chairStatusList[i].charId, null, 3);
                    }
                    else if (msg.gamePlayingStatus == 4)
                    {
                        m_3DController.SetCardShow(msg.chairStatusList[i].charId, null, 4);
                    }
                    else if(msg.gamePlayingStatus == 9)
                    {
                        m_3DController.SetCardShow(msg.chairStatusList[i].charId, null, 4);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignores both arguments and shows one fixed localized tip.
    /// </summary>
    void javaMsg_onJackpot(int code, object msg)
    {
        ShowCommonTipsUI(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_BUY_JACKPOT_TIPS_3));
    }
    
    /// <summary>
    /// Does nothing for either state when no 3D controller is set.
    /// </summary>
    void IsOpenLight(bool vqd)
    {
        if (vqd)
        {
            if (m_3DController != null)
                m_3DController.Check_AllLightOpen();
        }
        else
        {
            if (m_3DController != null)
                m_3DController.Check_AllLightClose();
        }
    }

    /// <summary>
    /// AddListener appends rather than replaces, so each call adds another handler to every button.
    /// The chip text and chip level are reset here too.
    /// </summary>
    private void ProcessButtonEvent()
    {
        mBackButton.onClick.AddListener(HandleBackButtonClick);
        mChatButton.onClick.AddListener(HandleChatButtonClick);
        mJackpotButton.onClick.AddListener(HandleJackpotButtonClick);
        mHistoryButton.onClick.AddListener(HandleHistoryButtonClick);
        mAddChipsButton.onClick.AddListener(__AddChips);

        mGame4ChipsText.text = "0";
        curChipsLevel = 0;
    }

    /**微调UI元素位置 **/
    public void SetPlayerCardSize(Text FipGoText)
    {
        // Widens the text's parent by 8 units for each character past 6, from a base of 105, and
        // keeps its height. Example: a 9-character text gives 105 + 8 * 3 = 129.
        if (FipGoText.text.Length > 6)
        {
            FipGoText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(105 + 8 * (FipGoText.text.Length - 6), FipGoText.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            FipGoText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(105, FipGoText.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        }
        
    }
    
    /// <summary>
    /// Resets pokers on every UI slot, whether or not it is in use.
    /// </summary>
    void ExitAllPlayerWin()
    {
        for (int i = 0; i < mGame4PlayerArray.Length; i++)
        {
            mGame4PlayerArray[i].ResetPokers();
        }
    }

    public int GetMaxPlayer()
    {
        return mMaxPlayer;
    }

    /// <summary>
    /// The box page is removed first whatever was chosen. Only OK sets the loading page and game
    /// id, shows the network tips page and sends the back-lobby command.
    /// </summary>
    void OnBackLobbyMessageBoxResult(MessageBoxResult result)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        if (result == MessageBoxResult.OK)
        {
            LMMonoSingleton<GameManager>.GetInstance().SetLoadingPage(GameManager.EnumFunction.enFunc_DominoPage);
            LMMonoSingleton<GameManager>.GetInstance().SetCurGameId(mGameID);
            UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
            // The command number travels inside the JSON payload.
            string json = JsonUtility.ToJson(new CS_CMD_ROOM_BACKLOBBY { cmd = 32 });
            Network.SendDataToNetwork(json, false);
        }
    }

    /// <summary>
    /// Every active player whose ID matches shows the message. Content type 3 is passed as
    /// ShowTalk's first argument.
    /// </summary>
    public void HandleSCCMDCHAT(SC_CMD_CHAT msg)
    {
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            if (mGamePlayerList[i].gameObject.activeSelf && mGamePlayerList[i].GetID() == msg.body.playerId)
            {
                mGamePlayerList[i].ShowTalk(msg.body.content.type == 3, msg.body.content.tent, mEmojAllSpriteLists);
            }
        }
    }

    /// <summary>
    /// One to five players use a 5-seat table, and six or seven use a 7-seat table. Any other count
    /// is logged: mMaxTableCapatily keeps its earlier value while mMaxPlayer still takes the new
    /// count. The 3D controller is then initialised with that capacity.
    /// </summary>
    void InitTableCapacity(int playerCount)
    {
        mMaxPlayer = playerCount;
        switch (playerCount)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                mMaxTableCapatily = 5;
                break;
            case 6:
            case 7:
                mMaxTableCapatily = 7;
                break;
            default:
                Debug.LogError("error player count form server : " + playerCount);
                break;
        }
        mGame4ChipsText.text = "0";
        curChipsLevel = 0;
        if (m_3DController != null)
        {
            m_3DController.Init(mMaxTableCapatily);
        }
    }

    /// <summary>
    /// Rebuilds the whole table from the stored room-enter body; called from Start and from event
    /// 6. It returns at once when no body is stored.
    /// </summary>
    void ProcessRoomEnter()
    {
        SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (enterBody == null)
        {
            return;
        }

        // Pending win history is added once, then cleared so a later rebuild does not repeat it.
        if (!string.IsNullOrEmpty(PlayerWinHisStr))
        {
            AddMoveHistory(PlayerWinHisStr);
            PlayerWinHisStr = null;
        }
        // After sitting down, slot positions rotate from mCurSitNum and wrap at the table
        // capacity. Example: capacity 5 and mCurSitNum 3 give positions 3,4,0,1,2. When mCurSitNum
        // is -1, both loops are skipped. The flag is cleared so the next rebuild takes the other
        // branch.
        if (mIsSitDown)
        {
            mIsSitDown = false;
            int seatIndex = mCurSitNum;
            for (int i = 0; i < mGame4PlayerArray.Length && mCurSitNum != -1; i++)
            {
                mGame4PlayerArray[i].UpdatePosition(seatIndex, -1);
                seatIndex++;
                seatIndex = seatIndex > mMaxTableCapatily - 1 ? 0 : seatIndex;
            }
            for (int i = 0; i < mMaxTableCapatily && mCurSitNum != -1; i++)
            {
                mGame4PlayerArray[i].Refresh();
            }
        }
        else
        {
            // This runs before InitTableCapacity, so the loop bound is the capacity from the
            // previous call.
            for (int i = 0; i < mMaxTableCapatily && mCurSitNum != -1; i++)
            {
                mGame4PlayerArray[i].UpdatePosition();
            }
            InitTableCapacity(enterBody.roomInfo.maxmember);
            Test5MList();
        }
        if (mTurnBar != null)
        {
            mTurnBar.HideTurn();
        }
        if (mUserBar != null)
        {
            mUserBar.OnUserNextRound();
        }
        // Stops the countdown, coroutines and pot tweens left over from before, and zeroes the pot
        // display.
        SetCountDownStart(false);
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
            SetTablePotValue(0);
        }
        if (mChipTextChangeCor != null)
        {
            StopCoroutine(mChipTextChangeCor);
            mChipTextChangeCor = null;
            SetTablePotValue(0);
        }
        // Each active all-in chip root gets its first sprite back, has children "Chips (1)" to
        // "Chips (7)" hidden and is hidden itself. Its text resets to "0". Transform.Find looks
        // children up by these exact names.
        if (mGame5AllinChipsRoot != null)
        {
            for (int i = 0; i < mGame5AllinChipsRoot.Length; i++)
            {
                GameObject chipsRoot = mGame5AllinChipsRoot[i];
                if (chipsRoot != null && chipsRoot.activeSelf)
                {
                    chipsRoot.transform.Find("Chips").GetComponent<Image>().sprite = mChipsImage[0];
                    for (int j = 1; j <= 7; j++)
                    {
                        chipsRoot.transform.Find("Chips (" + j + ")").gameObject.SetActive(false);
                    }
                    chipsRoot.SetActive(false);
                }
                if (mGame5AllinChipsText[i] != null)
                {
                    mGame5AllinChipsText[i].text = "0";
                }
            }
        }
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
        UIManager.RemovePageByName(UIManager.S_POINT_CHAT);
        UIManager.RemovePageByName(UIManager.S_POINT_JACKPOT);
        // The reconnect tip appears only when the enter body is flagged as a reconnect.
        if (enterBody.isReconnect)
        {
            ShowCommonTipsUI(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_REVERT_OVER));
        }

        FixRoomInfo roomInfo = enterBody.roomInfo;
        if (roomInfo == null)
        {
            Debug.LogError("RoomInfo is null !!");
        }
        string roomPrivate = roomInfo.fixRoomPrivate;
        if (roomPrivate == null)
        {
            Debug.LogError("fixRoomPrivate is null !!");
        }
        // The room's private data is a JSON string parsed into the texas info, which is cached
        // along with mMaxGold.
        DominoProto.FixRoomTexasInfo texasInfo = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(roomPrivate);
        mFixRoomTexasInfoCache = texasInfo;
        mMaxGold = texasInfo.maxGold;
        if (texasInfo == null)
        {
            Debug.LogError("fixRoomTexasInfo is null !!");
        }

        // Pads the room id to three digits: 7 gives "007", 42 gives "042", and 123 and above are
        // unchanged. int.Parse throws on a non-numeric id.
        int roomId = int.Parse(roomInfo.roomId);
        string roomIdText;
        if (roomId < 10)
        {
            roomIdText = "00" + roomId;
        }
        else if (roomId < 100)
        {
            roomIdText = "0" + roomId;
        }
        else
        {
            roomIdText = roomId.ToString();
        }
        mTypeText.text = GetRoomTypeName((RoomType)roomInfo.roomtype) + " " + roomIdText;
        mChipsText.text = StringUtils.FormatBalanceStr(texasInfo.smallStake);
        mSmallBlind = texasInfo.smallStake;
        mMaxPlayer = roomInfo.maxmember;
        mGameID = enterBody.gameid;
        mRoomID = enterBody.roomid;
        if (mGame4BuyJackpot != null)
        {
            mGame4BuyJackpot.SetBuyJackpotMoney(texasInfo.buyjackpot1, texasInfo.buyjackpot2, texasInfo.buyjackpot3);
        }
        SetCountDownStart(enterBody.isCountDownStart);
        // Only slots marked 1 in row mMaxPlayer of mSetOpenSet are reset to the default mode.
        for (int i = 0; i < mGame4PlayerArray.Length; i++)
        {
            if (mSetOpenSet[mMaxPlayer, i] == 1)
            {
                mGame4PlayerArray[i].SetMode(DominoProto.enPlayerMode.enPlayerMode_Default, false);
            }
        }
        m_3DController.RefreshPlayerHistory(DominoProto.enPlayerMode.enPlayerMode_Default);
        // Seeds the sequence that ProcessNeedRevertGame compares incoming messages against.
        mLogicSeq = texasInfo.gameStatus.logicSeq;
        ProcessLayOut(enterBody);
        Debug.LogError("isContDownStart:" + enterBody.isCountDownStart);
        // RestoreGameStatus sums the pots into mAllGameChip, so it must run before the pot value
        // is shown.
        RestoreGameStatus(texasInfo.gameStatus, enterBody.isCountDownStart);
        SetTablePotValue(mAllGameChip);
    }

    /// <summary>
    /// A negative local chair id means no seat, and the take-coin page stays open.
    /// </summary>
    void CloseSeatPageIfSeated()
    {
        int localChairId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        if (localChairId >= 0)
        {
            UIManager.RemovePageByName(UIManager.S_TAKE_COIN);
        }
    }

    /// <summary>
    /// True unless the account id appears in the room's member list; also true when the account or
    /// enter body is missing.
    /// </summary>
    bool IsSpectator()
    {
        bool isSpectator = true;
        AccountBaseInfo account = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (account != null && enterBody != null)
        {
            string accountId = account.id;
            for (int i = 0; i < enterBody.memberlist.Length; i++)
            {
                RoomMember member = enterBody.memberlist[i];
                if (member.id == accountId)
                {
                    isSpectator = false;
                    break;
                }
            }
        }
        return isSpectator;
    }

    static void NoOpCallback()
    {
    }

    /// <summary>
    /// Gives the same result as IsSpectator for the same account and enter body.
    /// </summary>
    bool IsLocalPlayerNotInRoom()
    {
        bool notInRoom = true;
        AccountBaseInfo account = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
        SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (account != null && enterBody != null)
        {
            string accountId = account.id;
            for (int i = 0; i < enterBody.memberlist.Length; i++)
            {
                RoomMember member = enterBody.memberlist[i];
                if (member.id == accountId)
                {
                    notInRoom = false;
                    break;
                }
            }
        }
        return notInRoom;
    }

    /// <summary>
    /// Starts a bet turn: it stops every timer and clears slot 0's message. Setting the check-card
    /// deadline one second into the past makes ProcessShowTimeTime clear the countdown text.
    /// </summary>
    void HandleSCSUBSNOTICEBET(DominoProto.SC_SUBS_NOTICE_BET msg)
    {
        SetCountDownStart(false);
        m_3DController.Check_StopAllTimers();
        mGame4PlayerArray[0].ShowMessage(string.Empty);
        int chairId = msg.iCharId;
        int remainSec = msg.remaindSec;
        int localChairId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        Debug.LogError("MyChairId:" + localChairId + ":" + msg.iCharId);
        mCheckCardEndTime = Time.realtimeSinceStartup - 1f;
        if (localChairId == chairId)
        {
            ShowCommonTipsUI(GetBetTypeName(msg));
        }
        // A chair timer starts only for a positive remaining time, passed as both its current and
        // its total value.
        if (remainSec > 0)
        {
            m_3DController.UpdatePlayerBet(chairId, remainSec, remainSec);
        }
        if (localChairId == chairId)
        {
            if (mUserBar != null)
            {
                mUserBar.HideBar();
            }
            if (mTurnBar != null)
            {
                // mGamePlayerList is indexed directly by chair id, so list position must equal
                // chair id.
                long betJetton = mGamePlayerList[chairId].GetTurnChip();
                long jetton = mGamePlayerList[chairId].GetCoin();
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_TRUN_ON);
                mTurnBar.ShowTurn(msg, betJetton, jetton);
            }
        }
        else if (mTurnBar != null)
        {
            mTurnBar.HideTurn();
        }
    }

    /// <summary>
    /// The jackpot purchase and chat controls show only while the local player holds a chair (id
    /// &gt;= 0).
    /// </summary>
    void RefreshSeatButtons()
    {
        int localChairId = LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();
        if (localChairId < 0)
        {
            mGame4BuyJackpot.gameObject.SetActive(false);
            mChatButton.gameObject.SetActive(false);
        }
        else
        {
            mGame4BuyJackpot.gameObject.SetActive(true);
            mChatButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unregisters every receiver, listener and result event that Awake added, then drops UI
    /// references and restores rotation. Game messages are unregistered with mGameID as it stands
    /// now; ProcessRoomEnter also sets it from the enter body.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
        {
            Network.UnregisterGameMsgReceiver(mGameID, HANDLED_SUBCMDS[i], OnGameMessage);
        }
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, UserBeamOnHandle);
        // The static is cleared only if another instance has not already replaced it.
        if (_instance == this)
        {
            _instance = null;
        }
        // GetInstanceWithoutCreate keeps teardown from creating a notifier that is already gone;
        // the ids and handlers match those added in Awake.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(6, OnRoomInfoNotify);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(9, ProcessNotify);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(10, OnChatNotify);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(12, javaMsg_onJackpot);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(13, ProcessStandupUpdate);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(14, Clean);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(4, OnNetErrorNotify);
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEventListener(16, OnNetErrorNotify);
        }
        if (mGameResultControl != null)
        {
            mGameResultControl.OnShowPlayerCard -= HandleSCSUBSCOMPCARDSRES;
            mGameResultControl.OnShowPot -= Pot;
            mGameResultControl.OnEnd -= OnResultEnd;
            mGameResultControl.OnShowJackPotWin -= OnResultShowJackPotWin;
            mGameResultControl.OnSetFinalJetton -= SC_SetPlayerGold;
        }
        mPlayerFivePtn = null;
        mPlayerSevenPtn = null;
        mTypeText = null;
        mChipsText = null;
        mBackButton = null;
        mChatButton = null;
        mJackpotButton = null;
        mBackAnimator = null;
        mChatAnimator = null;
        mJackpotAnimator = null;
        mHisdtoryAnimator = null;
        mChipsAnimator = null;
        mTableChipsRootObj = null;
        mTableChipsText = null;
        mGame4PlayerArray = null;
        mGame4CutdownRoot = null;
        mGame4ChipsRoot = null;
        mGame5AllinChipsRoot = null;
        mTurnBar = null;
        mUserBar = null;
        mHistoryButton = null;
        mBroadcast = null;
        mGame4BuyJackpot = null;
        mXipaiAnimation = null;
        mTableNumGo = null;
        mTableJackPotText = null;
        mTablePotChange = null;
        chipsCoroutine = null;
        mTablePKGo = null;
        mTablePkTxt = null;
        mPkGoTf = null;
        mPkTxtTf = null;
        mPkGoTweener = null;
        mPkTxtTweener = null;
        pkCoroutine = null;
        mChipTextChangeCor = null;
        xipaiCoroutine = null;
        // Reverses InitInstance so later scenes can rotate freely.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }

    /// <summary>
    /// Clears a finished round. Unlike the cleanup in ProcessRoomEnter, it touches every all-in
    /// root without null or active checks and also hides the "Chips" child.
    /// </summary>
    void CleanUpTableResult()
    {
        mPublicPokerList.Clear();
        for (int i = 0; i < mGame5AllinChipsRoot.Length; i++)
        {
            GameObject chipsRoot = mGame5AllinChipsRoot[i];
            chipsRoot.transform.Find("Chips").GetComponent<Image>().sprite = mChipsImage[0];
            chipsRoot.transform.Find("Chips").gameObject.SetActive(false);
            for (int j = 1; j <= 7; j++)
            {
                chipsRoot.transform.Find("Chips (" + j + ")").gameObject.SetActive(false);
            }
            chipsRoot.SetActive(false);
        }
        // Kill(true) completes the pot tween before it is removed, and the jackpot text is then
        // overwritten with zeros.
        if (mTablePotChange != null)
        {
            mTablePotChange.Kill(true);
            mTableJackPotText.text = "000000000";
        }
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            mGamePlayerList[i].ResetPlayer();
        }
        if (mUserBar != null)
        {
            mUserBar.HideBar();
        }
        SetCountDownStart(false);
    }

    /// <summary>
    /// Accepts a sequence equal to mLogicSeq or one or two ahead of it and stores it. Example: with
    /// mLogicSeq 10, seq 10, 11 or 12 is accepted, while 9 or 13 asks the server to revert the game
    /// and returns true.
    /// </summary>
    bool ProcessNeedRevertGame(int seq)
    {
        Debug.LogError("ISEQ:" + seq + ":" + mLogicSeq);
        if (mLogicSeq != seq && mLogicSeq != seq - 1 && mLogicSeq != seq - 2)
        {
            Debug.LogError("ProcessNeedRevertGame:" + seq + ":" + mLogicSeq);
            // After -1, seq 0 or 1 still passes the check, and any other seq requests another
            // revert until ProcessRoomEnter reseeds mLogicSeq.
            mLogicSeq = -1;
            Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
            Network.RequestRevertGame();
            return true;
        }
        mLogicSeq = seq;
        return false;
    }

    static void OnDealerMoveAnimEnd()
    {
        print("-----------D切换位置动画播放完毕-----------");
    }

    /// <summary>
    /// Stores the message and deals in the same banker-relative order as ProcessCheckHandEnd.
    /// </summary>
    void HandleSCSUBSSENDHANDCARD(DominoProto.SC_SUBS_SEND_HAND_CARD msg)
    {
        SetCountDownStart(false);
        if (msg.isFirstTurn)
        {
            SetCountDownStart(false);
        }
        mSendHandCard = msg;
        var locallst = new List<int>();
        for (int i = mZhuangJiaChair + 1; i < mGamePlayerList.Count; i++)
        {
            if (mGamePlayerList[i].IsPlaying() && !mGamePlayerList[i].IsPlayerFold)
            {
                locallst.Add(mGamePlayerList[i].ChairID);
            }
        }
        for (int i = 0; i < mZhuangJiaChair + 1; i++)
        {
            if (mGamePlayerList[i].IsPlaying() && !mGamePlayerList[i].IsPlayerFold)
            {
                locallst.Add(mGamePlayerList[i].ChairID);
            }
        }
        // The first turn deals from index 0 with delay 3; later turns start at index 3 with delay
        // 1.
        int startIndex;
        int delay;
        if (msg.isFirstTurn)
        {
            startIndex = 0;
            delay = 3;
        }
        else
        {
            startIndex = 3;
            delay = 1;
        }
        m_3DController.DealCards(locallst.ToArray(), msg.cardList, startIndex, delay, 0, msg.isFirstTurn);
    }

    public void SetChatPageIsChat(bool isChat)
    {
        mChatPageIsChat = isChat;
    }

    /// <summary>
    /// Write-only; sets the same flag as IsSitDown.
    /// </summary>
    public bool IsSeated
    {
        set
        {
            mIsSitDown = value;
        }
    }

    /// <summary>
    /// 本桌处理的游戏消息（DominoProto.SUB_CMD）
    /// </summary>
    static readonly int[] HANDLED_SUBCMDS = { 1, 2, 3, 4, 5, 7, 9, 10, 11, 12, 13, 14, 15, 16, 17 };

    /// <summary>
    /// mGameID is read from the enter body first because game-message receivers are registered per
    /// game id.
    /// </summary>
    void Awake()
    {
        InitInstance();
        SC_CMD_ROOM_ENTER_body enterBody = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        if (enterBody != null)
        {
            mGameID = enterBody.gameid;
        }
        for (int i = 0; i < HANDLED_SUBCMDS.Length; i++)
        {
            Network.RegisterGameMsgReceiver(mGameID, HANDLED_SUBCMDS[i], OnGameMessage);
        }
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, UserBeamOnHandle);
        GlobalEventNotify notify = LMMonoSingleton<GlobalEventNotify>.GetInstance();
        notify.AddEventListener(6, OnRoomInfoNotify);
        notify.AddEventListener(9, ProcessNotify);
        notify.AddEventListener(10, OnChatNotify);
        notify.AddEventListener(12, javaMsg_onJackpot);
        notify.AddEventListener(13, ProcessStandupUpdate);
        notify.AddEventListener(14, Clean);
        notify.AddEventListener(4, OnNetErrorNotify);
        notify.AddEventListener(16, OnNetErrorNotify);
        // Result events are hooked only when a result controller is assigned.
        if (mGameResultControl != null)
        {
            mGameResultControl.OnShowPlayerCard += HandleSCSUBSCOMPCARDSRES;
            mGameResultControl.OnShowPot += Pot;
            mGameResultControl.OnEnd += OnResultEnd;
            mGameResultControl.OnShowJackPotWin += OnResultShowJackPotWin;
            mGameResultControl.OnSetFinalJetton += SC_SetPlayerGold;
        }
    }

    /// <summary>
    /// Builds the table once all Awake registrations are in place.
    /// </summary>
    void Start()
    {
        ProcessRoomEnter();
    }

    /// <summary>
    /// 游戏消息：按局序号的消息经 9 号事件交给 ProcessNotify，其余直接处理
    /// </summary>
    void OnGameMessage(SocketPackage msg)
    {
        // Messages with no body or empty private data are dropped. Cases that only fill the
        // PBEvent continue to event 9. Cases that return are handled here, and unlisted
        // sub-commands are ignored.
        SC_CMD_GAME_MESSAGE head = msg.Parse<SC_CMD_GAME_MESSAGE>();
        string data = head.body != null ? head.body.privatedata : null;
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        PBEvent pBEvent = new PBEvent();
        pBEvent.type = head.subcmd;
        switch ((DominoProto.SUB_CMD)head.subcmd)
        {
            case DominoProto.SUB_CMD.SC_SUBS_CALL:
                pBEvent.CallPlayerData = JsonUtility.FromJson<DominoProto.SC_SUBS_BET_RES>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_CHECK:
                pBEvent.CheckPlayerData = JsonUtility.FromJson<DominoProto.SC_SUBS_BET_RES>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_FOLD:
                pBEvent.FoldPlayerData = JsonUtility.FromJson<DominoProto.SC_SUBS_BET_RES>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_NOTICE_BET:
                pBEvent.GameTurnData = JsonUtility.FromJson<DominoProto.SC_SUBS_NOTICE_BET>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_UPDATE_POTLIST:
                pBEvent.PotListData = JsonUtility.FromJson<DominoProto.SC_SUBS_UPDATE_POTLIST>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_GAME_START:
                pBEvent.StartCmdResultData = JsonUtility.FromJson<DominoProto.SC_SUBS_GAME_START>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_COMP_CARDS_RES:
                pBEvent.CompCardsResultData = JsonUtility.FromJson<DominoProto.SC_SUBS_COMP_CARDS_RES>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_SEND_HAND_CARD:
                pBEvent.LastHaichiData = JsonUtility.FromJson<DominoProto.SC_SUBS_SEND_HAND_CARD>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_SHOW_LAST_CARD:
                pBEvent.ShowCardsData = JsonUtility.FromJson<DominoProto.SC_SUBS_SHOW_LAST_CARD>(data);
                break;
            case DominoProto.SUB_CMD.SC_SUBS_PRE_SELECTION:
                PreSelectionHandler(JsonUtility.FromJson<DominoProto.SC_SUBS_PRE_SELECTION>(data));
                return;
            case DominoProto.SUB_CMD.SC_SUBS_JACKPOT_WIN:
                HandleSCSUBJACKPOTWIN(JsonUtility.FromJson<DominoProto.JackpotRes>(data));
                return;
            case DominoProto.SUB_CMD.SC_SUBS_ADD_CHIPS:
                OnAddChips(JsonUtility.FromJson<DominoProto.SC_SUBS_ADD_CHIPS>(data));
                return;
            case DominoProto.SUB_CMD.SC_SUBS_STANDUP:
                // The client chair is copied unchanged from the server chair.
                StandNtfInfo standNtfInfo = new StandNtfInfo();
                standNtfInfo.standData = JsonUtility.FromJson<DominoProto.SC_SUBS_STANDUP>(data);
                standNtfInfo.clientChair = standNtfInfo.standData.chair;
                LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(13, standNtfInfo);
                return;
            case DominoProto.SUB_CMD.SC_SUBS_CHAT:
                DominoProto.SC_SUBS_CHAT chat = JsonUtility.FromJson<DominoProto.SC_SUBS_CHAT>(data);
                // Out-of-range chairs are ignored; content type 0 is passed as ShowTalk's first
                // argument.
                if (chat.iCharId >= 0 && chat.iCharId < mGamePlayerList.Count)
                {
                    mGamePlayerList[chat.iCharId].ShowTalk(chat.type == 0, chat.content, mEmojAllSpriteLists);
                }
                return;
            default:
                return;
        }
        LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(9, pBEvent);
    }

    /// <summary>
    /// 房间数据重载（重连、坐下后）
    /// </summary>
    void OnRoomInfoNotify(int vNotifyId, object vParam)
    {
        // Event 6 reruns the full rebuild used at Start.
        ProcessRoomEnter();
    }

    /// <summary>
    /// 聊天（数据为 SC_CMD_CHAT）
    /// </summary>
    void OnChatNotify(int vNotifyId, object vParam)
    {
        // Payloads that are not SC_CMD_CHAT, or that have no body, are ignored.
        SC_CMD_CHAT chat = vParam as SC_CMD_CHAT;
        if (chat != null && chat.body != null)
        {
            HandleSCCMDCHAT(chat);
        }
    }

    /// <summary>
    /// Events 4 and 16 both land here; result playback, the countdown and chair timers all stop.
    /// </summary>
    void OnNetErrorNotify(int vNotifyId, object vParam)
    {
        StopPlayResult();
        SetCountDownStart(false);
        m_3DController.Check_StopAllTimers();
    }

    /// <summary>
    /// 开局：庄家、参与的玩家、洗牌
    /// </summary>
    void ProcessGameStart(DominoProto.SC_SUBS_GAME_START msg)
    {
        // Every player is reset to not playing and not folded before the message's chair list is
        // applied. The banker chair must be set before ShowDAnim and before later deals use it.
        mIsGameStart = true;
        mIsStartPlayResult = false;
        mZhuangJiaChair = msg.bankerChair;
        SetCountDownStart(false);
        m_3DController.ResetTable(true);
        m_3DController.ShowDAnim(mZhuangJiaChair, true);
        for (int i = 0; i < mGamePlayerList.Count; i++)
        {
            mGamePlayerList[i].ResetPlayer();
            mGamePlayerList[i].SetPlaying(false);
            mGamePlayerList[i].IsPlayerFold = false;
        }
        // Chairs outside the player list are skipped; each valid chair gets its playing flag, its
        // coins and a status update on the 3D table.
        if (msg.chairStatusList != null)
        {
            for (int i = 0; i < msg.chairStatusList.Length; i++)
            {
                DominoProto.ChairStatus status = msg.chairStatusList[i];
                if (status.charId >= 0 && status.charId < mGamePlayerList.Count)
                {
                    mGamePlayerList[status.charId].SetPlaying(status.isPlaying);
                    mGamePlayerList[status.charId].SetCoin(status.totalJetton);
                    m_3DController.UpdateChairStatus(status.charId, status);
                }
            }
        }
        // Adds a history line with the round number from logicSeq.
        AddMoveHistory(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_GAME_START).Replace(MOVEHIS_KEY_GAMENUM, msg.logicSeq.ToString()));
    }

    /// <summary>
    /// 玩家下注（跟、看、弃、加、全下）
    /// </summary>
    void ProcessPlayerBetType(DominoProto.SC_SUBS_BET_RES msg)
    {
        // Out-of-range chairs are ignored before any timer is touched.
        if (msg.iCharId < 0 || msg.iCharId >= mGamePlayerList.Count)
        {
            return;
        }
        UIPointPlayer player = mGamePlayerList[msg.iCharId];
        m_3DController.Check_StopAllTimers();
        // A fold shows the fold mark and moves the cards to the middle; any other state adds the
        // bet and sends chips. Coins are updated in both cases.
        if (msg.betState == (int)DominoProto.enBetState.enTPBetState_FOLD)
        {
            player.ShowFold();
            m_3DController.MoveCardToMid(msg.iCharId, true);
        }
        else
        {
            player.AddBet((DominoProto.enBetState)msg.betState, msg.betJetton, true);
            m_3DController.SendChips((DominoProto.enBetState)msg.betState, msg.iCharId, msg.totalJetton, player.GetTurnChip(), true);
        }
        player.SetCoin(msg.totalJetton);
        // Tip code: fold gives 1, check 2, all-in 3, raise 8, and every other state 4.
        ShowBetTypeTips(player.GetName(), msg.betState == (int)DominoProto.enBetState.enTPBetState_FOLD ? 1 : msg.betState == (int)DominoProto.enBetState.enTPBetState_CHECK ? 2 : msg.betState == (int)DominoProto.enBetState.enTPBetState_ALLIN ? 3 : msg.betState == (int)DominoProto.enBetState.enTPBetState_RAISE ? 8 : 4, msg.betJetton);
    }

    /// <summary>
    /// 亮第四张牌
    /// </summary>
    void RcvWardSuccMessage(DominoProto.SC_SUBS_SHOW_LAST_CARD msg)
    {
        // Reveals as many cards as the list holds; a null list does nothing.
        if (msg.cardList != null)
        {
            m_3DController.ShowChairCards(msg.iCharId, msg.cardList, msg.cardList.Length);
        }
    }

    /// <summary>
    /// 进房或重连时恢复牌局
    /// </summary>
    void RestoreGameStatus(DominoProto.SC_SUBS_GAME_STATUS gameStatus, bool isCountDownStart)
    {
        // A null status returns early and leaves mAllGameChip unchanged, so ProcessRoomEnter then
        // shows the old pot value.
        if (gameStatus == null)
        {
            return;
        }
        mZhuangJiaChair = gameStatus.bankerChair;
        // The game counts as started for any status above 0.
        mIsGameStart = gameStatus.gamePlayingStatus > 0;
        if (gameStatus.chairStatusList != null)
        {
            for (int i = 0; i < gameStatus.chairStatusList.Length; i++)
            {
                DominoProto.ChairStatus status = gameStatus.chairStatusList[i];
                if (status.charId >= 0 && status.charId < mGamePlayerList.Count)
                {
                    mGamePlayerList[status.charId].SetPlaying(status.isPlaying);
                    if (status.betType == (int)DominoProto.enBetState.enTPBetState_FOLD)
                    {
                        mGamePlayerList[status.charId].MarkFold();
                    }
                }
            }
        }
        // Sums every pot. Example: pots 100 and 250 give 350.
        mAllGameChip = 0;
        if (gameStatus.potList != null)
        {
            for (int i = 0; i < gameStatus.potList.Length; i++)
            {
                mAllGameChip += gameStatus.potList[i];
            }
        }
        // Card display is restored last, after playing and fold flags are set.
        SuperwiseGameStatus(gameStatus);
        SetCountDownStart(isCountDownStart);
    }

    /// <summary>
    /// 开局倒计时
    /// </summary>
    void SetCountDownStart(bool vStart)
    {
        // The countdown root is optional; when it is missing, nothing happens.
        if (mGame4CutdownRoot != null)
        {
            mGame4CutdownRoot.SetActive(vStart);
        }
    }

    void SetTablePotValue(long vValue)
    {
        // Pads to nine digits, so 350 shows "000000350"; longer values show in full.
        mTableJackPotText.text = vValue.ToString().PadLeft(9, '0');
        m_3DController.UpdataTableChipPool(vValue);
    }

    void HandleChatButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
        OpenChatPage(true);
    }

    void HandleHistoryButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
        // History opens the same chat page in non-chat mode, and each opening adds 1 to the
        // counter.
        mOpenHistoryPageTimes++;
        OpenChatPage(false);
    }

    void OpenChatPage(bool isChat)
    {
        // The flag is set before the page opens so SetMoveHistory receives the current mode.
        SetChatPageIsChat(isChat);
        GameObject page = UIManager.OpenPage(UIManager.S_POINT_CHAT, false);
        UIPointChatPage chatPage = page != null ? page.GetComponent<UIPointChatPage>() : null;
        if (chatPage != null)
        {
            chatPage.SetMoveHistory(moveHistory, mChatPageIsChat);
        }
    }

    void HandleJackpotButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_CLICK);
        if (mJackpotAnimator != null)
        {
            mJackpotAnimator.Play("ui_quan", 0, 0f);
        }
        UIManager.OpenPage(UIManager.S_POINT_JACKPOT, false);
    }

    /// <summary>
    /// 返回大厅的确认框（cmd 32）
    /// </summary>
    void EscapeExitMessageBox()
    {
        // The opened page is kept so ProcessShowTimeTime can refuse a second box.
        mEscapeMessageBox = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        UIMessageBoxPage box = mEscapeMessageBox != null ? mEscapeMessageBox.GetComponent<UIMessageBoxPage>() : null;
        if (box != null)
        {
            box.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, string.Empty, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), OnBackLobbyMessageBoxResult);
        }
    }

    public void ShowCommonTipsUI(string text)
    {
        // Tips are shown in the S_BIRDS_PARTY_RULE page, the same page DimissTip removes.
        GameObject page = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        UITipsPage tips = page != null ? page.GetComponent<UITipsPage>() : null;
        if (tips != null)
        {
            tips.OpenTipsPage(text);
        }
    }

    /// <summary>
    /// Closes the page ShowCommonTipsUI opened.
    /// </summary>
    void DimissTip()
    {
        UIManager.RemovePageByName(UIManager.S_BIRDS_PARTY_RULE);
    }

    /// <summary>
    /// Removes the profile page by name.
    /// </summary>
    void OnClickCloseUserInfo()
    {
        UIManager.RemovePageByName(UIManager.S_POINT_PROFILE);
    }
}
