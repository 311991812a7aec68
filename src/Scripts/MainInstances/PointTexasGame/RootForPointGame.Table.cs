/*
 * Turns server table events for a point-scored card game into UI chip stacks, number counters, 3D
 * table calls and a move-history log. ProcessNotify is the entry point: it first passes each
 * event's logicSeq to ProcessNeedRevertGame, drops the event when that returns true, and otherwise
 * routes it by numeric type to a handler. Pot updates compare the on-screen pot text with server
 * values. They then redraw chip piles through DeductChipsToPot, which starts _ChipsAnimation with
 * a pile count from GetPosIndex, and gather the main pot in 3D. The handlers share mAllGameChip
 * (the last pot total), the mGame5AllinChipsText/Root arrays and mGamePlayerList. Update polls the
 * jackpot value and drives the check-card countdown.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DominoProto;
using DG.Tweening;
using PointGame;

public partial class RootForPointGame : MonoBehaviour
{
	// ------------------------------------------- CoreServerMsg -------------------------------------------
	private void GameMessageHandler(DominoProto.SC_SUBS_UPDATE_POTLIST par)
	{
		// 底池数额
		if (par.potShow.Length <= 0)
		{
			UnityEngine.Debug.LogError("error pot list from server !");
			return;
		}

		OnClickCloseUserInfo();

		int nShowCount = par.potShow.Length - 1;
		{
			for (int i = 0; i < nShowCount; ++i)
			{
				int value = 0;
				// The pile is redrawn only when the shown text parses and differs from the server
				// value. Text that does not parse skips the animation, but the 3D pool is still
				// set below.
				if (int.TryParse(mGame5AllinChipsText[i].text.Replace(",", string.Empty), out value) && value != par.potShow[i])
				{
					DeductChipsToPot(par.potShow[i], mGame5AllinChipsRoot[i], false, 0f, false);
					StartTextFloatAni(par.potShow[i], mGame5AllinChipsText[i], false, true, () => {
					}, 0.5f);
				}

				// 更新边池3D
				m_3DController.SetPoolChips(i, par.potShow[i]);
			}
		}

		// 根据玩家筹码设置筹码
		int _mainPotIndex = par.potShow.Length - 1;
		// The new total is the sum of potList, and the change is measured against the stored
		// mAllGameChip. For example, 300 before and 500 now gives 200, which plays the chip sound.
		// Storing the sum right away makes the next message compare against this total.
		long sideChip = 0;
		for (int i = 0; i < par.potList.Length; ++i)
		{
			sideChip += par.potList[i];
		}
		long addChipCount = sideChip - mAllGameChip;
		mAllGameChip = sideChip;
		var potChipRoot = GetAllinChipsText(addChipCount != 0);
		if (addChipCount != 0)
		{
            SoundManager.GetInstance().PlayEffect(AudioId.DOMINO_ADD_CHIPS);
		}

		for (int i = 0; i < mGamePlayerList.Count; ++i)
		{
			var playerChipPanel = mGamePlayerList[i];
			// playerChipPanel is declared inside the loop, so each callback captures its own panel
			// rather than the last one.
			mGamePlayerList[i].SetPlayerAddChip(delegate(UIPointPlayerChip.ChipData data)
			{                
				long value = 0;
				if (addChipCount == 0)
				{
					// 没有产生底池
					playerChipPanel.SetAddChip(data, true);
				}				
				else if (long.TryParse(data.potText.text.Replace(",", string.Empty), out value) && value != 0)
				{
					// 玩家已经有筹码在底池中了
					EnableGame5PlayerChip(value, true, false, data.potText);
				}
				playerChipPanel.SetAddChip(data, true);

			}, false);
		}

		// After the main pot is collected, every side pot whose text is non-zero has its old pile
		// redrawn and is then rolled to the new posChip amount with a fresh pile.
		m_3DController.CollectToPool(_mainPotIndex, par.potShow[_mainPotIndex], true, delegate() {
			// 添加新增筹码作为边池的动画
			for (int i = 0; i < par.potList.Length; ++i)
			{
				long value = 0;
				if (long.TryParse(mGame5AllinChipsText[i].text.Replace(",", string.Empty), out value) && value != 0)
				{
					DeductChipsToPot(value, mGame5AllinChipsRoot[i], false, 0f, false);
					DeductChipsToPot(par.posChip[i], mGame5AllinChipsRoot[i]);
					StartTextFloatAni(par.posChip[i], mGame5AllinChipsText[i], false, true, () => { }, 0.5f);
				}
			}
		});

		// 检查是否需要发2个边池
		CheckShowTwoSidePot();
	}
	/// <summary>
	/// Returns true only when some player entry sits at the chair and has a non-empty ID. A
	/// negative index or a null list gives false.
	/// </summary>
	public bool SC_ShowPotScorePanel(int idx){
		if (idx < 0) {
			return false;
		}
		if (mGamePlayerList == null) {
			return false;
		}
		for (int i = 0; i < mGamePlayerList.Count; i++) {
			if (mGamePlayerList [i].ChairID == idx && !string.IsNullOrEmpty (mGamePlayerList [i].GetID ())) {
				return true;
			}
		}
		return false;
	}
	private void ProcessCompCardsRes(DominoProto.SC_SUBS_COMP_CARDS_RES par)
	{
        Debug.LogError("====ProcessCompCardsRes=="+par.GameResult.Length);
		// Marks result playback as started and the round as over before the panels and bars are
		// refreshed for the next round.
		mIsStartPlayResult = true;
		if (par == null)
		{
			UnityEngine.Debug.LogError("1.后台数据错误！！！");
		}

		mIsGameStart = false;

		CheckShowTwoSidePot();
		RefreshPotScorePanel();

		if (mUserBar != null)
		{
			mUserBar.OnUserNextRound();
		}
		if (mTurnBar != null)
		{
			mTurnBar.HideTurn();
		}
		int myCharId = LobbyManager.GetInstance().GetLocalChairId();
		DominoProto.PotCmpRes[] pots = par.GameResult;
		if (pots == null)
		{
			UnityEngine.Debug.LogError("2.后台数据错误！！！");
		}

		// Only the local chair's entry updates the stored total coin. Other players' entries are
		// read but not applied here.
		if (par.AllPlayerCmpRes != null) {
			for (int i = 0; i < par.AllPlayerCmpRes.Length; i++) {
				if (par.AllPlayerCmpRes [i].CharId == myCharId) {
					LoginManager.GetInstance ().SetAllCoin(par.AllPlayerCmpRes [i].allPacketJetton);
				}
			}
		}

		// Settlement runs only when the PK object exists. The coroutine handle is kept in
		// pkCoroutine and cleared by the coroutine when it ends.
		if (mTablePKGo != null)
		{			
			OnClickCloseUserInfo();
			pkCoroutine = StartCoroutine(_DoSettlementCoroutine(par));
		}
		
	}

	string GetBetTypeName(DominoProto.SC_SUBS_NOTICE_BET notic)
	{
		var isCheck = notic.bShowCheck;
		var isBet   = notic.bShowBet;
		var betNum  = notic.callValue;
		var allin   = notic.iAllInVal;

		// Later checks overwrite earlier ones, so all-in beats call and call beats check. For
		// example, bShowCheck true, callValue 50 and iAllInVal 0 give the call text with 50. With
		// none set, the result is empty.
		string str = string.Empty;
		if (isCheck)
		{
			// Check
			str = LocManager.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_2);			
		}

		if (betNum > 0)
		{		
			// Call
			str = string.Format(LocManager.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_1), betNum);
		}

		if (allin > 0)
		{
			// AllIn
			str = string.Format(LocManager.GetInstance().GetText(LocKey.KEY_GAME5_TIPS_NOTE_0), allin);
		}
		return str;
	}

	public void SC_SetPreSelectIndex(int dataIndex) {
		// Only the index is stored; no UI is refreshed here.
		mPreSelectIndex = dataIndex;
	}

	private void PreSelectionHandler(DominoProto.SC_SUBS_PRE_SELECTION par)
	{
		UnityEngine.Debug.Log("==== ProcessPreSelection ====");

		if (mUserBar != null)
		{
			mUserBar.SetPreSelectIndex(par);
		}
	}

	private void ShowGameStartMove(int gameNum)
	{
		string moveHisString = LocManager.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_GAME_START);
		// The game-number placeholder is filled in, and the added newline puts the start entry on
		// its own line in the history.
		moveHisString = moveHisString.Replace(MOVEHIS_KEY_GAMENUM, gameNum.ToString());
		moveHisString += "\n";
		AddMoveHistory(moveHisString);
	}

	private void SetTable3DActive(bool active)
	{
		if (active)
		{
			if (m_3DController != null)
			{
				m_3DController.ShowTable();
			}
		}
		else if (m_3DController != null)
		{
			m_3DController.HideTable();
		}
	}

	public bool HasPlayerCardPanel(int chair)
	{
		if (chair < 0) {
			return false;
		}
		if (mGamePlayerList == null) {
			return false;
		}
		for (int i = 0; i < mGamePlayerList.Count; i++) {
			if (mGamePlayerList [i].ChairID == chair && !string.IsNullOrEmpty (mGamePlayerList [i].GetID ())) {
				return true;
			}
		}
		return false;
	}

	private void ClickBuyJPBtn(int module, object param)
	{
		ShowCommonTipsUI(LocManager.GetInstance().GetText(LocKey.KEY_GAME4_BUY_JACKPOT_TIPS_3));
	}

	void Clean(int module, object param)
	{
		// A null room body exits early. On a reconnect whose non-zero logicSeq matches mLogicSeq,
		// the table is already current and the chips are left alone.
		ClientProto.SC_CMD_ROOM_ENTER_body roomInit = LobbyManager.GetInstance().GetRoomEnterBody();
		if (roomInit == null)
		{
			return;
		}
		if (roomInit.isReconnect)
		{
			ClientProto.FixRoomInfo fixRoomInfo = roomInit.roomInfo;
			DominoProto.FixRoomTexasInfo fixRoomPrivate = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(fixRoomInfo.fixRoomPrivate);
			if (fixRoomPrivate.gameStatus.logicSeq != 0 && fixRoomPrivate.gameStatus.logicSeq == mLogicSeq)		
			{
				return;
			} 
		} 

		// Each pot root is reset: the base sprite goes back to mChipsImage[0], the "Chips" child
		// and "Chips (1..7)" are hidden, and the root is hidden. These child names must match the
		// ones _ChipsAnimation looks up.
		for (int i = 0; i < mGame5AllinChipsRoot.Length; ++i)
		{
			mGame5AllinChipsRoot[i].transform.Find("Chips").GetComponent<Image>().sprite = mChipsImage[0];
			mGame5AllinChipsRoot[i].transform.Find("Chips").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (1)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (2)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (3)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (4)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (5)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (6)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].transform.Find("Chips (7)").gameObject.SetActive(false);
			mGame5AllinChipsRoot[i].SetActive(false);
		}

		DimissTip();
	}
		
	public GameObject GetPlayerFivePtn(int idx)
	{
		// An index outside 0–4 falls back to seat 0 instead of going out of range; for example, 5
		// returns slot 0.
		idx = (idx >= 0 && idx <= 4) ? idx : 0;
		return mPlayerFivePtn[idx];
	}

	private void SetPlayerAnchor(){
		for (var i = 0; i < mGame4PlayerArray.Length; i++) {
			// Row mMaxPlayer of mSetOpenSet marks which seats exist at this table size. A 0 hides
			// the seat, and any other value shows it.
			if (mSetOpenSet [mMaxPlayer, i] == 0) {
				mGame4PlayerArray [i].gameObject.SetActive (false);
			} else {
				mGame4PlayerArray [i].gameObject.SetActive (true);
			}
		}
	}
	public int GetSmallBlind()
	{
		return mSmallBlind;
	}		

	private void ProcessStandupUpdate(int vNotifyId, object _Param)
	{
		UnityEngine.Debug.Log($" ========================== HandleUpdateStandUpEvent ==========================");

		int myCharId = LobbyManager.GetInstance().GetLocalChairId();

		var user = (StandNtfInfo)_Param;
		// Events older than the current game sequence are discarded before any seat state is
		// touched.
		if (ProcessNeedRevertGame(user.standData.logicSeq))
		{
			return;
		}

		// clientChair is used directly as the index into mGamePlayerList.
		int chair = user.clientChair;

		PlayerStandupMove(mGamePlayerList[chair].GetName());		

		// clear player item from room
		long playerGlod = mGamePlayerList[chair].GetCoin();
		if (mGamePlayerList[chair].IsSelf)
		{
			mGamePlayerList[chair].SetMode(DominoProto.enPlayerMode.enPlayerMode_Watch, true);
			m_3DController.RefreshPlayerHistory(DominoProto.enPlayerMode.enPlayerMode_Watch);
			RefreshSeatButtons();

			SetActiveSafe(mAddChipsButton, false);
		}

		// 删除成员表里的数据
		ClientProto.SC_CMD_ROOM_ENTER_body roomInit = LobbyManager.GetInstance().GetRoomEnterBody();
		// Builds an array one shorter and copies over every member whose chair differs. If no
		// member has that chair, the list is left as it was.
		ClientProto.RoomMember[] memeberList = roomInit.memberlist;
		for (int i = 0; i < memeberList.Length; i++)
		{
			if (memeberList[i].chair == chair)
			{
				roomInit.memberlist = new ClientProto.RoomMember[memeberList.Length - 1];
				int count = 0;
				for (int index = 0; index < memeberList.Length; index++)
				{
					if (memeberList[index].chair != chair)
					{
						roomInit.memberlist[count] = memeberList[index];
						count++;
					}
				}
				break;
			}
		}

		if (mUserBar != null)
		{
			mUserBar.OnUserNextRound();
		}
		mGamePlayerList[chair].SetCoin(playerGlod);
		m_3DController.SetPlayerTableChip(chair, playerGlod);
		PrintOnLookerInfo();
		// The reason string is parsed as an integer. It is shown as a tip only when the standup
		// belongs to the local chair and the number is above zero.
		if (user.standData.reason != null)
		{
			if ((user.standData.reason).Length > 0)
			{
				if (user.standData.chair == myCharId)
				{
					var quitReason = int.Parse(user.standData.reason);
					if (quitReason > 0)
					{
						GameManager.Show_Msg(user.standData.reason, GameManager.ENUM_SHOW_TYPE.enType_Tip, string.Empty);
					}
				}
			}
		}
	} 

	void DeductChipsToPot(long num, GameObject _obj = null, bool isStartUI = false, float delayTime=0.1f, bool allin=false)
	{	
		// Without a target, the parent of the current all-in text is used. A root squashed to a Y
		// scale of 0 is restored to full size so the pile can be seen.
		if (_obj == null) {
			_obj = GetAllinChipsText(false).transform.parent.gameObject;
		}
		if (_obj.GetComponent<RectTransform>().localScale == new Vector3(1,0,1)) {
			_obj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);				
		}	

		int posIndex = GetPosIndex(num);
		// chipsCoroutine keeps only the newest handle; each later call overwrites it.
		chipsCoroutine = StartCoroutine(_ChipsAnimation(posIndex, true, _obj, num, delayTime, allin));
	}


	void CheckShowTextForSound(string tips, int[] cardData, int huType){

		string strBetInfo  = string.Empty;
		if (cardData == null) {
			return;
		}
		// Type 1 scores each card as its ones digit plus its tens digit, all modulo 10. For
		// example, head cards 23 and 15 give 3+2+5+1=11, so 1; tail cards 34 and 9 give
		// 4+3+9+0=16, so 6, shown as "1/6". With fewer than two cards, 0/0 is shown.
		if (huType == 1) {
			int headScore = 0;
			int tailScore = 0;
			if (cardData.Length >= 2) {
				headScore = (cardData[0] % 10 + cardData[0]/10 % 10 + cardData[1] % 10 + cardData[1]/10 % 10) % 10;
				for (var i = 2; i < cardData.Length; i++) {
					tailScore = tailScore + cardData[i] % 10 + cardData[i]/10 % 10;
				}
				tailScore = tailScore % 10;
			}
			strBetInfo = "<color=#ffffff>  " + tips + " : </color>"+ headScore+"/"+tailScore;
			AddMoveHistory(strBetInfo);
		} else {
			strBetInfo = "<color=#ffffff>  " + tips + " : </color>";
			switch (huType) {
			case 2:
				strBetInfo += LocManager.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_BIG_SERIES);
				break;
			case 5:
				strBetInfo += LocManager.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_SIX_GOD);
				break;
			case 3:
				strBetInfo += LocManager.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_SMALL_SERIES);
				break;
			case 4:
				strBetInfo += LocManager.GetInstance().GetText(LocKey.KEY_GAME5_WIN_TYPE_TWIN_SERIES);
				break;
			}

			// Type 0 writes nothing. A non-zero type outside 2–5 writes only the label prefix.
			if (huType != 0)
			{
				AddMoveHistory(strBetInfo);
			}
		}				

	}

	void ProcessLayOut(ClientProto.SC_CMD_ROOM_ENTER_body roomInit)
	{
		UnityEngine.Debug.LogError("===============ProcessPlayerLayout=============");
		// 自己为旁观的情况
		if (IsSpectator())
		{
			for (int index = 0; index < mGame4PlayerArray.Length; index++)
			{
				if (mSetOpenSet[mMaxPlayer, index] == 1)
				{
					mGame4PlayerArray[index].SetMode(DominoProto.enPlayerMode.enPlayerMode_Watch, true);
				}
			}
			m_3DController.RefreshPlayerHistory(DominoProto.enPlayerMode.enPlayerMode_Watch);
			RefreshSeatButtons();
		}
		else
		{
			for (int index = 0; index < mGame4PlayerArray.Length; index++)
			{
				if (mSetOpenSet[mMaxPlayer, index] == 1)
				{
					mGame4PlayerArray[index].SetMode(DominoProto.enPlayerMode.enPlayerMode_Game, true);
				}
			}
			m_3DController.RefreshPlayerHistory(DominoProto.enPlayerMode.enPlayerMode_Game);
			RefreshSeatButtons();
		}
	}

	private static void UpdatePlayerInfo()
	{

	}

	void Update()
	{
		// escape退出弹窗处理
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The exit box opens only when none is already open, so repeated Escape presses do not
			// stack dialogs.
			if (mEscapeMessageBox == null)
			{
				EscapeExitMessageBox();
			}
		}

		// The jackpot is queried at most every 10 seconds, and never for an object whose name ends
		// in "v" (case-insensitive).
		if (Time.time > mNextQueryJeackPotTime && !gameObject.name.ToLower().EndsWith("v"))
		{
			mNextQueryJeackPotTime = Time.time + 10.0f;
			LobbyManager.GetInstance().RequestJackpotValue();
		}

		if (mCheckCardEndTime > 0)
		{
			// The countdown uses realtimeSinceStartup, so time scale has no effect. It shows only
			// while the remaining time minus mCountSubTime is within mCountAllTime, with seconds
			// rounded up; for example, end 105.3 and now 100 shows 6.
			if (mCheckCardEndTime > Time.realtimeSinceStartup && (mCheckCardEndTime - Time.realtimeSinceStartup - mCountSubTime <= mCountAllTime))
			{
				var cardCountdown = LocManager.GetInstance().GetText(LocKey.KEY_GAME5_CHECK_CARD_TIME);
				mCheckCardTimeText.text = cardCountdown.Replace(CHECK_CARD_KEY_TIME, Mathf.Ceil(mCheckCardEndTime - Time.realtimeSinceStartup).ToString());
			}
			else
			{
				mCheckCardTimeText.text = string.Empty;
			}
		}
	}

	private void ShowStandupMoveHistory(string playerName)
	{
		string moveHisString = LocManager.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_STANDUP);
		moveHisString = moveHisString.Replace(MOVEHIS_KEY_NAME, playerName);
		AddMoveHistory(moveHisString);
	}

	private void PlayerStandupMove(string playerName)
	{
		string moveHisString = LocManager.GetInstance().GetText(LocKey.KEY_GAME5_MOVEHISTORY_STANDUP);
		moveHisString = moveHisString.Replace(MOVEHIS_KEY_NAME, playerName);
		AddMoveHistory(moveHisString);
	}
		

	public void SC_SetPlayerGold(DominoProto.CmpPlayer[] playerList)
	{
		// Players are matched by player ID, not by chair, and unknown IDs are skipped. A null list
		// changes nothing, not even the add-chips button.
		if (playerList != null)
		{
			UIPointPlayer player = null;
			for (int i = 0; i < playerList.Length; ++i)
			{
				player = GetPointPlayerByPlayerId(playerList[i].playerid);
				if (player != null)
				{
					player.SetCoin(playerList[i].totalJetton);
					m_3DController.SetPlayerTableChip(player.ChairID, playerList[i].totalJetton);
				}
			}
			RefreshAddChipsButton(false);
		}
	}

	public GameObject GetPlayerSevenPtn(int idx)
	{
		// An index outside 0–6 falls back to slot 0.
		idx = (idx >= 0 && idx <= 6) ? idx : 0;
		return mPlayerSevenPtn[idx];
	}

	void ProcessNotify(int moduleId, object param)
	{
		var info = (PBEvent)param;
		// The first switch only checks sequence numbers. Type 16 has no sequence check and always
		// reaches its handler.
		bool flag = false;
		switch (info.type){
		case 14:{
				flag = (this.ProcessNeedRevertGame(info.LastHaichiData.logicSeq));
			}
			break;
		case 7:{
				flag = (this.ProcessNeedRevertGame(info.StartCmdResultData.logicSeq));
			}
			break;
		case 1:{
				flag = (this.ProcessNeedRevertGame(info.CallPlayerData.logicSeq));
			}
			break;
		case 2:{
				flag = (this.ProcessNeedRevertGame(info.CheckPlayerData.logicSeq));
			}
			break;
		case 3:{
				flag = (this.ProcessNeedRevertGame(info.FoldPlayerData.logicSeq));
			}
			break;
		case 4:{
				flag = (this.ProcessNeedRevertGame(info.GameTurnData.logicSeq));
			}
			break;
		case 5:{
				flag = (this.ProcessNeedRevertGame(info.PotListData.logicSeq));
			}
			break;
		case 12:{
				flag = (this.ProcessNeedRevertGame(info.CompCardsResultData.logicSeq));
			}
			break;
		}
		if (flag)
		{
			return;
		}
		switch (info.type){
		case 14:{
				this.HandleSCSUBSSENDHANDCARD(info.LastHaichiData);
			}
			break;
		case 7:{
				this.ProcessGameStart(info.StartCmdResultData);
			}
			break;
		case 1:{
				this.ProcessPlayerBetType(info.CallPlayerData);
			}
			break;
		case 2:
		// Check (2) and fold (3) share one handler, which is given the data member that matches
		// the type.
		case 3:{
				this.ProcessPlayerBetType(info.type == 2 ? info.CheckPlayerData : info.FoldPlayerData);
			}
			break;
		case 4:{
				this.HandleSCSUBSNOTICEBET(info.GameTurnData);
			}
			break;
		case 5:{
				this.GameMessageHandler(info.PotListData);
			}
			break;
		case 12:{
				this.ProcessCompCardsRes(info.CompCardsResultData);
			}
			break;
		case 16:{
				this.RcvWardSuccMessage(info.ShowCardsData);
			}
			break;
		}
	}

	public Sprite GetPokerPhotoPath(int data)
	{
		// An empty sprite slot falls back to the first card-face sprite.
		return cardFornt[data] ?? cardFornt[0];
	}

	//显示移动历史，可以用来为定制化添加色彩信息
	void ShowBetTypeTips(string pName, int betType, long num)
	{
		// Bet codes map to history texts. Code 6 and any unlisted code are logged and write
		// nothing.
		LocKey localName;
		if (betType == 1)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_FORD;
		}
		else if (betType == 2)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_CHECK;
		}
		else if (betType == 3)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_ALLIN;
		}
		else if (betType == 4)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_CALL;
		}
		else if (betType == 8)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_RAISE;
		}
		else if (betType == 5)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_BET;
		}
		else if (betType == 7)
		{
			localName = LocKey.KEY_GAME5_MOVEHISTORY_BLIND;
		} else {
			UnityEngine.Debug.LogError("Wrong!!! no BetType:" + betType);
			return;
		}

        string moveHisString = LocManager.GetInstance().GetText(localName);
		// The name and money placeholders are filled in before the line is added to the history.
		moveHisString = moveHisString.Replace(MOVEHIS_KEY_NAME, pName);
		moveHisString = moveHisString.Replace(MOVEHIS_KEY_MONEY, num.ToString());
		AddMoveHistory(moveHisString);
	}

	/// <summary>
	/// 数字滚动到目标值（setText 为 true 时直接设值）
	/// </summary>
	public void StartTextFloatAni(long value, Text text, bool setText, bool animate, Action onFinish, float duration)
	{
		if (text == null)
		{
			return;
		}
		long from = 0;
		// The start value is the current text with commas removed. Text that does not parse starts
		// from 0, so "1,200" rolling to 1500 starts at 1200.
		long.TryParse(text.text.Replace(",", string.Empty), out from);
		// setText, animate set to false, or a non-positive duration all write the final value at
		// once and call onFinish at once.
		if (setText || !animate || duration <= 0f)
		{
			text.text = StringUtils.FormatBalanceStr(value);
			if (onFinish != null)
			{
				onFinish();
			}
			return;
		}
		// The tween works on a float, so large values can show rounded steps. OnComplete writes
		// the exact long value before calling onFinish.
		DOTween.To(() => (float)from, v => text.text = StringUtils.FormatBalanceStr((long)v), value, duration)
			.OnComplete(() => {
				text.text = StringUtils.FormatBalanceStr(value);
				if (onFinish != null)
				{
					onFinish();
				}
			});
	}

	/// <summary>
	/// 玩家面前的下注筹码
	/// </summary>
	void EnableGame5PlayerChip(long value, bool show, bool animate, Text potText)
	{
		if (potText == null)
		{
			return;
		}
		// The chip box is visible only when show is set and the value is positive. When animate is
		// false, the text is set at once.
		potText.transform.parent.gameObject.SetActive(show && value > 0);
		StartTextFloatAni(value, potText, !animate, animate, null, 0.5f);
	}

	/// <summary>
	/// 有边池时显示对应的下注框
	/// </summary>
	void CheckShowTwoSidePot()
	{
		// The loop runs to the shorter of the two arrays. A root is shown only when its text
		// parses to a positive amount.
		for (int i = 0; i < mGame5AllinChipsRoot.Length && i < mGame5AllinChipsText.Length; i++)
		{
			long value = 0;
			long.TryParse(mGame5AllinChipsText[i].text.Replace(",", string.Empty), out value);
			mGame5AllinChipsRoot[i].SetActive(value > 0);
		}
	}

	/// <summary>
	/// 刷新每个玩家的牌点面板
	/// </summary>
	void RefreshPotScorePanel()
	{
		for (int i = 0; i < mGamePlayerList.Count; i++)
		{
			// Only players still in the game have their cards redrawn.
			if (mGamePlayerList[i].IsInGame())
			{
				mGamePlayerList[i].RefreshPoker();
			}
		}
	}

	/// <summary>
	/// 结算：比牌、分池、筹码飞向赢家、更新余额
	/// </summary>
	IEnumerator _DoSettlementCoroutine(DominoProto.SC_SUBS_COMP_CARDS_RES par)
	{
		// The PK button is enabled, and the result plays after half a second.
		SetActiveSafe(mTablePKGo.GetComponent<Button>(), true);
		yield return new WaitForSeconds(0.5f);
		if (mGameResultControl != null)
		{
			mGameResultControl.Play(par);
		}
		pkCoroutine = null;
	}

	/// <summary>
	/// 金额对应显示几摞筹码（0..7）
	/// </summary>
	int GetPosIndex(long num)
	{
		int index = 0;
		// The step starts at the small blind, or 1 when the blind is not positive, and quadruples
		// until num fits or 7 is reached. For example, blind 10 and num 200 pass 10, 40 and 160
		// and stop at 640, giving 3. Any num at or below the blind gives 0.
		long step = mSmallBlind > 0 ? mSmallBlind : 1;
		while (index < 7 && num > step)
		{
			step *= 4;
			index++;
		}
		return index;
	}

	IEnumerator _ChipsAnimation(int posIndex, bool show, GameObject root, long num, float delayTime, bool allin)
	{
		yield return new WaitForSeconds(delayTime);
		Transform chips = root.transform.Find("Chips");
		// The all-in flag picks chip sprite 5 instead of 1. Children 1 through posIndex are shown
		// and the rest are hidden.
		chips.GetComponent<Image>().sprite = GetChipsSprite(allin ? 5 : 1);
		chips.gameObject.SetActive(show);
		for (int i = 1; i <= 7; i++)
		{
			root.transform.Find("Chips (" + i + ")").gameObject.SetActive(show && i <= posIndex);
		}
		chipsCoroutine = null;
	}

	void PrintOnLookerInfo()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body roomInit = LobbyManager.GetInstance().GetRoomEnterBody();
		// Logs whether the local user is a spectator and the size of the member list, using 0 when
		// the body or the list is null.
		UnityEngine.Debug.Log("onlookers: " + (IsSpectator() ? "me, " : string.Empty) + "seated " + (roomInit != null && roomInit.memberlist != null ? roomInit.memberlist.Length : 0));
	}
}
