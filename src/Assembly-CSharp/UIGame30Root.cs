/*
 * Runs a five-card poker table and keeps two parallel views in step: the plain-named objects and
 * the objects ending in "S". Server game messages enter through OnGameMessage, which checks their
 * sequence number with CheckLogicSeq before handing them to handlers such as OnHoldCardResult.
 * Player actions such as OnDealOrDrawClick raise mLogicSeq and send JSON payloads tagged with
 * numeric message ids. State shared across methods includes myCard (held card indices), myOdds
 * (current bet), isDeal (which phase the deal/draw button is in) and openOdd (whether the bet list
 * is open). MyStart must run first: it registers the event listeners, builds both views and starts
 * the repeating jackpot request.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class UIGame30Root : MonoBehaviour
{
	/// <summary>
	/// Handles the draw result, which also ends the round. It marks the held cards on both views,
	/// then clears isDeal so the next button press places a new bet. It locks hold clicks,
	/// re-enables bet buttons and starts the card-flip coroutines for each view. A positive
	/// iWinScore takes the win path; anything else finishes the round as a loss.
	/// </summary>
	private void OnHoldCardResult(JokerPokerProto.SC_SUBS_HOLD_CARD data)
	{
		Debug.Log("接收第二次卡牌+++++同时游戏结束++++++++");
		this.myPlayer.cardTypeOdds = new List<int>();
		this.myPlayer.allPacketJetton = data.allPacketJetton;
		this.mGameState = UIGame30Root.GameState.GameEnd;
		// myCard is replaced only when the server sent held indices; an empty array leaves the
		// previous list. Each entry indexes fiveHold and fiveHoldS, so it must be a valid slot
		// index for both.
		if (data.clientHoldSeq.Length > 0)
		{
			this.myCard.Clear();
			for (int i = 0; i < data.clientHoldSeq.Length; i++)
			{
				this.myCard.Add(data.clientHoldSeq[i]);
				this.fiveHold[data.clientHoldSeq[i]].transform.Find("ImageC").gameObject.SetActive(true);
				this.fiveHoldS[data.clientHoldSeq[i]].transform.Find("ImageC").gameObject.SetActive(true);
			}
		}
		this.isDeal = false;
		this.changeTitle.SetActive(false);
		this.changeTitleS.SetActive(false);
		this.myOdds = data.iBet;
		this.mCardR = true;
		// gambleButton may be null or empty; cardTypeOdds then stays the empty list created above.
		if (data.gambleButton != null && data.gambleButton.Length > 0)
		{
			for (int j = 0; j < data.gambleButton.Length; j++)
			{
				this.myPlayer.cardTypeOdds.Add(data.gambleButton[j]);
			}
		}
		this.SetHoldCardClick(false);
		this.SetOddsButtons(true);
		this.SetHoldButtons(false);
		base.StartCoroutine(this.TurnCards(this.cardRot, data.cardList));
		this.SetHoldCardClickS(false);
		this.SetOddsButtonsS(true);
		this.SetHoldButtonsS(false);
		base.StartCoroutine(this.TurnCardsS(this.cardRot, data.cardList));
		if (data.iWinScore > 0L)
		{
			this.myWinCoin = data.iWinScore;
			Debug.Log("我赢钱了");
			// On a win, this stops the repeating SendJokerpotScore call that MyStart scheduled
			// every 10 seconds.
			base.CancelInvoke("SendJokerpotScore");
			this.cardWinType = data.winCardType;
			base.StartCoroutine(this.ShowWin(data));
			base.StartCoroutine(this.ShowWinS(data));
			// Returning here keeps the loss path below from also running on a win.
			return;
		}
		Debug.Log("我输钱了");
		base.StartCoroutine(this.FinishRound(false));
		base.StartCoroutine(this.FinishRoundS(false));
	}

	private void SwitchToVertical()
	{
		this.ShowVerticalBouns(this.localStart, this.onlineStart);
	}

	private void ShowWinCardType()
	{
		// A cardWinType of 0 shows nothing. Sprites are looked up by cardWinType itself, while
		// odds rows use cardWinType - 1; for example, type 3 highlights cardTypeOdds[2].
		if (this.cardWinType != 0)
		{
			this.winCardType.transform.Find("WIN").GetComponent<Image>().sprite = this.txtType[this.cardWinType];
			// Type 12 hides the banner background and uses a larger 805x212 graphic; every other
			// type uses 593x78 with the background shown.
			if (this.cardWinType == 12)
			{
				this.winCardType.GetComponent<Image>().enabled = false;
				this.winCardType.transform.Find("WIN").GetComponent<RectTransform>().sizeDelta = new Vector2(805f, 212f);
			}
			else
			{
				this.winCardType.GetComponent<Image>().enabled = true;
				this.winCardType.transform.Find("WIN").GetComponent<RectTransform>().sizeDelta = new Vector2(593f, 78f);
			}
			// The odds row outline and marker appear only while isDeal is false, that is, outside
			// the hold phase.
			this.cardTypeOdds[this.cardWinType - 1].transform.Find("name").GetComponent<Outline>().enabled = !this.isDeal;
			this.cardTypeOdds[this.cardWinType - 1].transform.Find("num").GetComponent<Outline>().enabled = !this.isDeal;
			this.cardTypeOdds[this.cardWinType - 1].transform.Find("Image").gameObject.SetActive(!this.isDeal);
		}
	}

	/// <summary>
	/// Compares card values, not positions, between the two arrays. A card that matches is raised
	/// to y -15 and its Image is enabled. A card that reaches the last holdCards entry without a
	/// match is lowered to -26 and tinted grey, as long as at most five cards are passed. For
	/// example, with cards {a,b,c,d,e} and holdCards {b}, slot 1 is raised and the rest are greyed.
	/// An empty holdCards leaves every slot unchanged.
	/// </summary>
	private void ShowHoldCards(int[] cards, int[] holdCards)
	{
		for (int i = 0; i < cards.Length; i++)
		{
			for (int j = 0; j < holdCards.Length; j++)
			{
				if (cards[i] == holdCards[j])
				{
					this.fiveHold[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.fiveHold[i].transform.GetComponent<RectTransform>().anchoredPosition.x, -15f);
					this.fiveHold[i].GetComponent<Image>().enabled = true;
					break;
				}
				if (j == holdCards.Length - 1 && cards.Length < 6)
				{
					this.fiveHold[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.fiveHold[i].transform.GetComponent<RectTransform>().anchoredPosition.x, -26f);
					this.fiveHold[i].transform.Find("poker").GetComponent<Image>().color = new Color(0.57f, 0.57f, 0.57f, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Order matters: listeners are registered before either view is built, so messages arriving
	/// during setup can be handled.
	/// </summary>
	public void MyStart()
	{
		this.IsPlayBGEffectSound = true;
		LMMonoSingleton<SoundManager>.GetInstance().PlayBgm(AudioPath.FivePoker_BG.ToString());
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_GAME_IN);
		// Event ids 6, 9 and 14 route network, game and reconnect notifications to their handlers.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(6, new GlobalEventCallback(this.OnNetMessage));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(9, new GlobalEventCallback(this.OnGameMessage));
		LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(14, new GlobalEventCallback(this.OnReconnected));
		CommonProtocol.Register();
		this.InitHorizontalView();
		this.InitVerticalView();
		// The first jackpot request goes out after 10 seconds, then every 10 seconds until it is
		// cancelled.
		base.InvokeRepeating("SendJokerpotScore", 10f, 10f);
		this.InitJokerpot();
	}

	/// <summary>
	/// Sets the bet from betArry[i] and writes it to both views' labels. Setting openOdd to true
	/// makes ToggleOddsScroll take its closing branch.
	/// </summary>
	private void SelectOdds(int i)
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_GAME_coinend);
		this.myOdds = this.betArry[i];
		this.changeOdds.transform.parent.Find("TextNum").GetComponent<Text>().text = this.myOdds.ToString();
		this.changeOddsS.transform.parent.Find("TextNum").GetComponent<Text>().text = this.myOdds.ToString();
		this.openOdd = true;
		this.ToggleOddsScroll();
	}

	/// <summary>
	/// Joins every piece except the last with no separator, then appends ": " and the value. For
	/// example, {"A","B","C"} gives "AB: value". A single piece gives just the value.
	/// </summary>
	private void SetSplitText(string[] hellStr, Text cloneText, string getValue)
	{
		if (hellStr.Length != 1)
		{
			cloneText.text = string.Empty;
			for (int i = 0; i < hellStr.Length - 1; i++)
			{
				cloneText.text += hellStr[i];
			}
			cloneText.text = cloneText.text + ": " + getValue;
			return;
		}
		cloneText.text = getValue;
	}

	/// <summary>
	/// Enabling works only while state is none. Each slot gets its own handler that remembers its
	/// index i. Enabling adds to any listeners already present; the disable branch removes all
	/// listeners from both buttons of each slot.
	/// </summary>
	private void SetHoldCardClick(bool enable)
	{
		for (int i = 0; i < this.fiveHold.Length; i++)
		{
			if (enable && this.state == UIGame30Root.State.none)
			{
				UIGame30Root.HoldCardClickHandler handler = new UIGame30Root.HoldCardClickHandler();
				handler.owner = this;
				handler.num = i;
				this.fiveHold[i].onClick.AddListener(new UnityAction(handler.OnHoldClick));
				this.fiveHoldBtn[i].onClick.AddListener(new UnityAction(handler.OnHoldBtnClick));
			}
			else
			{
				this.fiveHold[i].onClick.RemoveAllListeners();
				this.fiveHoldBtn[i].onClick.RemoveAllListeners();
			}
		}
	}

	/// <summary>
	/// Only i picks the sprite: 1 uses bounsRew[1] and 2 uses bounsRew[0]. Any other value logs and
	/// leaves the sprite as it was.
	/// </summary>
	private void SetBigBounsImage(int i, long num, int mul, int type)
	{
		if (i == 1)
		{
			this.BigBounsS.transform.Find("Image_Local").GetComponent<Image>().sprite = this.bounsRew[1];
			return;
		}
		if (i != 2)
		{
			Debug.Log("当前奖励没有任何触发大奖 奖励类型为 " + i);
			return;
		}
		this.BigBounsS.transform.Find("Image_Local").GetComponent<Image>().sprite = this.bounsRew[0];
	}

	private void HideOddsScrollS()
	{
		this.oddsScrollS.SetActive(false);
	}

	/// <summary>
	/// Modes other than Horizontal and Vertical are ignored.
	/// </summary>
	private void OnWhirl(UIWhirlScp.WhirlMode n)
	{
		if (n == UIWhirlScp.WhirlMode.Horizontal)
		{
			this.SwitchToHorizontal();
			return;
		}
		if (n == UIWhirlScp.WhirlMode.Vertical)
		{
			this.SwitchToVertical();
		}
	}

	private void SwitchToHorizontal()
	{
		Debug.Log("切换到横版了 当前的本地大奖为: " + this.localStart + " 在线大奖为：" + this.onlineStart);
		this.ShowHorizontalBouns(this.localStart, this.onlineStart);
	}

	/// <summary>
	/// Copies at most 12 odds. With 15 entries only the first 12 are taken; with 8 entries,
	/// Ratio[8..11] keep their previous values.
	/// </summary>
	private void SetRatio(JokerPokerProto.GameOddsUnit[] odds)
	{
		int i = 0;
		while (i < ((odds.Length < 12) ? odds.Length : 12))
		{
			this.Ratio[i] = odds[i].odds;
			i++;
		}
	}

	/// <summary>
	/// Clears the shared myCard list, then returns the five vertical slots to y -26 with their
	/// marker and highlight hidden.
	/// </summary>
	private void ResetHoldCardsS()
	{
		this.myCard.Clear();
		for (int i = 0; i < 5; i++)
		{
			this.fiveHoldS[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.fiveHoldS[i].GetComponent<RectTransform>().anchoredPosition.x, -26f);
			this.fiveHoldS[i].transform.Find("ImageC").gameObject.SetActive(false);
			this.fiveHoldS[i].GetComponent<Image>().enabled = false;
		}
	}

	/// <summary>
	/// Opens an OK/cancel box whose answer goes to OnBackConfirm; if the page has no
	/// UIMessageBoxPage, no box is set up.
	/// </summary>
	private void ShowBackConfirm()
	{
		GameObject gameObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		UIMessageBoxPage component = gameObject.GetComponent<UIMessageBoxPage>();
		if (component != null)
		{
			component.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_BACKPAGE_BACK_MAKESURE), new MessageBoxCallback(this.OnBackConfirm));
		}
	}

	/// <summary>
	/// The values are stored so that a later orientation switch can redraw the jackpot panel with
	/// them.
	/// </summary>
	private void SetJokerpotBouns(int commonJp, int commonOnlineJp)
	{
		this.JokerpotBoun.SetLocalBounsText(commonJp);
		this.JokerpotBoun.SetOnlineBounsText(commonOnlineJp);
		this.localStart = commonJp;
		this.onlineStart = commonOnlineJp;
	}

	private void SetHoldButtonsS(bool isOpen)
	{
		for (int i = 0; i < 5; i++)
		{
			this.fiveHoldS[i].transform.Find("Button").gameObject.SetActive(isOpen);
		}
	}

	private void OnGambleClose()
	{
		Debug.Log("接收Gamble关闭+++++++++++++");
		UIManager.RemovePageByName(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL);
	}

	/// <summary>
	/// Works in two passes. Ids 1, 2, 12, 13 and 18 carry a logicSeq that CheckLogicSeq tests
	/// first. If it returns true, a revert has been requested and the message is dropped. Ids 8,
	/// 14, 16, 17 and 19 skip the check, and unknown ids are ignored.
	/// </summary>
	private void OnGameMessage(int e, object args)
	{
		CommonProtocol message = (CommonProtocol)args;
		bool flag = false;
		switch (message.messageId)
		{
		case 1:
			flag = this.CheckLogicSeq(message.scBetResult.logicSeq);
			break;
		case 2:
			flag = this.CheckLogicSeq(message.scHoldCardResult.logicSeq);
			break;
		case 12:
			flag = this.CheckLogicSeq(message.scDealerSendCard.logicSeq);
			break;
		case 13:
			flag = this.CheckLogicSeq(message.scGambleResult.logicSeq);
			break;
		case 18:
			flag = this.CheckLogicSeq(message.scInSubsExchange.logicSeq);
			break;
		}
		if (flag)
		{
			return;
		}
		switch (message.messageId)
		{
		case 1:
			this.ProcessBetResult(message.scBetResult);
			return;
		case 2:
			this.OnHoldCardResult(message.scHoldCardResult);
			return;
		case 8:
			this.ProcessFlushResult(message.scFlushResult);
			return;
		case 12:
			this.ProcessDealerSendCard(message.scDealerSendCard);
			return;
		case 13:
			this.ProcessGambleResult(message.scGambleResult);
			return;
		case 14:
			this.ProcessGambleExit();
			return;
		case 16:
			this.ProcessStartSwap(message.scInStartSwap);
			return;
		case 17:
			this.ProcessSwapEnd();
			return;
		case 18:
			this.ProcessSubsExchange(message.scInSubsExchange);
			return;
		case 19:
			this.ProcessCancelExchange(message.scInSubsCancelExchange);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Builds the vertical view from the room-enter data. The table's private JSON is parsed into
	/// TableInfo, and the gamble amount is read from sceneInfo when that field has text.
	/// RestoreTableS runs last, after every widget has been reset.
	/// </summary>
	private void InitVerticalView()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		ClientProto.FixRoomInfo roomInfo = body.roomInfo;
		JokerPokerProto.TableInfo tableInfo = JsonUtility.FromJson<JokerPokerProto.TableInfo>(roomInfo.fixRoomPrivate);
		TableGameStatus gameStatus = tableInfo.gameStatus;
		if (tableInfo.sceneInfo != string.Empty)
		{
			JokerPokerProto.Gamble_Scene scene = JsonUtility.FromJson<JokerPokerProto.Gamble_Scene>(tableInfo.sceneInfo);
			this.myPlayer.gambleAmount = scene.GambleAmount;
		}
		// The viewer counts as a spectator only when the first member is someone else. Spectators
		// lose the cashier, the balance and the deal button. An empty member list is treated as a
		// player.
		if (body.memberlist.Length != 0 && body.memberlist[0].id != LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id)
		{
			Debug.Log("我是观众");
			this.cashierS.gameObject.SetActive(false);
			this.textMoneyS.transform.parent.gameObject.SetActive(false);
			this.dealOrDrwS.gameObject.SetActive(false);
			this.viewModeS.SetActive(true);
		}
		else
		{
			Debug.Log("我是玩家");
			this.viewModeS.SetActive(false);
		}
		this.winCardTypeS.SetActive(false);
		this.BigBounsS.gameObject.SetActive(false);
		this.winRayolS.SetActive(false);
		this.changeOddsS.transform.parent.Find("TextNum").GetComponent<Text>().text = this.myOdds.ToString();
		// A gameUniqueId of 0 hides the round label.
		this.roomPS.gameObject.SetActive(tableInfo.gameUniqueId != 0);
		this.roomPS.text = tableInfo.gameUniqueId.ToString();
		this.roomIdS.text = roomInfo.roomId.ToString();
		if (body.memberlist.Length > 0)
		{
			this.textNameS.text = body.memberlist[0].name;
			this.textMoneyS.text = StringUtils.FormatBalanceStr(body.memberlist[0].jetton);
			// int.Parse throws if headId is not an integer string.
			this.headImgS.sprite = UIManager.GetImageSpriteByAtlas(int.Parse(this.myPlayer.headId));
		}
		this.SetCardMaskS(false);
		this.SetHoldButtonsS(false);
		this.SetDealEnabledS(true);
		this.SetOddsButtonsS(true);
		this.RefreshOddsTableS();
		this.dealOrDrwS.transform.Find("Image").GetComponent<Image>().sprite = this.dealOrDraw[0];
		this.RestoreTableS(tableInfo, gameStatus);
	}

	/// <summary>
	/// musicD true means muted. Only the effect audio source is muted. Icon index 1 shows the muted
	/// state and index 0 the unmuted state, on both views.
	/// </summary>
	private void ToggleMusic()
	{
		this.musicD = !this.musicD;
		this.mEffectAudioSource.mute = this.musicD;
		if (this.musicD)
		{
			this.openBtnMusic.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[1];
			this.openBtnMusicS.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[1];
			return;
		}
		this.openBtnMusic.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[0];
		this.openBtnMusicS.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[0];
	}

	/// <summary>
	/// Sends message 12 carrying the last win amount. The long value is narrowed to int for iBet.
	/// </summary>
	private void EnterGamble()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
		JokerPokerProto.CS_SUBS_GAME_START cS_SUBS_GAME_START = new JokerPokerProto.CS_SUBS_GAME_START();
		cS_SUBS_GAME_START.iBet = (int)this.myWinCoin;
		Debug.Log("进入GAMBLE 发送的钱为:" + this.myWinCoin);
		string msg = JsonUtility.ToJson(cS_SUBS_GAME_START);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", 12, msg);
	}

	private void HideTestPanel()
	{
		this.testObj.SetActive(false);
		this.winCardType.SetActive(false);
	}

	/// <summary>
	/// Behaves the same as SetHoldCardClick: enabling adds one handler per slot when state is none,
	/// and disabling removes all listeners.
	/// </summary>
	private void SetHoldCardListeners(bool open)
	{
		for (int i = 0; i < this.fiveHold.Length; i++)
		{
			if (open && this.state == UIGame30Root.State.none)
			{
				UIGame30Root.HoldCardClickHandler handler = new UIGame30Root.HoldCardClickHandler();
				handler.owner = this;
				handler.num = i;
				this.fiveHold[i].onClick.AddListener(new UnityAction(handler.OnHoldClick));
				this.fiveHoldBtn[i].onClick.AddListener(new UnityAction(handler.OnHoldBtnClick));
			}
			else
			{
				this.fiveHold[i].onClick.RemoveAllListeners();
				this.fiveHoldBtn[i].onClick.RemoveAllListeners();
			}
		}
	}

	/// <summary>
	/// Opens the vertical exchange page, then sends message 18 with the current win amount,
	/// narrowed to int.
	/// </summary>
	private void OnExchangeClick()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
		UIManager.OpenPage(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL, false);
		JokerPokerProto.CS_SUBS_GAME_START cS_SUBS_GAME_START = new JokerPokerProto.CS_SUBS_GAME_START();
		cS_SUBS_GAME_START.iBet = (int)this.myWinCoin;
		Debug.Log("发送刷新钱币的消息");
		string msg = JsonUtility.ToJson(cS_SUBS_GAME_START);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", 18, msg);
	}

	private void OnSwitchHorizontal()
	{
		Debug.Log("切换到横版了 当前的本地大奖为: " + this.localStart + " 在线大奖为：" + this.onlineStart);
		this.ShowHorizontalBouns(this.localStart, this.onlineStart);
	}

	/// <summary>
	/// The same button deals or draws, depending on isDeal.
	/// </summary>
	private void OnDealOrDrawClick()
	{
		// The balance check applies only before a deal. For example, with myMoney 40 and myOdds
		// 50, only the tip is shown and nothing is sent. The draw path skips this check.
		if (!this.isDeal && this.myMoney < this.myOdds)
		{
			string noMoneyTip = LMMonoSingleton<LocManager>.GetInstance().GetText(Game30LocKey.KEY_GAME5POKER_BALANCENT);
			this.ShowTip(noMoneyTip);
			return;
		}
		this.animMask.SetActive(true);
		this.animMaskS.SetActive(true);
		// mLogicSeq is raised before sending so that the server's reply sequence falls inside the
		// window CheckLogicSeq accepts.
		this.mLogicSeq++;
		if (!this.isDeal)
		{
			Debug.Log("发送游戏开始");
			// An open bet list is shrunk to height 0 here without the OnOddsScrollClosed callback
			// that ToggleOddsScroll attaches.
			if (this.openOdd)
			{
				(this.oddsScroll.transform as RectTransform).DOSizeDelta(new Vector2(143f, 0f), 0.2f, false);
				this.openOdd = false;
			}
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_GAME_START);
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_GAME_BET);
			JokerPokerProto.CS_SUBS_GAME_START gmSpPk = new JokerPokerProto.CS_SUBS_GAME_START();
			gmSpPk.iBet = this.myOdds;
			string msg = JsonUtility.ToJson(gmSpPk);
			UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", 1, msg);
			return;
		}
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
		JokerPokerProto.CS_SUBS_HOLD_CARD spPk = new JokerPokerProto.CS_SUBS_HOLD_CARD();
		// Sends the held slot indices, not card values; an empty myCard means no cards are held.
		spPk.holdCardIndexList = this.myCard.ToArray();
		for (int i = 0; i < this.myCard.Count; i++)
		{
			Debug.Log("当前我Hold的牌为" + this.myCard[i]);
		}
		Debug.Log("一共Hold了" + this.myCard.Count);
		string msg2 = JsonUtility.ToJson(spPk);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", 2, msg2);
	}

	/// <summary>
	/// Test helper that turns a picked card number from 1 to 53 into the encoding used by sendCard.
	/// The encoding uses blocks of 16 per group, with the rank from 1 to 13. For example, 14
	/// becomes 1*16+1=17 and 26 becomes 16+13=29; 53 maps to 66. Only the first five picks are
	/// stored.
	/// </summary>
	private void OnTestCardClick(int value)
	{
		if (this.sendCard.Count < 5)
		{
			if (value == 53)
			{
				this.sendCard.Add(66);
			}
			else
			{
				int item = (value - 1) / 13 * 16 + ((value % 13 != 0) ? (value % 13) : 13);
				this.sendCard.Add(item);
			}
		}
		string text = null;
		for (int i = 0; i < this.sendCard.Count; i++)
		{
			if (this.sendCard[i] == 66)
			{
				this.clickCard[i].sprite = this.smlCard[52];
			}
			else
			{
				// Reverses the encoding to find the sprite index. For example, 17 gives
				// 1*13+1-1=13, which is the picked number 14 minus one. The value 66 uses sprite
				// 52.
				this.clickCard[i].sprite = this.smlCard[this.sendCard[i] / 16 * 13 + this.sendCard[i] % 16 - 1];
			}
			text = text + " " + this.sendCard[i];
		}
		this.sendTxt.text = "Send : /n" + text;
	}

	/// <summary>
	/// Same logic as CheckLogicSeq, and it shares mLogicSeq with it.
	/// </summary>
	private bool IsNeedRevert(int logicSeq)
	{
		Debug.LogError(string.Concat(new object[]
		{
			"ISEQ:",
			logicSeq,
			":",
			this.mLogicSeq
		}));
		if (this.mLogicSeq != logicSeq && this.mLogicSeq != logicSeq - 1 && this.mLogicSeq != logicSeq - 2)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"ProcessNeedRevertGame:",
				logicSeq,
				":",
				this.mLogicSeq
			}));
			this.mLogicSeq = -1;
			Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
			Network.RequestRevertGame();
			return true;
		}
		this.mLogicSeq = logicSeq;
		return false;
	}

	/// <summary>
	/// Accepts a server sequence equal to mLogicSeq or one or two ahead of it, and adopts that
	/// sequence. With mLogicSeq 5, the values 5, 6 and 7 pass. With 4 or 8, mLogicSeq becomes -1,
	/// the next heartbeat is pushed 2 seconds out, a revert is requested and the method returns
	/// true.
	/// </summary>
	private bool CheckLogicSeq(int logicSeq)
	{
		Debug.LogError(string.Concat(new object[]
		{
			"ISEQ:",
			logicSeq,
			":",
			this.mLogicSeq
		}));
		if (this.mLogicSeq != logicSeq && this.mLogicSeq != logicSeq - 1 && this.mLogicSeq != logicSeq - 2)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"ProcessNeedRevertGame:",
				logicSeq,
				":",
				this.mLogicSeq
			}));
			this.mLogicSeq = -1;
			Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup + 2f);
			Network.RequestRevertGame();
			return true;
		}
		this.mLogicSeq = logicSeq;
		return false;
	}

	/// <summary>
	/// Resets the test panel: clears the picks, puts back the empty-slot sprites and hides the win
	/// banner.
	/// </summary>
	private void OpenTestPanel()
	{
		this.testObj.SetActive(true);
		this.sendTxt.text = "Send : ";
		this.reciveTxt.text = "RECIVE : /n";
		this.cardTypeTxt.text = "CardType : /n";
		this.sendCard.Clear();
		this.winCardType.SetActive(false);
		for (int i = 0; i < 5; i++)
		{
			this.clickCard[i].sprite = this.btnCirlImag[0];
			this.reciveCard[i].sprite = this.btnCirlImag[1];
		}
	}

	/// <summary>
	/// Rolls the balance display toward myMoney + addScore. jpType 1 and 2 differ only in their
	/// sound; both show the bonus on each view. Any other type only logs.
	/// </summary>
	private void OnJokerpotResult(int jpType, long addScore, long mul, long cardType)
	{
		this.RollMoney(this.myMoney + addScore, this.textMoney, true, false, 0f, -1f);
		Debug.Log("当前触发大奖的钱数为:+" + addScore);
		Debug.Log("当前我的钱为: " + this.myMoney);
		switch (jpType)
		{
		case 1:
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_Fulsh);
			base.StartCoroutine(this.winBigBouns.ShowBouns(addScore.ToString()));
			base.StartCoroutine(this.winBigBounsS.ShowBouns(addScore.ToString()));
			break;
		case 2:
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_Bouns);
			base.StartCoroutine(this.winBigBouns.ShowBouns(addScore.ToString()));
			base.StartCoroutine(this.winBigBounsS.ShowBouns(addScore.ToString()));
			break;
		default:
			Debug.Log("当前奖励没有任何触发大奖 奖励类型为 " + jpType);
			break;
		}
	}

	/// <summary>
	/// Adds the bet-list and max-bet handlers only while state is none. Otherwise it removes just
	/// those two handlers.
	/// </summary>
	private void SetChangeOddsClickS(bool open)
	{
		if (open && this.state == UIGame30Root.State.none)
		{
			this.changeOddsS.onClick.AddListener(new UnityAction(this.ToggleOddsScrollS));
			this.maxOddsS.onClick.AddListener(new UnityAction(this.SelectMaxOdds));
			return;
		}
		this.changeOddsS.onClick.RemoveListener(new UnityAction(this.ToggleOddsScrollS));
		this.maxOddsS.onClick.RemoveListener(new UnityAction(this.SelectMaxOdds));
	}

	/// <summary>
	/// Only card types 8 to 12 have a clip; 0 and every other value play nothing.
	/// </summary>
	internal void PlayCardTypeAudio(int cardType)
	{
		if (cardType == 0)
		{
			return;
		}
		Debug.Log("当前游戏类型为：" + cardType);
		switch (cardType)
		{
		case 8:
			this.PlayWinAudio(this.m4kAudioClip);
			return;
		case 9:
			this.PlayWinAudio(this.mStrFlushAudioClip);
			return;
		case 10:
			this.PlayWinAudio(this.m5kAudioClip);
			return;
		case 11:
			this.PlayWinAudio(this.mRoyalFlushAudioClip);
			return;
		case 12:
			this.PlayWinAudio(this.mHappyRoyalAudioClip);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// The open height is 60 per bet option, capped at 300. For example, 3 options give 180, and 7
	/// options would give 420 but are capped at 300. The width stays 143.
	/// </summary>
	private void ToggleOddsScroll()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
		if (!this.openOdd)
		{
			this.oddsScroll.SetActive(true);
			int num = Math.Ceiling((double)this.betArry.Count) * 60.0 > 300.0 ? 300 : ((int)Math.Ceiling((double)this.betArry.Count) * 60);
			(this.oddsScroll.transform as RectTransform).DOSizeDelta(new Vector2(143f, (float)num), 0.2f, false);
			this.openOdd = true;
			this.changeOdds.transform.Find("UIarrow").localRotation = Quaternion.Euler(0f, 0f, 180f);
			return;
		}
		(this.oddsScroll.transform as RectTransform).DOSizeDelta(new Vector2(143f, 0f), 0.2f, false).OnComplete(new TweenCallback(this.OnOddsScrollClosed));
		this.changeOdds.transform.Find("UIarrow").localRotation = Quaternion.Euler(0f, 0f, 0f);
		this.openOdd = false;
	}

	/// <summary>
	/// When effect playback is on and the effect source is playing, the background music is paused.
	/// In every other case it is resumed if it is not already playing. A missing effect source does
	/// nothing.
	/// </summary>
	private void CheckBGEffect()
	{
		if (this.mEffectAudioSource == null)
		{
			return;
		}
		if (this.IsPlayBGEffectSound)
		{
			if (this.mEffectAudioSource.isPlaying)
			{
				if (LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
				{
					LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
				}
			}
			else if (!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
			{
				LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
			}
		}
		else if (!LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm())
		{
			LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
		}
	}

	/// <summary>
	/// Same toggle as ToggleMusic, flipping the same musicD flag.
	/// </summary>
	private void OnMusicClick()
	{
		this.musicD = !this.musicD;
		this.mEffectAudioSource.mute = this.musicD;
		if (this.musicD)
		{
			this.openBtnMusic.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[1];
			this.openBtnMusicS.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[1];
			return;
		}
		this.openBtnMusic.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[0];
		this.openBtnMusicS.transform.Find("Image").GetComponent<Image>().sprite = this.musicImg[0];
	}

	/// <summary>
	/// Records this component in the static _instance during Awake, before MyStart runs.
	/// </summary>
	private void Awake()
	{
		UIGame30Root._instance = this;
	}

	/// <summary>
	/// Picks the last betArry entry on both views. openOdd is set to true before ToggleOddsScrollS
	/// is called; in ToggleOddsScroll that flag selects the closing branch.
	/// </summary>
	private void SelectMaxOdds()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_GAME_coinend);
		this.SelectOddsS(this.betArry.Count - 1);
		this.SelectOdds(this.betArry.Count - 1);
		this.openOdd = true;
		this.ToggleOddsScrollS();
	}

	/// <summary>
	/// Clears the shared myCard list, just as ResetHoldCardsS does, then resets the five horizontal
	/// slots to y -26 with their markers hidden.
	/// </summary>
	private void ResetHoldCards()
	{
		this.myCard.Clear();
		for (int i = 0; i < 5; i++)
		{
			this.fiveHold[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.fiveHold[i].GetComponent<RectTransform>().anchoredPosition.x, -26f);
			this.fiveHold[i].transform.Find("ImageC").gameObject.SetActive(false);
			this.fiveHold[i].GetComponent<Image>().enabled = false;
		}
	}
}
