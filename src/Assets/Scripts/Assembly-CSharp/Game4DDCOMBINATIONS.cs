/*
 * Builds a bulk bet on two-digit numbers. The player picks one of three bet types, optionally
 * odd/even and a low/high half, and types a stake digit by digit. Generate (CreateNums) checks the
 * stake times the room multiple against the room limits, fills myNumsBet with every matching
 * number from 0 to 99, and swaps mainPage for itemPage. While itemPage is open, Update redraws a
 * pooled, scrolled list of Game4Item rows and a totals panel every frame, with a row layout chosen
 * by the "Screen" preference. OnBet asks for confirmation, and on OK SendBet sends one oneBet per
 * number as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LotteryProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game4DDCOMBINATIONS : GameIDManager
{
	public override void OnSetGameID(int curId)
	{
		this.curRoomType = curId;
	}

	/// <summary>
	/// Caches the room's multiple and limits, which CreateNums validates against; curRoomList's
	/// disc is later read by the totals and passed to each row.
	/// </summary>
	public override void OnStartBet(oneRoom oneRoomInfo)
	{
		this.curRoomList = oneRoomInfo;
		this.txtMultiple.text = "(" + oneRoomInfo.multiple + ")";
		this.minCoin = oneRoomInfo.minBet;
		this.maxCoin = oneRoomInfo.maxBet;
		this.multiple = oneRoomInfo.multiple;
	}

	public override void OnBet()
	{
		// Opens an OK/Cancel box showing the root's sendText; the bet is sent only from the
		// OnConfirmBet callback, so Cancel leaves every selection as it was.
		GameObject page = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
		UnityEngine.Debug.Log("没有不合法的 押注");
		if (page != null)
		{
			UIMessageBoxPage messageBox = page.GetComponent<UIMessageBoxPage>();
			if (messageBox != null)
			{
				messageBox.Init(MessageBoxType.enMessageBoxType_OK_CACNEL, "Confirm", UIGame40Root.GetInstance().sendText, new MessageBoxCallback(this.OnConfirmBet));
			}
		}
	}

	private void OnConfirmBet(MessageBoxResult result)
	{
		// The box is removed before the result is checked, so it closes on either button.
		UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
		if (result == MessageBoxResult.OK)
		{
			UnityEngine.Debug.Log("向服务器发送 赌注信息");
			this.SendBet();
		}
	}

	private void SendBet()
	{
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.BANDERADuQ_UICLICK);
		CS_SUBS_SEND_BET cs_SUBS_SEND_BET = new CS_SUBS_SEND_BET();
		// onebtes is reused between sends, so it is cleared to keep earlier bets out of this
		// message.
		this.onebtes.Clear();
		for (int i = 0; i < this.myNumsBet.Count; i++)
		{
			// betType maps typeLast 0 to 3, 1 to 4 and anything else to 5, plus 20 when speace4D
			// is 2, so type 1 in that room gives 24. Single digits are padded ("7" becomes "07"),
			// and betJetton is the stake times the multiple for each number: stake "12" with
			// multiple 10 gives 120.
			oneBet item = new oneBet
			{
				countryType = UIGame40Root.GetInstance().curCountryId,
				roomType = UIGame40Root.GetInstance().speace4D,
				betType = ((this.typeLast != 0) ? ((this.typeLast != 1) ? 5 : 4) : 3) + (UIGame40Root.GetInstance().speace4D == 2 ? 20 : 0),
				betNumber = ((int.Parse(this.myNumsBet[i]) >= 10) ? this.myNumsBet[i] : ("0" + this.myNumsBet[i])),
				betJetton = long.Parse(this.curBetNum) * (long)this.multiple
			};
			this.onebtes.Add(item);
		}
		cs_SUBS_SEND_BET.betLists = this.onebtes.ToArray();
		string message = JsonUtility.ToJson(cs_SUBS_SEND_BET);
		// The waiting page is opened before the JSON goes out as CMD_GAME_MESSAGE with tag "40".
		UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
		UIManager.SendToServerCommonEvent(S2C_MSG_CMD.CMD_GAME_MESSAGE, "40", 1, message);
	}

	/// <summary>
	/// Hides every selection highlight, resets the three choices to -1 and empties the stake, then
	/// OnReturnScend hides all rows and shows the main page again.
	/// </summary>
	public override void OnClearBetNums()
	{
		for (int i = 0; i < this.toogleType.Length; i++)
		{
			this.toogleType[i].transform.Find("Image").gameObject.SetActive(false);
			this.toogleType[i].transform.Find("Checkmark").gameObject.SetActive(false);
		}
		for (int j = 0; j < this.oddEvent.Length; j++)
		{
			this.oddEvent[j].transform.Find("Image").gameObject.SetActive(false);
		}
		for (int k = 0; k < this.bigSmall.Length; k++)
		{
			this.bigSmall[k].transform.Find("Image").gameObject.SetActive(false);
		}
		for (int l = 0; l < this.objItem.Length; l++)
		{
			this.objItem[l].SetActive(false);
		}
		this.betNums.transform.Find("TextNum").gameObject.SetActive(false);
		this.betNums.transform.Find("ImageBg").gameObject.SetActive(false);
		this.betNums.transform.Find("TextS").gameObject.SetActive(false);
		// Texth is the placeholder shown in the stake field while no digits are entered.
		this.betNums.transform.Find("Texth").gameObject.SetActive(true);
		this.typeLast = -1;
		this.oELast = -1;
		this.bSLast = -1;
		this.curBetNum = string.Empty;
		this.curBtn = null;
		this.OnReturnScend();
	}

	public override void OnResetBetBtn()
	{
	}

	public override void ClickHorKeySure()
	{
	}

	public override void OnShowBetView(bool show)
	{
	}

	public override void OnClickCoinItem(int id)
	{
	}

	public override void ClickHorNumber(int id)
	{
	}

	public override void ClickRandomNote(int times)
	{
	}

	/// <summary>
	/// Keypad input for the stake: id -1 deletes the last digit, a first digit of 0 is ignored so
	/// the stake never has a leading zero, and length is capped at the root's betCount. With
	/// betCount 3, "12" plus 5 gives "125" and a further 7 is ignored.
	/// </summary>
	public override void OnClickBetItem(int id)
	{
		if (id == -1)
		{
			if (this.curBetNum != string.Empty)
			{
				this.curBetNum = this.curBetNum.Substring(0, this.curBetNum.Length - 1);
			}
		}
		else if (this.curBetNum == string.Empty && id != 0)
		{
			this.curBetNum += id;
		}
		else if (this.curBetNum != string.Empty && this.curBetNum.Length < UIGame40Root.GetInstance().betCount)
		{
			this.curBetNum += id;
		}
		if (this.curBetNum != string.Empty)
		{
			// Stops the blinking cursor so TextS does not reappear over the digits.
			base.StopCoroutine("LoopFlash");
			this.betNums.transform.Find("TextNum").GetComponent<Text>().text = this.curBetNum;
			this.betNums.transform.Find("TextS").gameObject.SetActive(false);
			this.betNums.transform.Find("TextNum").gameObject.SetActive(true);
		}
		else
		{
			this.betNums.transform.Find("TextNum").gameObject.SetActive(false);
			// An empty stake hides the digits and restarts the blinking cursor.
			base.StartCoroutine("LoopFlash");
		}
	}

	/// <summary>
	/// The list is refreshed only while itemPage is open and a stake exists; Screen 1 uses UpdateUp
	/// with 80-unit rows, any other value UpdateDown with 163-unit rows.
	/// </summary>
	private void Update()
	{
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			if (this.openUp && this.curBetNum != string.Empty)
			{
				this.UpdateUp();
			}
		}
		else if (this.openUp && this.curBetNum != string.Empty)
		{
			this.UpdateDown();
		}
	}

	private void OnEnable()
	{
		this.btnConbet = UIGame40Root.GetInstance().ButtonConbet.gameObject;
		this.btnConbetS = UIGame40Root.GetInstance().ButtonConbetS.gameObject;
		for (int i = 0; i < this.toogleType.Length; i++)
		{
			// Each lambda captures its own copy of the index; capturing i directly would give
			// every button the loop's final value.
			int tempIndex = i;
			this.toogleType[i].onClick.AddListener(delegate()
			{
				this.OnChooseType(tempIndex);
			});
		}
		for (int j = 0; j < this.oddEvent.Length; j++)
		{
			int tempIndex2 = j;
			this.oddEvent[j].onClick.AddListener(delegate()
			{
				this.OnChooseOE(tempIndex2);
			});
		}
		for (int k = 0; k < this.bigSmall.Length; k++)
		{
			int tempIndex3 = k;
			this.bigSmall[k].onClick.AddListener(delegate()
			{
				this.OnChooseBigSmall(tempIndex3);
			});
		}
		for (int l = 0; l < this.objItem.Length; l++)
		{
			// A row's clearD event removes its number through ClearData.
			this.objItem[l].GetComponent<Game4Item>().clearD += this.ClearData;
		}
		this.ShowButton(false);
		this.Generate.onClick.AddListener(new UnityAction(this.CreateNums));
		this.betNums.onClick.AddListener(new UnityAction(this.ClickBetNums));
		// The return button comes from the root according to the Screen preference, replacing the
		// serialized reference.
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			this.returnBtn = UIGame40Root.GetInstance().btnReturnScend;
		}
		else
		{
			this.returnBtn = UIGame40Root.GetInstance().btnReturnScendS;
		}
		this.returnBtn.onClick.AddListener(new UnityAction(this.OnReturnScend));
		this.mainPage.SetActive(true);
		this.itemPage.SetActive(false);
	}

	/// <summary>
	/// Undoes the wiring from OnEnable and shows the root's conbet buttons again.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < this.toogleType.Length; i++)
		{
			this.toogleType[i].onClick.RemoveAllListeners();
		}
		for (int j = 0; j < this.oddEvent.Length; j++)
		{
			this.oddEvent[j].onClick.RemoveAllListeners();
		}
		for (int k = 0; k < this.bigSmall.Length; k++)
		{
			this.bigSmall[k].onClick.RemoveAllListeners();
		}
		for (int l = 0; l < this.objItem.Length; l++)
		{
			this.objItem[l].GetComponent<Game4Item>().clearD -= this.ClearData;
		}
		this.ShowButton(true);
		this.Generate.onClick.RemoveListener(new UnityAction(this.CreateNums));
		this.betNums.onClick.RemoveListener(new UnityAction(this.ClickBetNums));
		this.returnBtn.onClick.RemoveListener(new UnityAction(this.OnReturnScend));
	}

	private void Start()
	{
	}

	/// <summary>
	/// Blinks TextS on and off at 0.7 second intervals; it restarts itself by name so that
	/// StopCoroutine("LoopFlash") can end the chain.
	/// </summary>
	private IEnumerator LoopFlash()
	{
		this.betNums.transform.Find("TextS").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		this.betNums.transform.Find("TextS").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.7f);
		base.StartCoroutine("LoopFlash");
		yield break;
	}

	/// <summary>
	/// Removes the number at index and hides every active row whose id is at or after it, so those
	/// rows are redrawn with the shifted numbers on the next Update. Only the first ten pooled rows
	/// are checked, so objItem needs at least ten entries.
	/// </summary>
	private void ClearData(int index)
	{
		this.myNumsBet.RemoveAt(index);
		for (int i = 0; i < 10; i++)
		{
			if (this.objItem[i].gameObject.activeSelf && this.objItem[i].GetComponent<Game4Item>().curItemId >= index)
			{
				this.objItem[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A three-way radio group: clicking the selected type again clears it to -1.
	/// ShowButtonBgImage(null) then takes focus away from the stake field.
	/// </summary>
	private void OnChooseType(int index)
	{
		for (int i = 0; i < 3; i++)
		{
			if (index == i)
			{
				if (this.typeLast == index)
				{
					this.typeLast = -1;
					this.toogleType[index].transform.Find("Image").gameObject.SetActive(false);
					this.toogleType[i].transform.Find("Checkmark").gameObject.SetActive(false);
				}
				else
				{
					this.typeLast = index;
					this.toogleType[index].transform.Find("Image").gameObject.SetActive(true);
					this.toogleType[i].transform.Find("Checkmark").gameObject.SetActive(true);
				}
			}
			else
			{
				this.toogleType[i].transform.Find("Image").gameObject.SetActive(false);
				this.toogleType[i].transform.Find("Checkmark").gameObject.SetActive(false);
			}
		}
		this.ShowButtonBgImage(null);
	}

	/// <summary>
	/// Odd/even choice, also toggleable back to -1; AddNums keeps odd numbers for 0 and even
	/// numbers for 1.
	/// </summary>
	private void OnChooseOE(int index)
	{
		for (int i = 0; i < 2; i++)
		{
			if (index == i)
			{
				if (this.oELast == index)
				{
					this.oELast = -1;
					this.oddEvent[index].transform.Find("Image").gameObject.SetActive(false);
				}
				else
				{
					this.oELast = index;
					this.oddEvent[index].transform.Find("Image").gameObject.SetActive(true);
				}
			}
			else
			{
				this.oddEvent[i].transform.Find("Image").gameObject.SetActive(false);
			}
		}
		this.ShowButtonBgImage(null);
	}

	/// <summary>
	/// Low/high choice, toggleable back to -1; MakeNums uses 0 to 49 for 0 and 50 to 99 for 1.
	/// </summary>
	private void OnChooseBigSmall(int index)
	{
		for (int i = 0; i < 2; i++)
		{
			if (index == i)
			{
				if (this.bSLast == index)
				{
					this.bSLast = -1;
					this.bigSmall[index].transform.Find("Image").gameObject.SetActive(false);
				}
				else
				{
					this.bSLast = index;
					this.bigSmall[index].transform.Find("Image").gameObject.SetActive(true);
				}
			}
			else
			{
				this.bigSmall[i].transform.Find("Image").gameObject.SetActive(false);
			}
		}
		this.ShowButtonBgImage(null);
	}

	/// <summary>
	/// Generate handler. It needs a type and a stake, and stake times multiple must lie within
	/// minCoin..maxCoin: stake "5" with multiple 100 and minCoin 1000 gives 500 and shows the
	/// error.
	/// </summary>
	private void CreateNums()
	{
		string str = "has the wrong type or amount";
		// The return button is shown even when validation then fails.
		this.returnBtn.gameObject.SetActive(true);
		if (this.typeLast == -1 || this.curBetNum == string.Empty)
		{
			UIGame40Root.GetInstance().ShowErrorMsg(str);
			return;
		}
		if ((int.Parse(this.curBetNum) * this.multiple < this.minCoin) || (int.Parse(this.curBetNum) * this.multiple > this.maxCoin))
		{
			UIGame40Root.GetInstance().ShowErrorMsg(str);
			return;
		}
		this.ShowButton(true);
		// The list is rebuilt from scratch on each Generate, so earlier removals through ClearData
		// are undone.
		this.myNumsBet.Clear();
		this.MakeNums();
		for (int i = 0; i < this.myNumsBet.Count; i++)
		{
			UnityEngine.Debug.Log("当前数字为: " + this.myNumsBet[i]);
		}
		this.mainPage.SetActive(false);
		this.itemPage.SetActive(true);
		// Setting openUp starts the per-frame list refresh in Update.
		this.openUp = true;
	}

	private void OnReturnScend()
	{
		this.mainPage.SetActive(true);
		this.itemPage.SetActive(false);
		this.openUp = false;
		for (int i = 0; i < this.objItem.Length; i++)
		{
			this.objItem[i].SetActive(false);
		}
		this.ShowButton(false);
		if (this.returnBtn != null)
		{
			this.returnBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The root's conbet buttons are shown only while the number list is open.
	/// </summary>
	private void ShowButton(bool show)
	{
		if (this.btnConbet != null)
		{
			this.btnConbet.gameObject.SetActive(show);
		}
		if (this.btnConbetS != null)
		{
			this.btnConbetS.gameObject.SetActive(show);
		}
	}

	private void ClickBetNums()
	{
		// Records the stake field as the active input in the root before highlighting it.
		UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
		this.ShowButtonBgImage(this.betNums.transform);
		if (this.curBetNum != string.Empty)
		{
			this.betNums.transform.Find("TextS").gameObject.SetActive(false);
			this.betNums.transform.Find("TextNum").gameObject.SetActive(true);
		}
		else
		{
			base.StartCoroutine("LoopFlash");
			this.betNums.transform.Find("TextNum").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only a transform named "ButtonBet" takes focus, which hides the coin backgrounds. Anything
	/// else, null included, removes focus, reopens the coin backgrounds and restores the
	/// placeholder when the stake is empty.
	/// </summary>
	private void ShowButtonBgImage(Transform trans)
	{
		base.StopCoroutine("LoopFlash");
		this.betNums.transform.Find("TextS").gameObject.SetActive(false);
		UIGame40Root.GetInstance().CloseAllBetBg();
		if (trans != null && trans.name == "ButtonBet")
		{
			UIGame40Root.GetInstance().CloseCoinBGs();
			trans.Find("ImageBg").gameObject.SetActive(true);
			trans.Find("Texth").gameObject.SetActive(false);
		}
		else
		{
			UIGame40Root.GetInstance().OpenCoinBGs();
			this.betNums.transform.Find("ImageBg").gameObject.SetActive(false);
			if (this.curBetNum == string.Empty)
			{
				this.betNums.transform.Find("Texth").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Picks the range from bSLast. With bSLast 1 and oELast 1, only the even numbers 50 to 98 are
	/// kept, 25 in all; a bSLast outside -1..1 adds nothing.
	/// </summary>
	private void MakeNums()
	{
		if (this.bSLast == -1)
		{
			for (int i = 0; i <= 99; i++)
			{
				this.AddNums(i);
			}
		}
		else if (this.bSLast == 0)
		{
			for (int j = 0; j <= 49; j++)
			{
				this.AddNums(j);
			}
		}
		else if (this.bSLast == 1)
		{
			for (int k = 50; k <= 99; k++)
			{
				this.AddNums(k);
			}
		}
	}

	/// <summary>
	/// Numbers are stored without padding; SendBet and ShowList add the leading zero.
	/// </summary>
	private void AddNums(int i)
	{
		string str = string.Empty;
		str = i.ToString();
		if (this.oELast != -1)
		{
			if (this.oELast != 0)
			{
				if (this.oELast == 1)
				{
					if (i % 2 == 0)
					{
						this.myNumsBet.Add(str);
					}
				}
			}
			else if (i % 2 != 0)
			{
				this.myNumsBet.Add(str);
			}
		}
		else
		{
			this.myNumsBet.Add(str);
		}
	}

	/// <summary>
	/// Scrolled window: the first visible index is the content's y divided by 80, with negative y
	/// treated as 0, and eight rows are shown. y = 250 gives indices 3 to 10. The first
	/// out-of-window row among the first eight pooled rows is hidden, freeing one slot per frame
	/// for ShowList.
	/// </summary>
	private void UpdateUp()
	{
		float y = this.mContent.transform.localPosition.y;
		int num = (int)((y < 0f) ? 0f : y) / 80;
		int num2 = num + 8;
		for (int i = 0; i < 8; i++)
		{
			int curItemId = this.objItem[i].GetComponent<Game4Item>().curItemId;
			if (curItemId < num || curItemId >= num2)
			{
				this.objItem[i].gameObject.SetActive(false);
				break;
			}
		}
		Game4Item game4Item = null;
		string text = null;
		for (int j = (num >= 0) ? num : 0; j < this.myNumsBet.Count && j < num2; j++)
		{
			text = this.myNumsBet[j];
			this.ShowList(game4Item, j, text, 540);
		}
		// Content height is count × 80 + 160, never less than 438; 50 numbers give 4160.
		this.mContent.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, (float)((this.myNumsBet.Count * 80 >= 438) ? (this.myNumsBet.Count * 80 + 160) : 438));
		this.allMoney.transform.SetParent(this.mContent.transform);
		this.allMoney.SetActive(true);
		// The totals panel sits just below the last row.
		this.allMoney.transform.localPosition = new Vector2(529f, (float)(-this.myNumsBet.Count * 80 - 60));
		// Total stake is stake × multiple × count.
		this.allMoney.transform.Find("TextBet").GetComponent<Text>().text = StringUtils.FormatBalanceStr(long.Parse(this.curBetNum) * (long)this.multiple * (long)this.myNumsBet.Count);
		// disc_2d is read as a fraction of 10000: stake 10, multiple 100 and disc_2d 500 give 50
		// discount per number, multiplied by the count.
		this.allMoney.transform.Find("TextDis").GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)(long.Parse(this.curBetNum) * this.multiple * ((float)this.curRoomList.disc.disc_2d / 10000f)) * this.myNumsBet.Count);
		// The amount due is the total times (1 − discount fraction), computed in float and
		// truncated to long.
		this.allMoney.transform.Find("TextSub").GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)(int.Parse(this.curBetNum) * this.multiple * (1f - (float)this.curRoomList.disc.disc_2d / 10000f) * this.myNumsBet.Count));
	}

	/// <summary>
	/// Same scheme as UpdateUp for the other screen mode: 163-unit rows, a window of nine, and
	/// content 1100 wide with 230 extra height.
	/// </summary>
	private void UpdateDown()
	{
		float y = this.mContent.transform.localPosition.y;
		int num = (int)((y < 0f) ? 0f : y) / 163;
		int num2 = num + 9;
		for (int i = 0; i < 9; i++)
		{
			int curItemId = this.objItem[i].GetComponent<Game4Item>().curItemId;
			if (curItemId < num || curItemId >= num2)
			{
				this.objItem[i].gameObject.SetActive(false);
				break;
			}
		}
		Game4Item game4Item = null;
		string text = null;
		for (int j = (num >= 0) ? num : 0; j < this.myNumsBet.Count && j < num2; j++)
		{
			text = this.myNumsBet[j];
			this.ShowList(game4Item, j, text, 570);
		}
		this.mContent.GetComponent<RectTransform>().sizeDelta = new Vector2(1100f, (float)((this.myNumsBet.Count * 163 >= 438) ? (this.myNumsBet.Count * 163 + 230) : 438));
		this.allMoney.transform.SetParent(this.mContent.transform);
		this.allMoney.SetActive(true);
		this.allMoney.transform.localPosition = new Vector2(571.5f, (float)(-this.myNumsBet.Count * 163 - 80));
		this.allMoney.transform.Find("TextBet").GetComponent<Text>().text = StringUtils.FormatBalanceStr(long.Parse(this.curBetNum) * (long)this.multiple * (long)this.myNumsBet.Count);
		this.allMoney.transform.Find("TextDis").GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)(long.Parse(this.curBetNum) * this.multiple * ((float)this.curRoomList.disc.disc_2d / 10000f)) * this.myNumsBet.Count);
		this.allMoney.transform.Find("TextSub").GetComponent<Text>().text = StringUtils.FormatBalanceStr((long)(int.Parse(this.curBetNum) * this.multiple * (1f - (float)this.curRoomList.disc.disc_2d / 10000f) * this.myNumsBet.Count));
	}

	/// <summary>
	/// Draws the number at list index value unless an active row already shows it. It takes the
	/// first inactive pooled row, and does nothing if none is free. Rows are placed at −80 × value
	/// − 40 (or −163 × value − 82), so index 3 in Screen 1 lands at y −280.
	/// </summary>
	private void ShowList(Game4Item itemTemp, int value, string bet, int itemX)
	{
		bool flag = false;
		itemTemp = null;
		if (int.Parse(bet) < 10)
		{
			bet = "0" + bet;
		}
		for (int i = 0; i < this.objItem.Length; i++)
		{
			if (this.objItem[i].gameObject.activeSelf && this.objItem[i].GetComponent<Game4Item>().curItemId == value)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			for (int j = 0; j < this.objItem.Length; j++)
			{
				if (!this.objItem[j].gameObject.activeSelf)
				{
					itemTemp = this.objItem[j].GetComponent<Game4Item>();
					break;
				}
			}
			if (itemTemp != null && bet != string.Empty && bet != null)
			{
				itemTemp.gameObject.SetActive(true);
				float y = 0f;
				if (PlayerPrefs.GetInt("Screen") == 1)
				{
					y = (float)(value * -80 - 40);
				}
				else
				{
					y = (float)(value * -163 - 82);
				}
				itemTemp.GetComponent<Game4Item>().ItemData(value, this.curBetNum, bet, this.typeLast, this.curRoomList);
				itemTemp.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)itemX, y);
			}
		}
	}

	[SerializeField]
	private Button betNums;

	[SerializeField]
	private Button Generate;

	[SerializeField]
	private Button[] toogleType;

	[SerializeField]
	private Button[] oddEvent;

	[SerializeField]
	private Button[] bigSmall;

	[SerializeField]
	private GameObject mainPage;

	[SerializeField]
	private Button returnBtn;

	[SerializeField]
	private GameObject itemPage;

	[SerializeField]
	private GameObject[] objItem;

	[SerializeField]
	private GameObject mContent;

	[SerializeField]
	private Text txtMultiple;

	[SerializeField]
	private GameObject allMoney;

	private GameObject btnConbet;

	private GameObject btnConbetS;

	private int multiple;

	private int minCoin;

	private int maxCoin;

	/// <summary>
	/// typeLast, oELast and bSLast hold the selected button index, or -1 for no choice.
	/// </summary>
	private int typeLast = -1;

	private int oELast = -1;

	private int bSLast = -1;

	/// <summary>
	/// Digits only, with no leading zero; an empty string means no stake has been entered.
	/// </summary>
	private string curBetNum = string.Empty;

	private List<string> myNumsBet = new List<string>();

	private GameObject curBtn;

	private oneRoom curRoomList = new oneRoom();

	private List<oneBet> onebtes = new List<oneBet>();

	/// <summary>
	/// True while itemPage is shown; it gates the list refresh in Update.
	/// </summary>
	private bool openUp;
}
