/*
 * Drives game 30's table in two layouts kept in step: each server reply goes to a Process method
 * that updates the horizontal widgets and usually a matching S method for the vertical ones. A
 * round moves from Idle to Dealt on sub 1, where cards turn and holds open. After the draw, the
 * win is shown, then either the gamble (subs 12 to 14, state Gamble) or the exchange (subs 16 to
 * 18). The round ends in FinishRound, which returns to Idle and restarts the 10 s jackpot query.
 * mGameState, myCard, myOdds and myMoney are shared by every step, and room data (event 6) can
 * redraw the table at any time.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Game 30 (Joker poker), the table: its fields, the room data (horizontal and vertical layouts), the game messages
/// (deal sub 1, draw sub 2, jackpot sub 8, gamble subs 12 to 14, exchange subs 16 to 19), the cards turning and the win.
/// </summary>
public partial class UIGame30Root
{
	/// <summary>
	/// Round phase. TurnCardsOn re-enables hold clicks only in Dealt and skips held cards only in
	/// GameEnd; Gamble is set while the gamble page is open.
	/// </summary>
	public enum GameState
	{
		Idle,
		Dealt,
		GameEnd,
		Gamble
	}

	/// <summary>
	/// turning while TurnCardsOn runs; SetHoldCardClickS adds no listeners in that state.
	/// </summary>
	public enum State
	{
		none,
		turning
	}

	// the player's state in the room
	public class PlayerInfo
	{
		public string headId = "0";
		public long allPacketJetton;
		public long gambleAmount;
		public List<int> cardTypeOdds = new List<int>();
	}

	// a click on card num (or on its hold button) holds it or lets it go, in both layouts
	public class HoldCardClickHandler
	{
		public UIGame30Root owner;
		/// <summary>
		/// Index into both fiveHold and fiveHoldS, so one handler updates the same card in both
		/// layouts.
		/// </summary>
		public int num;

		public void OnHoldClick()
		{
			ToggleHold();
		}

		public void OnHoldBtnClick()
		{
			ToggleHold();
		}

		private void ToggleHold()
		{
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
			// myCard holds the indexes of held cards. A click on a held index releases it,
			// otherwise it holds it, so two clicks return the card to where it started.
			bool hold = !owner.myCard.Contains(num);
			if (hold)
			{
				owner.myCard.Add(num);
			}
			else
			{
				owner.myCard.Remove(num);
			}
			foreach (Button card in new Button[] { owner.fiveHold[num], owner.fiveHoldS[num] })
			{
				RectTransform rect = card.GetComponent<RectTransform>();
				// Both layouts move together: a held card rises to y -15 and shows its hold image,
				// and a released one drops back to -26.
				rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, hold ? -15f : -26f);
				card.GetComponent<Image>().enabled = hold;
			}
		}
	}

	/// <summary>
	/// Returned by GetInstance; OnDestroy clears it only while it still points to this root.
	/// </summary>
	private static UIGame30Root _instance;

	[Header("Horizontal")]
	[SerializeField] private Button[] fiveHold;
	[SerializeField] private Button[] fiveHoldBtn;
	[SerializeField] private GameObject[] cardTypeOdds;
	[SerializeField] private Button dealOrDrw;
	[SerializeField] private Button changeOdds;
	[SerializeField] private Button maxOdds;
	[SerializeField] private GameObject oddsScroll;
	[SerializeField] private Button[] oddsItems;
	[SerializeField] private Button openBtnMusic;
	[SerializeField] private Button backBtn;
	[SerializeField] private Button gambleBtn;
	[SerializeField] private Button exchangeBtn;
	[SerializeField] private Text textMoney;
	[SerializeField] private Text textWin;
	[SerializeField] private GameObject winCardType;
	[SerializeField] private GameObject changeTitle;
	[SerializeField] private GameObject animMask;
	[SerializeField] private UIGame30JokerpotBouns JokerpotBoun;
	[SerializeField] private UIGame30WinBouns winBigBouns;

	[Header("Vertical")]
	[SerializeField] private Button[] fiveHoldS;
	[SerializeField] private Button[] fiveHoldBtnS;
	[SerializeField] private GameObject[] cardTypeOddsS;
	[SerializeField] private Button dealOrDrwS;
	[SerializeField] private Button changeOddsS;
	[SerializeField] private Button maxOddsS;
	[SerializeField] private GameObject oddsScrollS;
	[SerializeField] private Button[] oddsItemsS;
	[SerializeField] private Button openBtnMusicS;
	[SerializeField] private Button backBtnS;
	[SerializeField] private Button gambleBtnS;
	[SerializeField] private Button exchangeBtnS;
	[SerializeField] private Button cashierS;
	[SerializeField] private Text textMoneyS;
	[SerializeField] private Text textWinS;
	[SerializeField] private Text textNameS;
	[SerializeField] private Text roomIdS;
	[SerializeField] private Text roomPS;
	[SerializeField] private Image headImgS;
	[SerializeField] private GameObject viewModeS;
	[SerializeField] private GameObject winCardTypeS;
	[SerializeField] private GameObject winRayolS;
	[SerializeField] private GameObject BigBounsS;
	[SerializeField] private GameObject changeTitleS;
	[SerializeField] private GameObject animMaskS;
	[SerializeField] private UIGame30JokerpotBouns JokerpotBounS;
	[SerializeField] private UIGame30WinBouns winBigBounsS;

	[Header("Art and sound")]
	[SerializeField] private Sprite[] pokerSprite;
	[SerializeField] private Sprite pokerBack;
	[SerializeField] private Sprite[] txtType;
	[SerializeField] private Sprite[] dealOrDraw;
	[SerializeField] private Sprite[] musicImg;
	[SerializeField] private Sprite[] bounsRew;
	[SerializeField] private Sprite[] smlCard;
	[SerializeField] private Sprite[] btnCirlImag;
	[SerializeField] private AudioSource mEffectAudioSource;
	[SerializeField] private AudioClip m4kAudioClip;
	[SerializeField] private AudioClip mStrFlushAudioClip;
	[SerializeField] private AudioClip m5kAudioClip;
	[SerializeField] private AudioClip mRoyalFlushAudioClip;
	[SerializeField] private AudioClip mHappyRoyalAudioClip;
	/// <summary>
	/// Time one card takes to turn, half out to the edge and half back. Five cards take cardRot ×
	/// 5, which is 0.75 s at the default and is the time ShowWin waits.
	/// </summary>
	[SerializeField] private float cardRot = 0.15f;

	[Header("Test panel")]
	[SerializeField] private GameObject testObj;
	[SerializeField] private Image[] clickCard;
	[SerializeField] private Image[] reciveCard;
	[SerializeField] private Text sendTxt;
	[SerializeField] private Text reciveTxt;
	[SerializeField] private Text cardTypeTxt;

	private PlayerInfo myPlayer = new PlayerInfo();
	private GameState mGameState = GameState.Idle;
	private State state = State.none;
	/// <summary>
	/// Set to -1 by OnReconnected; the heartbeat reads it through GetLogicSeq.
	/// </summary>
	private int mLogicSeq;
	/// <summary>
	/// Indexes of held cards; TurnCardsOn leaves these faces in place, but only in GameEnd.
	/// </summary>
	private List<int> myCard = new List<int>();
	private List<int> sendCard = new List<int>();
	private List<int> betArry = new List<int>();
	/// <summary>
	/// Odds per hand, filled by SetRatio; the pay shown for hand i is Ratio[i] × myOdds.
	/// </summary>
	private int[] Ratio = new int[12];
	/// <summary>
	/// Bet per hand, picked from betArry; sent with every jackpot query.
	/// </summary>
	private int myOdds;
	/// <summary>
	/// Balance last set by RollMoney with setMyMoney; the next balance count starts from it.
	/// </summary>
	private long myMoney;
	private long myWinCoin;
	private int cardWinType;
	private bool isDeal;
	private bool mCardR;
	private bool openOdd;
	private bool musicD;
	private bool IsPlayBGEffectSound;
	private int localStart;
	private int onlineStart;

	// the heartbeat asks the root of the game played for its logic sequence
	public static UIGame30Root GetInstance()
	{
		return _instance;
	}

	public int GetLogicSeq()
	{
		return mLogicSeq;
	}

	private void Start()
	{
		MyStart();
	}

	private void Update()
	{
		CheckBGEffect();
	}

	private void OnDestroy()
	{
		GlobalEventNotify notify = LMMonoSingleton<GlobalEventNotify>.GetInstance();
		// Removes the listeners for events 6, 9 and 14 and the game-message receivers, and cancels
		// the repeating jackpot query that FinishRound starts.
		notify.RemoveEventListener(6, new GlobalEventCallback(this.OnNetMessage));
		notify.RemoveEventListener(9, new GlobalEventCallback(this.OnGameMessage));
		notify.RemoveEventListener(14, new GlobalEventCallback(this.OnReconnected));
		CommonProtocol.Unregister();
		CancelInvoke("SendJokerpotScore");
		if (_instance == this)
		{
			_instance = null;
		}
	}

	private JokerPokerProto.TableInfo GetTableInfo()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		// The table state is JSON in the room-enter body's fixRoomPrivate; each call parses it
		// anew from the body LobbyManager holds at that moment.
		return JsonUtility.FromJson<JokerPokerProto.TableInfo>(body.roomInfo.fixRoomPrivate);
	}

	// the room data: the player, his balance, the bets and odds of the room, the table as the server holds it
	private void InitHorizontalView()
	{
		ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
		JokerPokerProto.TableInfo tableInfo = GetTableInfo();
		// With an empty member list, the head, balance and myMoney keep their earlier values.
		if (body.memberlist.Length > 0)
		{
			myPlayer.headId = body.memberlist[0].icon;
			myPlayer.allPacketJetton = body.memberlist[0].jetton;
			myMoney = body.memberlist[0].jetton;
		}
		// A missing bet list becomes {1} so that betArry[0] has a value; a server bet above 0 is
		// used instead of the first choice.
		betArry = new List<int>(tableInfo.betList ?? new int[] { 1 });
		myOdds = tableInfo.iBet > 0 ? tableInfo.iBet : betArry[0];
		if (tableInfo.oddsList != null)
		{
			SetRatio(tableInfo.oddsList);
		}
		textMoney.text = StringUtils.FormatBalanceStr(myMoney);
		changeOdds.transform.parent.Find("TextNum").GetComponent<Text>().text = myOdds.ToString();
		for (int i = 0; i < cardTypeOdds.Length && i < Ratio.Length; i++)
		{
			// Cast to long before multiplying so that a large odds × bet does not overflow int;
			// for example, Ratio 800 and bet 100 show 80000.
			cardTypeOdds[i].transform.Find("num").GetComponent<Text>().text = ((long)Ratio[i] * myOdds).ToString();
		}
		// AddClick clears before adding, so redrawing on every event 6 does not stack listeners;
		// both layouts get the same action.
		AddClick(dealOrDrw, dealOrDrwS, OnDealOrDrawClick);
		AddClick(openBtnMusic, openBtnMusicS, OnMusicClick);
		AddClick(backBtn, backBtnS, ShowBackConfirm);
		AddClick(gambleBtn, gambleBtnS, EnterGamble);
		AddClick(exchangeBtn, exchangeBtnS, OnExchangeClick);
		changeOdds.onClick.RemoveAllListeners();
		changeOdds.onClick.AddListener(ToggleOddsScroll);
		maxOdds.onClick.RemoveAllListeners();
		maxOdds.onClick.AddListener(SelectMaxOdds);
		SetChangeOddsClickS(false);
		SetChangeOddsClickS(true);
		for (int i = 0; i < oddsItems.Length && i < betArry.Count; i++)
		{
			// Copied so each lambda captures its own index rather than the loop variable; the loop
			// stops at the shorter of the items and the bets.
			int index = i;
			oddsItems[i].onClick.RemoveAllListeners();
			oddsItems[i].onClick.AddListener(() => SelectOdds(index));
			oddsItemsS[i].onClick.RemoveAllListeners();
			oddsItemsS[i].onClick.AddListener(() => SelectOddsS(index));
		}
		SetGambleButtons(false);
		winCardType.SetActive(false);
		changeTitle.SetActive(false);
		animMask.SetActive(false);
		SetHoldButtons(false);
		SetOddsButtons(true);
		dealOrDrw.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[0];
		isDeal = false;
		mGameState = GameState.Idle;
		// Only a table waiting for the hold is restored with its cards; any other status, Gamble
		// included, starts at Idle with the deal button.
		if (tableInfo.gameStatus == TableGameStatus.WaitHold && tableInfo.cardList != null)
		{
			isDeal = true;
			mGameState = GameState.Dealt;
			ShowCards(fiveHold, tableInfo.cardList);
			SetHoldButtons(true);
			SetHoldCardClick(true);
			SetOddsButtons(false);
			dealOrDrw.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[1];
		}
	}

	private static void AddClick(Button horizontal, Button vertical, UnityAction action)
	{
		horizontal.onClick.RemoveAllListeners();
		horizontal.onClick.AddListener(action);
		vertical.onClick.RemoveAllListeners();
		vertical.onClick.AddListener(action);
	}

	private void InitJokerpot()
	{
		JokerPokerProto.TableInfo tableInfo = GetTableInfo();
		SetJokerpotBouns(tableInfo.commonJp, tableInfo.commonOnlineJp);
		ShowVerticalBouns(localStart, onlineStart);
	}

	// asked every 10 s: the jackpot values (sub 8)
	private void SendJokerpotScore()
	{
		JokerPokerProto.CS_SUBS_GAME_START req = new JokerPokerProto.CS_SUBS_GAME_START();
		// The jackpot query carries the current bet per hand, in the deal request's shape.
		req.iBet = myOdds;
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "30", 8, JsonUtility.ToJson(req));
	}

	// event 6: the room data came again (after a revert): the table is drawn from it again
	private void OnNetMessage(int e, object args)
	{
		// Stops card turns and round endings still running so they cannot change the freshly drawn
		// table; state is reset because a stopped TurnCardsOn never sets it back.
		StopAllCoroutines();
		state = State.none;
		InitHorizontalView();
		InitVerticalView();
	}

	// event 14: the connection is back: the server is asked for the table again
	private void OnReconnected(int e, object args)
	{
		// The logic sequence stays -1 until new data arrives; the reply to RequestRevertGame comes
		// back as event 6, which redraws both layouts.
		mLogicSeq = -1;
		Network.NextHeartBeatTimeUpdate(Time.realtimeSinceStartup);
		Network.RequestRevertGame();
	}

	private void OnBackConfirm(MessageBoxResult result)
	{
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		// Any answer other than OK just closes the box.
		if (result != MessageBoxResult.OK)
		{
			return;
		}
		CancelInvoke("SendJokerpotScore");
		LMMonoSingleton<GameManager>.GetInstance().SetCurGameId("30");
		Network.SendDataToNetwork(JsonUtility.ToJson(new ClientProto.CS_CMD_ROOM_BACKLOBBY { cmd = (int)S2C_MSG_CMD.CMD_ROOM_BACKLOBBY }), false);
		// Changes state only while the game state is still current.
		if (CoreEntry.GetCurStateName() == "CStateGame")
		{
			CoreEntry.ChangeState("CStateHome", false);
		}
	}

	private void ShowTip(string text)
	{
		GameObject tip = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
		if (tip != null)
		{
			tip.GetComponent<UITipsPage>().OpenTipsPage(text, 1f);
		}
	}

	// sub 1: the five cards of the bet: the player holds some, then draws
	private void ProcessBetResult(JokerPokerProto.SC_SUBS_GAME_START data)
	{
		// Set to Dealt before the coroutines start, so TurnCardsOn re-enables hold clicks when it
		// finishes.
		isDeal = true;
		mGameState = GameState.Dealt;
		myOdds = data.iBet;
		myPlayer.allPacketJetton = data.allPacketJetton;
		// Only the first call passes setMyMoney, so myMoney changes once; a second true would
		// start that count at the new balance.
		RollMoney(data.allPacketJetton, textMoney, true, false, 0f, -1f);
		RollMoney(data.allPacketJetton, textMoneyS, false, false, 0f, -1f);
		ResetHoldCards();
		ResetHoldCardsS();
		winCardType.SetActive(false);
		winCardTypeS.SetActive(false);
		myWinCoin = 0L;
		textWin.text = StringUtils.FormatBalanceStr(0);
		textWinS.text = textWin.text;
		changeTitle.SetActive(true);
		changeTitleS.SetActive(true);
		SetOddsButtons(false);
		SetOddsButtonsS(false);
		dealOrDrw.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[1];
		dealOrDrwS.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[1];
		// StartCoroutine runs TurnCardsOn up to its first wait at once, so state is already
		// turning when SetHoldCardClickS(true) runs below and it adds no listeners; those come
		// when the turn ends.
		StartCoroutine(TurnCards(cardRot, data.cardList));
		StartCoroutine(TurnCardsS(cardRot, data.cardList));
		SetHoldButtons(true);
		SetHoldButtonsS(true);
		SetHoldCardClick(true);
		SetHoldCardClickS(true);
	}

	// sub 8: the jackpot values, and the jackpot the last hand won
	private void ProcessFlushResult(JokerPokerProto.SC_SUBS_FLUSH_RESULT data)
	{
		SetJokerpotBouns(data.commonJp, data.commonOnlineJp);
		ShowVerticalBouns(localStart, onlineStart);
		// jpType 0 means only the jackpot values changed.
		if (data.jpType != 0)
		{
			SetBigBounsImage(data.jpType, data.addScore, (int)data.mul, (int)data.cardType);
			OnJokerpotResult(data.jpType, data.addScore, data.mul, data.cardType);
		}
	}

	// sub 12: the gamble starts with the dealer's card
	private void ProcessDealerSendCard(JokerPokerProto.SC_SUBS_DEALER_SEND_CARD data)
	{
		mGameState = GameState.Gamble;
		myPlayer.gambleAmount = data.gambleAmount;
		SetGambleButtons(false);
		// The page gets the dealer card and stake here; after that it reacts to sub 13 on its own.
		UIManager.OpenPage(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL, false).GetComponent<UIGame30GamblePage>().SetDealerCard(data.dealerCard, data.gambleAmount);
	}

	// sub 13: the gamble's card: a win doubles the stake, a loss ends the round
	private void ProcessGambleResult(JokerPokerProto.SC_SUBS_GAMBLE_RESULT data)
	{
		// Stake and win follow the server on every result; on a loss the win is zeroed after being
		// shown.
		myPlayer.gambleAmount = data.gambleAmount;
		myWinCoin = data.gambleAmount;
		myPlayer.allPacketJetton = data.allPacketJetton;
		textWin.text = StringUtils.FormatBalanceStr(myWinCoin);
		textWinS.text = textWin.text;
		if (!data.isWin)
		{
			myWinCoin = 0L;
			OnGambleClose();
			// A loss ends the round after cardRot × 5 + 0.5 s, which is 1.25 s at the default; a
			// win leaves the gamble page open for the next round.
			StartCoroutine(FinishRound(false));
			StartCoroutine(FinishRoundS(false));
		}
	}

	// sub 14: the player left the gamble with its stake
	private void ProcessGambleExit()
	{
		OnGambleClose();
		// GameEnd with the gamble and exchange buttons back, so the player can gamble again or
		// exchange the win.
		mGameState = GameState.GameEnd;
		SetGambleButtons(true);
	}

	// sub 16: the exchange starts
	private void ProcessStartSwap(JokerPokerProto.SC_SUBS_START_SWAP data)
	{
		UIManager.OpenPage(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL, false);
	}

	// sub 17: the exchange page closes
	private void ProcessSwapEnd()
	{
		// Sub 17 only closes the page; the balance changes only with sub 18.
		UIManager.RemovePageByName(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL);
	}

	// sub 18: the win went into the balance: the round ends
	private void ProcessSubsExchange(JokerPokerProto.SC_SUBS_EXCHANGE data)
	{
		UIManager.RemovePageByName(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL);
		myPlayer.allPacketJetton = data.allPacketJetton;
		// The balance counts up over 1.5 s, as a win; the round ends 1 s later.
		RollMoney(data.allPacketJetton, textMoney, true, true, 0f, -1f);
		RollMoney(data.allPacketJetton, textMoneyS, false, true, 0f, -1f);
		myWinCoin = 0L;
		StartCoroutine(FinishRound(true));
		StartCoroutine(FinishRoundS(true));
	}

	// sub 19: the exchange was refused
	private void ProcessCancelExchange(JokerPokerProto.SC_SUBS_CANCEL_EXCHANGE data)
	{
		UIManager.RemovePageByName(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL);
		if (data != null && !string.IsNullOrEmpty(data.reason))
		{
			ShowTip(GameManager.getTitleStr(data.reason));
		}
	}

	internal Sprite GetCardSprite(int card)
	{
		// Index = (card / 16) × 13 + card % 16 − 1: card 0x11 gives 13 and 0x3D gives 51, while
		// 0x42 alone maps to 52. Anything outside pokerSprite's range, such as 0 (index −1), shows
		// the card back.
		int index = card == 0x42 ? 52 : card / 16 * 13 + card % 16 - 1;
		return index >= 0 && index < pokerSprite.Length ? pokerSprite[index] : pokerBack;
	}

	private void ShowCards(Button[] cards, int[] cardList)
	{
		for (int i = 0; i < cards.Length && i < cardList.Length; i++)
		{
			cards[i].transform.Find("poker").GetComponent<Image>().sprite = GetCardSprite(cardList[i]);
			cards[i].transform.Find("poker").GetComponent<Image>().color = Color.white;
		}
	}

	// the cards not held turn one after another to the new ones
	private IEnumerator TurnCardsOn(Button[] cards, float seconds, int[] cardList)
	{
		state = State.turning;
		for (int i = 0; i < cards.Length && i < cardList.Length; i++)
		{
			// Held cards keep their face only after the draw (GameEnd); on a deal every card
			// turns.
			if (mGameState == GameState.GameEnd && myCard.Contains(i))
			{
				continue;
			}
			Transform poker = cards[i].transform.Find("poker");
			// Each card turns to its edge, swaps its sprite while edge-on so the change is not
			// seen, then turns back, taking seconds in all.
			poker.DOLocalRotate(new Vector3(0f, 90f, 0f), seconds / 2f);
			yield return new WaitForSeconds(seconds / 2f);
			poker.GetComponent<Image>().sprite = GetCardSprite(cardList[i]);
			poker.DOLocalRotate(Vector3.zero, seconds / 2f);
			yield return new WaitForSeconds(seconds / 2f);
		}
		state = State.none;
		animMask.SetActive(false);
		animMaskS.SetActive(false);
		// Hold clicks come back only if the round is still waiting for the draw.
		if (mGameState == GameState.Dealt)
		{
			SetHoldCardClick(true);
			SetHoldCardClickS(true);
		}
	}

	private IEnumerator TurnCards(float seconds, int[] cardList)
	{
		return TurnCardsOn(fiveHold, seconds, cardList);
	}

	private IEnumerator TurnCardsS(float seconds, int[] cardList)
	{
		return TurnCardsOn(fiveHoldS, seconds, cardList);
	}

	// the win: the cards of the hand stand out, the hand's name shows and the win counts up; no deal until it is
	// exchanged or lost in the gamble (the round finishes)
	private IEnumerator ShowWin(JokerPokerProto.SC_SUBS_HOLD_CARD data)
	{
		dealOrDrw.interactable = false;
		// Waits for five card turns (cardRot × 5) so the win shows after the last new card is face
		// up.
		yield return new WaitForSeconds(cardRot * 5f);
		ShowHoldCards(data.cardList, data.clientHoldSeq);
		winCardType.SetActive(true);
		ShowWinCardType();
		PlayCardTypeAudio(data.winCardType);
		// The win counts up from 0 over 1.5 s and does not touch myMoney.
		RollMoney(data.iWinScore, textWin, false, true, 0f, -1f);
		SetGambleButtons(true);
	}

	private IEnumerator ShowWinS(JokerPokerProto.SC_SUBS_HOLD_CARD data)
	{
		SetDealEnabledS(false);
		yield return new WaitForSeconds(cardRot * 5f);
		winCardTypeS.SetActive(true);
		// Guarded index: 0, or anything past the end of txtType, keeps the old sprite.
		if (cardWinType > 0 && cardWinType < txtType.Length)
		{
			winCardTypeS.transform.Find("WIN").GetComponent<Image>().sprite = txtType[cardWinType];
		}
		winRayolS.SetActive(data.winCardType >= 11);
		RollMoney(data.iWinScore, textWinS, false, true, 0f, -1f);
	}

	// the round ends: the deal button comes back, the odds can change, the jackpot is asked again
	private IEnumerator FinishRound(bool win)
	{
		// Waits 1 s after an exchange and cardRot × 5 + 0.5 s after a lost gamble.
		yield return new WaitForSeconds(win ? 1f : cardRot * 5f + 0.5f);
		isDeal = false;
		mCardR = false;
		mGameState = GameState.Idle;
		SetGambleButtons(false);
		SetHoldButtons(false);
		SetHoldCardClick(false);
		SetOddsButtons(true);
		dealOrDrw.interactable = true;
		dealOrDrw.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[0];
		animMask.SetActive(false);
		CancelInvoke("SendJokerpotScore");
		// Cancelled first so each round end leaves a single repeating query, first sent 10 s
		// later.
		InvokeRepeating("SendJokerpotScore", 10f, 10f);
	}

	private IEnumerator FinishRoundS(bool win)
	{
		yield return new WaitForSeconds(win ? 1f : cardRot * 5f + 0.5f);
		SetHoldButtonsS(false);
		SetHoldCardClickS(false);
		SetOddsButtonsS(true);
		SetDealEnabledS(true);
		winRayolS.SetActive(false);
		dealOrDrwS.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[0];
		animMaskS.SetActive(false);
	}

	// counts text up to target; setMyMoney: target is the player's new balance
	private void RollMoney(long target, Text text, bool setMyMoney, bool isWin, float delay, float duration)
	{
		// Counts from the last balance when setting it, else from 0. myMoney takes the target at
		// once, before the count ends, so later calls start from it.
		long from = setMyMoney ? myMoney : 0L;
		if (setMyMoney)
		{
			myMoney = target;
		}
		long shown = from;
		// A negative duration picks the default: RollMoney(x, t, true, false, 0f, -1f) counts over
		// 0.5 s, a win over 1.5 s.
		DOTween.To(() => shown, v => { shown = v; text.text = StringUtils.FormatBalanceStr(v); }, target, duration < 0f ? (isWin ? 1.5f : 0.5f) : duration).SetDelay(delay);
	}

	private void PlayWinAudio(AudioClip clip)
	{
		if (mEffectAudioSource == null || clip == null)
		{
			return;
		}
		mEffectAudioSource.clip = clip;
		mEffectAudioSource.Play();
	}

	private void SetGambleButtons(bool show)
	{
		gambleBtn.gameObject.SetActive(show);
		exchangeBtn.gameObject.SetActive(show);
		gambleBtnS.gameObject.SetActive(show);
		exchangeBtnS.gameObject.SetActive(show);
	}

	private void SetHoldButtons(bool isOpen)
	{
		for (int i = 0; i < fiveHold.Length; i++)
		{
			fiveHold[i].transform.Find("Button").gameObject.SetActive(isOpen);
		}
	}

	private void SetHoldCardClickS(bool open)
	{
		for (int i = 0; i < fiveHoldS.Length; i++)
		{
			// Cleared first, so calling this twice never doubles a handler; while cards are
			// turning nothing is added, and TurnCardsOn calls it again when it finishes.
			fiveHoldS[i].onClick.RemoveAllListeners();
			fiveHoldBtnS[i].onClick.RemoveAllListeners();
			if (open && state == State.none)
			{
				HoldCardClickHandler handler = new HoldCardClickHandler();
				handler.owner = this;
				handler.num = i;
				fiveHoldS[i].onClick.AddListener(new UnityAction(handler.OnHoldClick));
				fiveHoldBtnS[i].onClick.AddListener(new UnityAction(handler.OnHoldBtnClick));
			}
		}
	}

	private void SetOddsButtons(bool open)
	{
		changeOdds.interactable = open;
		maxOdds.interactable = open;
	}

	private void SetOddsButtonsS(bool open)
	{
		changeOddsS.interactable = open;
		maxOddsS.interactable = open;
	}

	private void SetDealEnabledS(bool enabled)
	{
		dealOrDrwS.interactable = enabled;
	}

	// face down (true) or face up
	private void SetCardMaskS(bool mask)
	{
		for (int i = 0; i < fiveHoldS.Length; i++)
		{
			// With mask false the current sprite is assigned back, leaving the face shown.
			fiveHoldS[i].transform.Find("poker").GetComponent<Image>().sprite = mask ? pokerBack : fiveHoldS[i].transform.Find("poker").GetComponent<Image>().sprite;
		}
	}

	// the pay table of the vertical layout: each hand's odds times the bet
	private void RefreshOddsTableS()
	{
		for (int i = 0; i < cardTypeOddsS.Length && i < Ratio.Length; i++)
		{
			cardTypeOddsS[i].transform.Find("num").GetComponent<Text>().text = ((long)Ratio[i] * myOdds).ToString();
		}
	}

	// the vertical layout shows the table as the server holds it (the cards dealt and waiting for the draw)
	private void RestoreTableS(JokerPokerProto.TableInfo tableInfo, TableGameStatus gameStatus)
	{
		textMoneyS.text = StringUtils.FormatBalanceStr(myMoney);
		// Same rule as InitHorizontalView: only a table waiting for the hold gets its cards back.
		if (gameStatus == TableGameStatus.WaitHold && tableInfo.cardList != null)
		{
			ShowCards(fiveHoldS, tableInfo.cardList);
			SetHoldButtonsS(true);
			SetHoldCardClickS(true);
			SetOddsButtonsS(false);
			dealOrDrwS.transform.Find("Image").GetComponent<Image>().sprite = dealOrDraw[1];
		}
	}

	private void SelectOddsS(int i)
	{
		// i must be below betArry's count; listeners are set only for those indexes.
		myOdds = betArry[i];
		changeOddsS.transform.parent.Find("TextNum").GetComponent<Text>().text = myOdds.ToString();
		RefreshOddsTableS();
	}

	private void ToggleOddsScrollS()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioPath.FivePoker_CLICK);
		// openOdd records whether the list is open, so the next click closes it instead.
		if (!openOdd)
		{
			oddsScrollS.SetActive(true);
			openOdd = true;
			return;
		}
		HideOddsScrollS();
		openOdd = false;
	}

	private void OnOddsScrollClosed()
	{
		oddsScroll.SetActive(false);
	}

	private void ShowHorizontalBouns(int local, int online)
	{
		JokerpotBoun.SetLocalBounsText(local);
		JokerpotBoun.SetOnlineBounsText(online);
	}

	private void ShowVerticalBouns(int local, int online)
	{
		JokerpotBounS.SetLocalBounsText(local);
		JokerpotBounS.SetOnlineBounsText(online);
	}
}
