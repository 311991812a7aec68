/*
 * Runs a quick-bet panel for a lottery game: it takes room settings, fills the bet items with
 * odds, builds a bet amount from keypad digits, previews the stake and payout, and sends the bet.
 * OnStartBet stores each room, routes it by room type 8 to 12 to a setup method, and gives every
 * item its index. Clicking an item selects it, and UpdateCurRoom maps the item index to a room
 * type and picks the stored room that matches. Keypad input then uses that room's multiple and
 * discount to fill the pay texts, and OnBet checks the scaled amount against the room limits
 * before posting a JSON request. The "Screen" preference chooses between the horizontal and
 * vertical UI paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game16QuickBet : GameIDManager
{
	/// <summary>
	/// Hides all five section panels and zeroes both height totals, so a later run of InitQuickBet
	/// calls starts from zero instead of adding to old heights.
	/// </summary>
	public void InitSprite()
	{
		this.obj50.SetActive(false);
		this.objDasar.SetActive(false);
		this.objTT.SetActive(false);
		this.objSH.SetActive(false);
		this.objKK.SetActive(false);
		this.contenHeightHor = 0;
		this.contenHeightVer = 0;
	}

	/// <summary>
	/// A "Screen" value of 1 takes the horizontal paths; any other value, including 0 when the key
	/// was never set, takes the vertical ones.
	/// </summary>
	private void Start()
	{
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			this.payBtn = UIGame40Root.GetInstance().transform.Find("RootH/Game/KeyS/GameObjectPay/ButtonBet").gameObject;
			this.pay = UIGame40Root.GetInstance().transform.Find("RootH/Game/KeyS/GameObjectPay/TextPay").GetComponent<Text>();
			this.payOut = UIGame40Root.GetInstance().transform.Find("RootH/Game/KeyS/GameObjectPay/TextPayOut").GetComponent<Text>();
		}
		else
		{
			this.payBtn = UIGame40Root.GetInstance().transform.Find("RootV/GamePage/KeyS/GameObjectPay/ButtonBet").gameObject;
			this.pay = UIGame40Root.GetInstance().transform.Find("RootV/GamePage/KeyS/GameObjectPay/TextPay").GetComponent<Text>();
			this.payOut = UIGame40Root.GetInstance().transform.Find("RootV/GamePage/KeyS/GameObjectPay/TextPayOut").GetComponent<Text>();
		}
		this.pay.text = string.Empty;
		this.payOut.text = string.Empty;
	}

	/// <summary>
	/// Only stores the value; curRoomType is not read anywhere in this class.
	/// </summary>
	public override void OnSetGameID(int roomType)
	{
		this.curRoomType = roomType;
	}

	public override void OnShowBetView(bool value)
	{
	}

	/// <summary>
	/// Gives items 9 to 11 the full odds list plus a position from 0 to 2. The header shows
	/// disc_normal / 100 with integer division, so 1250 is shown as 12%.
	/// </summary>
	private void SetupKembangKempis(LotteryProto.oneRoom room)
	{
		List<LotteryProto.roomOdds> list = new List<LotteryProto.roomOdds>();
		for (int i = 0; i < room.odds.Length; i++)
		{
			list.Add(room.odds[i]);
		}
		for (int j = 9; j < 12; j++)
		{
			this.objItem[j].GetComponent<Game16Item5>().SetOdds(list, j - 9);
		}
		this.objKK.transform.Find("ImageNmaeKK/TextSubtotal").GetComponent<Text>().text = "KEMBANG KEMPIS(Disc " + room.disc.disc_normal / 100 + "%)";
	}

	/// <summary>
	/// Does the same reset as InitSprite.
	/// </summary>
	public void bdyc()
	{
		this.obj50.SetActive(false);
		this.objDasar.SetActive(false);
		this.objTT.SetActive(false);
		this.objSH.SetActive(false);
		this.objKK.SetActive(false);
		this.contenHeightHor = 0;
		this.contenHeightVer = 0;
	}

	/// <summary>
	/// When nothing is selected yet (-1), ItemId becomes 0 so no index of -1 is used. The second
	/// check stops item 0 from being cleared when item 0 is the one just clicked. UpdateCurRoom
	/// runs even when the same item is clicked again.
	/// </summary>
	public override void OnClickCoinItem(int itemId)
	{
		if (this.ItemId != itemId)
		{
			if (this.ItemId == -1)
			{
				this.ItemId = 0;
			}
			if (this.ItemId != itemId) this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
			this.ItemId = itemId;
		}
		this.UpdateCurRoom();
		Debug.Log("当前点击的item为" + itemId);
	}

	/// <summary>
	/// Does the same as OnResetBetBtn and relies on ItemId naming a selected item.
	/// </summary>
	public void bdxp()
	{
		this.maskObj.gameObject.SetActive(false);
		this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
		this.pay.text = string.Empty;
		this.payOut.text = string.Empty;
		this.curBet = string.Empty;
		this.payBtn.transform.Find("TextNum").gameObject.SetActive(false);
		this.payBtn.transform.Find("TextS").gameObject.SetActive(true);
		base.StartCoroutine("LoopFlash");
	}

	/// <summary>
	/// Shows the section for a room type and adds its height to both totals, which OnEnable uses to
	/// size the content. For example, types 9 and 12 give a horizontal total of 147 + 277 = 424.
	/// Calling again with the same type adds its height again, and unknown types are ignored.
	/// </summary>
	public void InitQuickBet(int roomType)
	{
		switch (roomType)
		{
		case 8:
			this.objTT.SetActive(true);
			this.contenHeightHor += 143;
			this.contenHeightVer += 248;
			return;
		case 9:
			this.objDasar.SetActive(true);
			this.contenHeightHor += 147;
			this.contenHeightVer += 272;
			return;
		case 10:
			this.obj50.SetActive(true);
			this.contenHeightHor += 382;
			this.contenHeightVer += 826;
			return;
		case 11:
			this.objSH.SetActive(true);
			this.contenHeightHor += 302;
			this.contenHeightVer += 563;
			return;
		case 12:
			this.objKK.SetActive(true);
			this.contenHeightHor += 277;
			this.contenHeightVer += 421;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// The Dasar item at index 4 takes the whole room, not a list of odds.
	/// </summary>
	private void SetupDasar(LotteryProto.oneRoom room)
	{
		this.objItem[4].GetComponent<Game16Item2>().SetOdds(room);
		this.objDasar.transform.Find("ImageNmaeDasar/TextSubtotal").GetComponent<Text>().text = "Dasar(Disc " + room.disc.disc_normal / 100 + "%)";
	}

	/// <summary>
	/// Maps item index to room type, for example item 7 maps to 11. The first stored room of that
	/// type wins. If ItemId is -1 or no room matches, gameType and curRoomOne keep their earlier
	/// values.
	/// </summary>
	public void UpdateCurRoom()
	{
		switch (this.ItemId)
		{
		case 0:
		case 1:
		case 2:
		case 3:
			this.gameType = 10;
			break;
		case 4:
			this.gameType = 9;
			break;
		case 5:
			this.gameType = 8;
			break;
		case 6:
		case 7:
		case 8:
			this.gameType = 11;
			break;
		case 9:
		case 10:
		case 11:
			this.gameType = 12;
			break;
		}
		for (int i = 0; i < this.allRoomList.Count; i++)
		{
			if (this.allRoomList[i].roomType == this.gameType)
			{
				this.curRoomOne = this.allRoomList[i];
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing until an item has been selected.
	/// </summary>
	public override void OnClearBetNums()
	{
		if (this.ItemId != -1)
		{
			this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
		}
	}

	public Game16QuickBet()
	{
	}

	/// <summary>
	/// Each call adds the room to allRoomList. If the same type arrives twice, UpdateCurRoom still
	/// uses the earlier one. Item ids are set again on every call.
	/// </summary>
	public override void OnStartBet(LotteryProto.oneRoom room)
	{
		this.allRoomList.Add(room);
		Debug.Log("走了热几次 " + room.roomType);
		switch (room.roomType)
		{
		case 8:
			this.SetupTengahTepi(room);
			break;
		case 9:
			this.SetupDasar(room);
			break;
		case 10:
			this.SetupFiftyFifty(room);
			break;
		case 11:
			this.SetupSilangHomo(room);
			break;
		case 12:
			this.SetupKembangKempis(room);
			break;
		}
		this.InitItemIndexes();
	}

	/// <summary>
	/// Items 0 to 3 are the 50-50 options, and each gets its own position from 0 to 3.
	/// </summary>
	private void SetupFiftyFifty(LotteryProto.oneRoom room)
	{
		List<LotteryProto.roomOdds> list = new List<LotteryProto.roomOdds>();
		for (int i = 0; i < room.odds.Length; i++)
		{
			list.Add(room.odds[i]);
		}
		for (int j = 0; j < 4; j++)
		{
			this.objItem[j].GetComponent<Game16Item1>().SetOdds(list, j);
		}
		this.obj50.transform.Find("ImageNmae50/TextSubtotal").GetComponent<Text>().text = "50-50(Disc " + room.disc.disc_normal / 100 + "%)";
	}

	/// <summary>
	/// Does the same as InitQuickBet.
	/// </summary>
	public void bdyb(int roomType)
	{
		switch (roomType)
		{
		case 8:
			this.objTT.SetActive(true);
			this.contenHeightHor += 143;
			this.contenHeightVer += 248;
			return;
		case 9:
			this.objDasar.SetActive(true);
			this.contenHeightHor += 147;
			this.contenHeightVer += 272;
			return;
		case 10:
			this.obj50.SetActive(true);
			this.contenHeightHor += 382;
			this.contenHeightVer += 826;
			return;
		case 11:
			this.objSH.SetActive(true);
			this.contenHeightHor += 302;
			this.contenHeightVer += 563;
			return;
		case 12:
			this.objKK.SetActive(true);
			this.contenHeightHor += 277;
			this.contenHeightVer += 421;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// The Tengah Tepi item sits at index 5 and takes the whole room.
	/// </summary>
	private void SetupTengahTepi(LotteryProto.oneRoom room)
	{
		this.objItem[5].GetComponent<Game16Item3>().SetOdds(room);
		this.objTT.transform.Find("ImageNmaeTT/TextSubtotal").GetComponent<Text>().text = "TENGAH TEPI(Disc " + room.disc.disc_normal / 100 + "%)";
	}

	public override void ClickRandomNote(int value)
	{
	}

	/// <summary>
	/// Items 6 to 8 get positions 0 to 2 in the Silang Homo odds list.
	/// </summary>
	private void SetupSilangHomo(LotteryProto.oneRoom room)
	{
		List<LotteryProto.roomOdds> list = new List<LotteryProto.roomOdds>();
		for (int i = 0; i < room.odds.Length; i++)
		{
			list.Add(room.odds[i]);
		}
		for (int j = 6; j < 9; j++)
		{
			this.objItem[j].GetComponent<Game16Item4>().SetOdds(list, j - 6);
		}
		this.objSH.transform.Find("ImageNmaeSH/TextSubtotal").GetComponent<Text>().text = "SILANG HOMO(Disc " + room.disc.disc_normal / 100 + "%)";
	}

	/// <summary>
	/// Refreshes the room first so gameType and the limits match the selected item. An empty bet is
	/// rejected before int.Parse runs. Otherwise the amount is curBet × multiple, so "25" with
	/// multiple 1000 means 25000, and that must lie in [minBet, maxBet].
	/// </summary>
	private void SendBet()
	{
		this.UpdateCurRoom();
		this.bets.Clear();
		if (this.curBet == string.Empty || int.Parse(this.curBet) * this.curRoomOne.multiple < this.curRoomOne.minBet || int.Parse(this.curBet) * this.curRoomOne.multiple > this.curRoomOne.maxBet)
		{
			string tip = "The bet Number must be >= " + this.curRoomOne.minBet + " and <= " + this.curRoomOne.maxBet;
			UIGame40Root.GetInstance().ShowErrorMsg(tip);
			return;
		}
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
		// The request holds one bet, and betJetton is the amount already scaled by the multiple.
		// The waiting page opens before the message is sent.
		LotteryProto.CS_SUBS_SEND_BET request = new LotteryProto.CS_SUBS_SEND_BET();
		LotteryProto.oneBet oneBet = new LotteryProto.oneBet();
		oneBet.countryType = UIGame40Root.GetInstance().curCountryId;
		oneBet.roomType = this.gameType;
		oneBet.betType = this.objItem[this.ItemId].GetComponent<BetItemInter>().GetBetType();
		oneBet.betJetton = long.Parse(this.curBet) * this.curRoomOne.multiple;
		oneBet.betNumber = "0";
		this.bets.Add(oneBet);
		request.betLists = this.bets.ToArray();
		string json = JsonUtility.ToJson(request);
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, json);
	}

	/// <summary>
	/// Passes straight through to SendBet.
	/// </summary>
	public override void OnBet()
	{
		this.SendBet();
	}

	/// <summary>
	/// Fired by the mask button listener added in OnEnable. It clears the selection, the bet and
	/// the texts, then starts the prompt flashing again.
	/// </summary>
	public override void OnResetBetBtn()
	{
		this.maskObj.gameObject.SetActive(false);
		this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
		this.pay.text = string.Empty;
		this.payOut.text = string.Empty;
		this.curBet = string.Empty;
		this.payBtn.transform.Find("TextNum").gameObject.SetActive(false);
		this.payBtn.transform.Find("TextS").gameObject.SetActive(true);
		base.StartCoroutine("LoopFlash");
	}

	private void Update()
	{
	}

	public void bdxk(int itemId)
	{
		if (this.ItemId != itemId)
		{
			if (this.ItemId == -1)
			{
				this.ItemId = 0;
			}
			this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
			this.ItemId = itemId;
		}
		this.UpdateCurRoom();
		Debug.Log("当前点击的item为" + itemId);
	}

	public void bdxl(bool value)
	{
	}

	public override void ClickHorKeySure()
	{
	}

	public void bdxh(int roomType)
	{
		this.curRoomType = roomType;
	}

	/// <summary>
	/// A key of -1 is backspace and removes the last digit. A 0 is ignored while the bet is empty,
	/// so there are no leading zeros, and the length is capped at betCount. For example, with
	/// betCount 3, the keys 0, 5, 0, 7, 1 give "507".
	/// </summary>
	public override void OnClickBetItem(int key)
	{
		if (key == -1)
		{
			if (this.curBet != string.Empty)
			{
				this.curBet = this.curBet.Substring(0, this.curBet.Length - 1);
			}
		}
		else if (this.curBet == string.Empty && key != 0 && this.curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			this.curBet += key;
		}
		else if (this.curBet != string.Empty && this.curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			this.curBet += key;
		}
		// Once there is a digit, the flashing prompt stops and the digits are shown in its place.
		if (this.curBet != string.Empty)
		{
			base.StopCoroutine("LoopFlash");
			this.payBtn.transform.Find("TextNum").GetComponent<Text>().text = this.curBet;
			this.payBtn.transform.Find("TextNum").gameObject.SetActive(true);
			this.payBtn.transform.Find("TextS").gameObject.SetActive(false);
			float rate = this.objItem[this.ItemId].GetComponent<BetItemInter>().GetLostOdds();
			int multiple = this.curRoomOne.multiple;
			Debug.Log(string.Concat(new object[]
			{
				"当前的倍率：",
				multiple,
				" 当前的钱数：",
				this.curBet,
				" 当前的DISC：",
				(float)this.curRoomOne.disc.disc_normal / 10000f
			}));
			// A negative rate returns early and leaves the pay texts showing their earlier values.
			if (rate < 0f)
			{
				return;
			}
			// Pay is the scaled amount less the discount, truncated, where disc_normal is in
			// hundredths of a percent. For example, "50" with multiple 1000 and disc 1000 gives
			// 50000 × 0.9 = 45000.
			long payAmount = (long)((int)((float)(int.Parse(this.curBet) * multiple) * (1f - (float)this.curRoomOne.disc.disc_normal / 10000f)));
			this.pay.text = StringUtils.FormatBalanceStr(payAmount);
			// Payout is the truncated scaled amount × rate, plus pay. With rate 0.95 this is 47500
			// + 45000 = 92500.
			string winText = ((int)((float)(int.Parse(this.curBet) * multiple) * rate)).ToString();
			this.payOut.text = StringUtils.FormatBalanceStr((long)int.Parse(winText) + payAmount);
		}
		else
		{
			// With the bet empty, the digits are hidden, the flashing restarts and both texts are
			// cleared.
			this.payBtn.transform.Find("TextNum").gameObject.SetActive(false);
			base.StartCoroutine("LoopFlash");
			this.pay.text = string.Empty;
			this.payOut.text = string.Empty;
		}
	}

	private void OnDisable()
	{
		// Matches the AddListener in OnEnable, so enabling the panel again does not stack
		// handlers.
		this.maskObj.onClick.RemoveListener(new UnityAction(this.OnResetBetBtn));
	}

	/// <summary>
	/// Shows TextS for 0.7 s, hides it for 0.7 s, then starts a fresh copy of itself by name. The
	/// name-based start is what lets StopCoroutine("LoopFlash") end the loop.
	/// </summary>
	private IEnumerator LoopFlash()
	{
		this.payBtn.transform.Find("TextS").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		this.payBtn.transform.Find("TextS").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.7f);
		base.StartCoroutine("LoopFlash");
		yield break;
	}

	public void bdxi(int value)
	{
	}

	public void bdxm(int value)
	{
	}

	/// <summary>
	/// Does the same as OnClearBetNums.
	/// </summary>
	public void bdxq()
	{
		if (this.ItemId != -1)
		{
			this.objItem[this.ItemId].GetComponent<BetItemInter>().ClearSel();
		}
	}

	/// <summary>
	/// Does the same as OnStartBet.
	/// </summary>
	public void bdxr(LotteryProto.oneRoom room)
	{
		this.allRoomList.Add(room);
		Debug.Log("走了热几次 " + room.roomType);
		switch (room.roomType)
		{
		case 8:
			this.SetupTengahTepi(room);
			break;
		case 9:
			this.SetupDasar(room);
			break;
		case 10:
			this.SetupFiftyFifty(room);
			break;
		case 11:
			this.SetupSilangHomo(room);
			break;
		case 12:
			this.SetupKembangKempis(room);
			break;
		}
		this.InitItemIndexes();
	}

	/// <summary>
	/// Does the same as OnClickBetItem.
	/// </summary>
	public void bdxj(int key)
	{
		if (key == -1)
		{
			if (this.curBet != string.Empty)
			{
				this.curBet = this.curBet.Substring(0, this.curBet.Length - 1);
			}
		}
		else if (this.curBet == string.Empty && key != 0 && this.curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			this.curBet += key;
		}
		else if (this.curBet != string.Empty && this.curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			this.curBet += key;
		}
		if (this.curBet != string.Empty)
		{
			base.StopCoroutine("LoopFlash");
			this.payBtn.transform.Find("TextNum").GetComponent<Text>().text = this.curBet;
			this.payBtn.transform.Find("TextNum").gameObject.SetActive(true);
			this.payBtn.transform.Find("TextS").gameObject.SetActive(false);
			float rate = this.objItem[this.ItemId].GetComponent<BetItemInter>().GetLostOdds();
			int multiple = this.curRoomOne.multiple;
			Debug.Log(string.Concat(new object[]
			{
				"当前的倍率：",
				multiple,
				" 当前的钱数：",
				this.curBet,
				" 当前的DISC：",
				(float)this.curRoomOne.disc.disc_normal / 10000f
			}));
			if (rate < 0f)
			{
				return;
			}
			long payAmount = (long)((int)((float)(int.Parse(this.curBet) * multiple) * (1f - (float)this.curRoomOne.disc.disc_normal / 10000f)));
			this.pay.text = StringUtils.FormatBalanceStr(payAmount);
			string winText = ((int)((float)(int.Parse(this.curBet) * multiple) * rate)).ToString();
			this.payOut.text = StringUtils.FormatBalanceStr((long)int.Parse(winText) + payAmount);
		}
		else
		{
			this.payBtn.transform.Find("TextNum").gameObject.SetActive(false);
			base.StartCoroutine("LoopFlash");
			this.pay.text = string.Empty;
			this.payOut.text = string.Empty;
		}
	}

	/// <summary>
	/// Puts the root's button mode into bet and gives each item its array index as its id.
	/// </summary>
	private void InitItemIndexes()
	{
		UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].GetComponent<BetItemInter>().SetCurId(i);
		}
	}

	public void bdxn()
	{
	}

	public override void ClickHorNumber(int value)
	{
	}

	/// <summary>
	/// The content width is fixed at 1077, and its height is the summed section height plus 100.
	/// For example, a horizontal total of 424 gives 524. InitQuickBet must therefore run before the
	/// panel is enabled.
	/// </summary>
	private void OnEnable()
	{
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			this.maskObj = UIGame40Root.GetInstance().transform.Find("RootH/Game/ImageMask").GetComponent<Button>();
			this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(1077f, (float)(this.contenHeightHor + 100));
		}
		else
		{
			this.maskObj = UIGame40Root.GetInstance().transform.Find("RootV/GamePage/ImageMask").GetComponent<Button>();
			this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(1077f, (float)(this.contenHeightVer + 100));
		}
		// Clicking the mask resets the bet and the selection.
		this.maskObj.onClick.AddListener(new UnityAction(this.OnResetBetBtn));
		base.StopCoroutine("LoopFlash");
	}

	/// <summary>
	/// Does the same as UpdateCurRoom.
	/// </summary>
	public void bdya()
	{
		switch (this.ItemId)
		{
		case 0:
		case 1:
		case 2:
		case 3:
			this.gameType = 10;
			break;
		case 4:
			this.gameType = 9;
			break;
		case 5:
			this.gameType = 8;
			break;
		case 6:
		case 7:
		case 8:
			this.gameType = 11;
			break;
		case 9:
		case 10:
		case 11:
			this.gameType = 12;
			break;
		}
		for (int i = 0; i < this.allRoomList.Count; i++)
		{
			if (this.allRoomList[i].roomType == this.gameType)
			{
				this.curRoomOne = this.allRoomList[i];
				break;
			}
		}
	}

	/// <summary>
	/// Does the same as SendBet.
	/// </summary>
	public void bdxo()
	{
		this.SendBet();
	}

	/// <summary>
	/// A value of -1 means no item is selected.
	/// </summary>
	private int ItemId = -1;

	/// <summary>
	/// Holds the typed digits, never with a leading zero and never longer than betCount.
	/// </summary>
	private string curBet = string.Empty;

	/// <summary>
	/// Rooms are kept in the order they arrived, and duplicates are kept.
	/// </summary>
	private List<LotteryProto.oneRoom> allRoomList = new List<LotteryProto.oneRoom>();

	/// <summary>
	/// Starts as an empty room until UpdateCurRoom finds a match, so its limits and multiple are
	/// defaults until then.
	/// </summary>
	private LotteryProto.oneRoom curRoomOne = new LotteryProto.oneRoom();

	/// <summary>
	/// A reused buffer that is cleared before each send.
	/// </summary>
	private List<LotteryProto.oneBet> bets = new List<LotteryProto.oneBet>();

	/// <summary>
	/// Indexes 0–3 are 50-50, 4 is Dasar, 5 is Tengah Tepi, 6–8 are Silang Homo and 9–11 are
	/// Kembang Kempis.
	/// </summary>
	[SerializeField]
	private GameObject[] objItem;

	[SerializeField]
	private GameObject payBtn;

	[SerializeField]
	private Button confirmBet;

	[SerializeField]
	private GameObject obj50;

	[SerializeField]
	private GameObject objDasar;

	[SerializeField]
	private GameObject objTT;

	[SerializeField]
	private GameObject objSH;

	[SerializeField]
	private GameObject objKK;

	/// <summary>
	/// Its RectTransform height is set in OnEnable from the height totals.
	/// </summary>
	[SerializeField]
	private GameObject content;

	private Button maskObj;

	private object item;

	private int gameType;

	private Text pay;

	private Text payOut;

	/// <summary>
	/// The running total of shown section heights for the horizontal layout.
	/// </summary>
	private int contenHeightHor;

	/// <summary>
	/// The running total of shown section heights for the vertical layout.
	/// </summary>
	private int contenHeightVer;
}
