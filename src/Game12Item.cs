/*
 * Runs one row of a bet panel. Two toggles pick one of a pair of numeric bet-type codes, a stake
 * button collects typed digits, and text fields show odds, discount and subtotal. The row id sets
 * which code pair applies, through id % 4 and whether the id is below 4. That pair is used both
 * when odds arrive in GetWriteOdds and when a toggle sets typeNum. Each stake change in GetChip
 * recomputes the amounts in OnDiscountChange from the stored discount and multiplier, and
 * GetBetOneInfo packs code and stake into a request, with the shared UIGame40Root singleton
 * supplying limits, room data and panel-wide highlighting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Game12Item : MonoBehaviour
{

	/// <summary>
	/// Invoked after every toggle click in clickWager so the owner can react to the new selection.
	/// </summary>
	public WriteOddsHandler writeOdds = null;
	/// <summary>
	/// clickWager loops over only the first two entries; each entry's child "Image" marks it as
	/// selected.
	/// </summary>
	[SerializeField]
	private Button[] toogleType;//下注类型
	/// <summary>
	/// Index 0 shows the odds of the first code of the row's pair (also stored in oddsN), index 1
	/// the second (oddsO).
	/// </summary>
	[SerializeField]
	private Text[] txtOdds;//赔率
	[SerializeField]
	private Text txtDiscount;//回水
	[SerializeField]
	private Text txtSubtotal;//小计
	[SerializeField]
	private Button payBet;
	/// <summary>
	/// The button that currently receives digits and flashes; null when no button is selected.
	/// </summary>
	private GameObject curBtn = null;
	/// <summary>
	/// Raw discount as received, divided by 10000 in OnDiscountChange; for example 250 becomes a
	/// rate of 0.025.
	/// </summary>
	private int curDisNum = 0;
	/// <summary>
	/// Stake typed so far as decimal text, never starting with 0, empty when nothing is entered.
	/// </summary>
	private string curBet = string.Empty;
	/// <summary>
	/// Selected bet-type code, or 0 when no toggle is selected; in every pair the first code is odd
	/// and the second even.
	/// </summary>
	private int typeNum = 0;
	/// <summary>
	/// Index of the selected toggle, or -1 for none.
	/// </summary>
	private int typeLast = -1;
	[HideInInspector]
	public int curItemId;
	/// <summary>
	/// Stake multiplier applied wherever a total is computed from curBet.
	/// </summary>
	private int multiple;
	/// <summary>
	/// Odds of the pair's first and second code, as the received value divided by 10000; for
	/// example 19500 becomes 1.95.
	/// </summary>
	private float oddsN = 0f;
	private float oddsO = 0f;
	/// <summary>
	/// Discount amount and stake minus discount from the last OnDiscountChange; the getters read
	/// them back truncated to whole units.
	/// </summary>
	private float discN = 0f;
	private float subtoN = 0f;


	/// <summary>
	/// 宽屏布局
	/// </summary>
	public void WideScreenLayout()
	{

		// When the "Screen" preference is 1, shows "-" placeholders in large type; GetWriteOdds
		// shrinks the font to 25 in the same mode once real odds are written.
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			txtOdds[0].text = "-";
			txtOdds[1].text = "-";
			txtOdds[0].fontSize = 68;
			txtOdds[1].fontSize = 68;

		}
	}
	/// <summary>
	/// Maps 0 to 3 to a localized type name; any other value yields an empty string.
	/// </summary>
	string GetTypeNme(int type)
	{
		string ss = string.Empty;
		switch (type)
		{
			case 0:
				ss = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_Big);
				break;
			case 1:
				ss = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_Small);
				break;
			case 2:
				ss = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_ODD);
				break;
			case 3:
				ss = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyName.KEY_GAMETYPE_Even);
				break;
		}
		return ss;
	}

	/// <summary>
	/// Takes effect the next time a total or discount is computed; current text is not refreshed
	/// here.
	/// </summary>
	public void SetMultiple(int value)
    {
		multiple = value;
	}
	/// <summary>
	/// Toggle handler. Clicking the selected toggle clears the selection and typeNum, while
	/// clicking the other selects it, clears the rest and derives typeNum. The loop covers only
	/// indices 0 and 1. Afterwards the stake button is un-highlighted through
	/// UpdateBtnShowData(null) and the owner is notified. Discount text is not recomputed here;
	/// that happens on the next digit, BtnPress or RefreshDiscount.
	/// </summary>
	void clickWager(int id)
	{
		for (int i = 0; i < 2; ++i)
		{
			if (id == i)
			{
				if (typeLast == id)
				{
					typeLast = -1;
					typeNum = 0;
					toogleType[id].transform.Find("Image").gameObject.SetActive(false);
				}
				else
				{
					typeLast = id;
					toogleType[id].transform.Find("Image").gameObject.SetActive(true);
					GetTypeNumCur();
				}
			}
			else
			{
				toogleType[i].transform.Find("Image").gameObject.SetActive(false);
			}
		}
		UpdateBtnShowData(null);
		writeOdds();
	}
	/// <summary>
	/// Stores the normal discount value; it is applied only on the next stake change, BtnPress or
	/// RefreshDiscount.
	/// </summary>
	public void GetDisNum(LotteryProto.roomDisc info)
	{
		curDisNum = info.disc_normal;
	}
	/// <summary>
	/// Returns the row to its unselected, empty state: hides markers and stake digits, shows
	/// placeholders, stops flashing and zeroes selection, stake and computed amounts. Odds and
	/// multiplier are kept.
	/// </summary>
	public void ClearAllState()
	{
		for (int i = 0; i < toogleType.Length; i++)
		{
			toogleType[i].transform.Find("Image").gameObject.SetActive(false);
		}
		payBet.transform.Find("ImageBg").gameObject.SetActive(false);
		payBet.transform.Find("TextS").gameObject.SetActive(false);
		payBet.transform.Find("TextNum").gameObject.SetActive(false);
		payBet.transform.Find("Texth").gameObject.SetActive(true);
		WriteBlankInfo();
		StopCoroutine("LoopFlash");
		curBtn = null;
		curBet = string.Empty;
		typeLast = -1;
		typeNum = 0;
		discN = 0f;
		subtoN = 0f;
	}


	/// <summary>
	/// 宽屏布局
	/// </summary>
	public void WideScreenLayout2()
    {
		// Same behaviour as WideScreenLayout.
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			txtOdds[0].text = "-";
			txtOdds[1].text = "-";
			txtOdds[0].fontSize = 68;
			txtOdds[1].fontSize = 68;

		}

	}


	/// <summary>
	/// Chooses the row's code pair as GetTypeNumCur does: id % 4 picks the group and an id below 4
	/// picks the higher pair. It scans every entry and writes the matching odds to text and to
	/// oddsN/oddsO. Other codes are ignored, a repeated code lets the later entry win, and a
	/// missing code keeps the previous value. Example: row 6 gives 6 % 4 = 2 and is not below 4, so
	/// it looks for 809 and 810.
	/// </summary>
	public void GetWriteOdds(LotteryProto.roomOdds[] info)
	{
		switch (curItemId % 4)
		{
			case 0:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 803)//大单
						{
							oddsN = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
						}
						else if (info[i].betType == 804)//大双
						{
							oddsO = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 801)//小单
						{
							oddsN = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
						}
						else if (info[i].betType == 802)//小双
						{
							oddsO = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
						}
					}
				}
				break;
			case 1:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 807)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 808)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 805)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 806)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
			case 2:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 811)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 812)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 809)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 810)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
			case 3:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 815)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 816)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 813)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 814)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
		}



		// Real odds replace the "-" placeholder from WideScreenLayout, so the font returns to the
		// smaller size.
		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			txtOdds[0].fontSize =25;
			txtOdds[1].fontSize =25;

		}
	}

	/// <summary>
	/// Turns the row id and selected toggle into a code. id % 4 picks one of four groups, an id
	/// below 4 picks the higher pair, and typeLast 0 picks the odd code while any other value,
	/// including -1, picks the even one. Example: row 1 gives 807 for toggle 0 and 808 for toggle
	/// 1; row 5 gives 805 or 806. Ids 8 and above map like 4 to 7, and a negative id matches no
	/// case and leaves typeNum unchanged.
	/// </summary>
	public int GetTypeNumCur()
	{
		Debug.Log("当前的itemid为: " + curItemId);
		switch (curItemId % 4)
		{
			case 0:
				if (curItemId < 4)
				{//标准盘
					if (typeLast == 0)
					{//大
						typeNum = 803;
					}
					else
					{
						typeNum = 804;
					}
				}
				else
				{
					if (typeLast == 0)
					{

						typeNum = 801;
					}
					else
					{
						typeNum = 802;
					}
				}
				break;
			case 1:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 807;
					}
					else
					{
						typeNum = 808;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 805;
					}
					else
					{
						typeNum = 806;
					}
				}
				break;
			case 2:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 811;
					}
					else
					{
						typeNum = 812;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 809;
					}
					else
					{
						typeNum = 810;
					}
				}
				break;
			case 3:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 815;
					}
					else
					{
						typeNum = 816;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 813;
					}
					else
					{
						typeNum = 814;
					}
				}
				break;
		}
		return typeNum;
	}
	/// <summary>
	/// Keypad input: -1 deletes the last character, and other ids append their decimal text. A
	/// leading 0 is refused and the length is capped at UIGame40Root's betCount. Example with
	/// betCount 3: "" plus 0 stays "", plus 5 gives "5", plus 0 gives "50", and -1 gives "5".
	/// </summary>
	public void GetChip(int id)
	{
		if (id == -1)
		{
			if (curBet != string.Empty)
			{
				curBet = curBet.Substring(0, curBet.Length - 1);
			}
		}
		else
		{
			if (curBet == string.Empty && id != 0 && curBet.Length < UIGame40Root.GetInstance().betCount)
			{
				curBet += (id);
			}
			else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount)
			{
				curBet += (id);
			}
		}
		// The stake changes even with no button selected, but the display updates only when one
		// is. A non-empty stake stops the flashing and shows the number with recomputed amounts;
		// an emptied stake restarts flashing and resets amounts to zero.
		if (curBtn != null)
		{
			if (curBet != string.Empty)
			{
				StopCoroutine("LoopFlash");
				OnDiscountChange(curDisNum, int.Parse(curBet));
				curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
				curBtn.transform.Find("TextS").gameObject.SetActive(false);
				curBtn.transform.Find("TextNum").gameObject.SetActive(true);
			}
			else
			{
				StartCoroutine("LoopFlash");
				curBtn.transform.Find("TextNum").gameObject.SetActive(false);
				OnDiscountChange(0, 0);
			}
		}
	}

	void Start()
	{
		WriteBlankInfo();
	}


	/// <summary>
	/// Blinks the selected button's "TextS" child every 0.7 seconds until stopped. Every start and
	/// stop uses the name string, which is what lets StopCoroutine("LoopFlash") find this
	/// coroutine.
	/// </summary>
	IEnumerator LoopFlash()
	{
		while (true)
		{
			curBtn.transform.Find("TextS").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.7f);
			curBtn.transform.Find("TextS").gameObject.SetActive(false);
			yield return new WaitForSeconds(0.7f);
		}
	}

    /// <summary>
    /// Same mapping as GetTypeNumCur.
    /// </summary>
    public int GetTypeNum()
    {
		Debug.Log("当前的itemid为: " + curItemId);
		switch (curItemId % 4)
		{
			case 0:
				if (curItemId < 4)
				{//标准盘
					if (typeLast == 0)
					{//大
						typeNum = 803;
					}
					else
					{
						typeNum = 804;
					}
				}
				else
				{
					if (typeLast == 0)
					{

						typeNum = 801;
					}
					else
					{
						typeNum = 802;
					}
				}
				break;
			case 1:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 807;
					}
					else
					{
						typeNum = 808;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 805;
					}
					else
					{
						typeNum = 806;
					}
				}
				break;
			case 2:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 811;
					}
					else
					{
						typeNum = 812;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 809;
					}
					else
					{
						typeNum = 810;
					}
				}
				break;
			case 3:
				if (curItemId < 4)
				{
					if (typeLast == 0)
					{//大
						typeNum = 815;
					}
					else
					{
						typeNum = 816;
					}
				}
				else
				{
					if (typeLast == 0)
					{
						typeNum = 813;
					}
					else
					{
						typeNum = 814;
					}
				}
				break;
		}
		return typeNum;
    }

    /// <summary>
    /// Same input handling as GetChip.
    /// </summary>
    public void GetChip1(int id)
    {
		if (id == -1)
		{
			if (curBet != string.Empty)
			{
				curBet = curBet.Substring(0, curBet.Length - 1);
			}
		}
		else
		{
			if (curBet == string.Empty && id != 0 && curBet.Length < UIGame40Root.GetInstance().betCount)
			{
				curBet += (id);
			}
			else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount)
			{
				curBet += (id);
			}
		}
		if (curBtn != null)
		{
			if (curBet != string.Empty)
			{
				StopCoroutine("LoopFlash");
				OnDiscountChange(curDisNum, int.Parse(curBet));
				curBtn.transform.Find("TextNum").GetComponent<Text>().text = curBet;
				curBtn.transform.Find("TextS").gameObject.SetActive(false);
				curBtn.transform.Find("TextNum").gameObject.SetActive(true);
			}
			else
			{
				StartCoroutine("LoopFlash");
				curBtn.transform.Find("TextNum").gameObject.SetActive(false);
				OnDiscountChange(0, 0);
			}
		}
	}

    /// <summary>
    /// Computes the discount and subtotal: total = stake × multiple and rate = disc / 10000.
    /// Example: stake 50, multiple 2 and disc 250 give total 100, discount 2.5 and subtotal 97.5,
    /// shown truncated as 2 and 97. The parity of typeNum selects which odds gate the calculation,
    /// since first codes are odd and second codes even; negative odds leave the subtotal at 0.
    /// </summary>
    void OnDiscountChange(float disc, int totalBet)
	{
		long total = totalBet * multiple;
		discN = disc / 10000f;
		subtoN = 0f;
		if (typeNum % 2 == 0)
		{
			if (oddsO < 0)
			{
			}
			else
			{
				discN = total * discN;
				subtoN = total - discN;
			}
		}
		else
		{
			if (oddsN < 0)
			{
			}
			else
			{
				discN = total * discN;
				subtoN = total - discN;
			}
		}
		// Text is written before visibility is decided, so hidden fields still hold current
		// values; OnPromptOdds may then overwrite the discount text with a percentage.
		txtSubtotal.text = StringUtils.FormatBalanceStr((System.Int64)(subtoN));
		txtDiscount.text = StringUtils.FormatBalanceStr((System.Int64)(discN));
		// With no selection or a zero stake, the values are hidden behind placeholders. Otherwise
		// the percent form disc / 100 is passed on, so 250 becomes 2.5.
		if (typeLast == -1 || totalBet == 0)
		{
			transform.Find("TextDis").GetComponent<Text>().enabled = false;
			transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
			transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
			transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
			OnPromptOdds(false);
		}
		else
		{
			transform.Find("TextDis").GetComponent<Text>().enabled = true;
			transform.Find("TextSubtotal").GetComponent<Text>().enabled = true;
			transform.Find("TextDis/Texth").GetComponent<Text>().enabled = false;
			transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = false;
			OnPromptOdds(true, disc / 100f);
		}
	}


	/// <summary>
	/// Click handler of the stake button, wired in OnEnable.
	/// </summary>
	void EventTouchButton()
	{
		Click(payBet.transform);
	}

	public void GetDisNum1(LotteryProto.roomDisc info)
	{
		curDisNum = info.disc_normal;
	}

	/// <summary>
	/// Same behaviour as GetWriteOdds.
	/// </summary>
	public void GetWriteOdds1(LotteryProto.roomOdds[] info)
	{
		switch (curItemId % 4)
		{
			case 0:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 803)//大单
						{
							oddsN = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
						}
						else if (info[i].betType == 804)//大双
						{
							oddsO = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 801)//小单
						{
							oddsN = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
						}
						else if (info[i].betType == 802)//小双
						{
							oddsO = info[i].odds / 10000f;
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
						}
					}
				}
				break;
			case 1:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 807)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 808)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 805)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 806)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
			case 2:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 811)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 812)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 809)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 810)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
			case 3:
				if (curItemId < 4)
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 815)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 816)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				else
				{
					for (int i = 0; i < info.Length; ++i)
					{
						if (info[i].betType == 813)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[0], info[i].odds);
							oddsN = info[i].odds / 10000f;
						}
						else if (info[i].betType == 814)
						{
							WriteAllCoinData.WriteNoColorMoney(txtOdds[1], info[i].odds);
							oddsO = info[i].odds / 10000f;
						}
					}
				}
				break;
		}

		if (PlayerPrefs.GetInt("Screen") == 1)
		{
			txtOdds[0].fontSize = 25;
			txtOdds[1].fontSize = 25;

		}


	}



    /// <summary>
    /// Acts only when the "Screen" preference is not 1. It shows or hides the discount, first odds
    /// and type label together and writes the rate as a percent. It also refills txtOdds[0] with
    /// the odds UIGame40Root reports for the current code, replacing the value GetWriteOdds put
    /// there.
    /// </summary>
    private void OnPromptOdds(bool isShow, double disc = 0)
    {
		if (PlayerPrefs.GetInt("Screen") != 1)
		{

			txtDiscount.gameObject.SetActive(isShow);
			txtOdds[0].gameObject.SetActive(isShow);
			transform.Find("TextType").gameObject.SetActive(isShow);

			txtDiscount.text = disc + "%";
			int odds = UIGame40Root.GetInstance().GetRoomInfoRateOdds(GetTypeNumber(), 10).odds;
			WriteAllCoinData.WriteNoColorMoney(txtOdds[0], odds);
			// The label index is (typeNum - 801) % 4, clamped to 0 for codes up to 801. For
			// example, 803 gives 2, 814 gives 13 % 4 = 1, and typeNum 0 gives 0.
			transform.Find("TextType").GetComponent<Text>().text = GetTypeNme(((typeNum - 801) <= 0 ? 0 : typeNum - 801) % 4);



		}

	}

	/// <summary>
	/// Discount and subtotal getters truncate toward zero. They return the values from the last
	/// OnDiscountChange, which ClearAllState and reset set back to zero.
	/// </summary>
	public long GetDiscountCur()
	{
		return (Int64)discN;
	}

	public long GetDiscount()
	{
		return (Int64)discN;
	}

	public long GetSubTotalCur()
	{
		return (Int64)subtoN;
	}

	public long GetSubTotal()
	{
		return (Int64)subtoN;
	}

	/// <summary>
	/// Shows the id one-based: the int addition runs before the string concatenation, so id 0
	/// prints "1.".
	/// </summary>
	public void SetItemId(int id)
	{
		curItemId = id;
		transform.Find("TextTitle").GetComponent<Text>().text = curItemId + 1 + ".";
	}

	public void SetItemIndex(int id)
	{
		curItemId = id;
		transform.Find("TextTitle").GetComponent<Text>().text = curItemId + 1 + ".";
	}

	/// <summary>
	/// Returns stake × multiple, or 0 when nothing is typed; for example "50" with multiple 2 gives
	/// 100.
	/// </summary>
	public int GetBetTotal()
	{
		if (curBet == string.Empty)
		{
			return 0;
		}
		return int.Parse(curBet) * multiple;
	}

	public int GetTotalBet()
	{
		if (curBet == string.Empty)
		{
			return 0;
		}
		return int.Parse(curBet) * multiple;
	}

	/// <summary>
	/// Resets flashing and panel highlighting through UIGame40Root. If btn is the "ButtonBet" stake
	/// button, it is highlighted and the coin backgrounds are hidden. For null or any other button,
	/// the coin backgrounds are shown and the stake button is un-highlighted, with its placeholder
	/// restored if no stake is typed.
	/// </summary>
	void UpdateBtnShowData(Transform btn)
	{
		StopCoroutine("LoopFlash");
		payBet.transform.Find("TextS").gameObject.SetActive(false);
		UIGame40Root.GetInstance().CloseAllBetBg();
		UIGame40Root.GetInstance().SureColBtn(curItemId);
		if (btn != null && btn.name == "ButtonBet")
		{
			UIGame40Root.GetInstance().CloseCoinBGs();
			btn.Find("ImageBg").gameObject.SetActive(true);
			btn.Find("Texth").gameObject.SetActive(false);
		}
		else
		{
			UIGame40Root.GetInstance().OpenCoinBGs();
			payBet.transform.Find("ImageBg").gameObject.SetActive(false);
			if (curBet == string.Empty)
			{
				payBet.transform.Find("Texth").gameObject.SetActive(true);
			}
		}
	}
	private void Update()
	{
	}

	/// <summary>
	/// Deselects the current button by stopping the flashing and removing its highlight. The stake
	/// is kept, and the placeholder returns only when the stake is empty.
	/// </summary>
	public void TouchItemButton()
	{
		if (curBtn != null)
		{
			StopCoroutine("LoopFlash");
			curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
			if (curBet == string.Empty && curBtn.name == "ButtonBet")
			{//无筹码情况下自动取消热点状态
				curBtn.transform.Find("TextS").gameObject.SetActive(false);
				curBtn.transform.Find("Texth").gameObject.SetActive(true);
			}
			curBtn = null;

		}
	}

	/// <summary>
	/// Hides the discount and subtotal values behind their "Texth" placeholders and hides the
	/// prompt; ShowBlankInfo does the same.
	/// </summary>
	public void WriteBlankInfo()
	{
		transform.Find("TextDis").GetComponent<Text>().enabled = false;
		transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
		transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
		transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
		OnPromptOdds(false);
	}

	public void ShowBlankInfo()
	{
		transform.Find("TextDis").GetComponent<Text>().enabled = false;
		transform.Find("TextSubtotal").GetComponent<Text>().enabled = false;
		transform.Find("TextDis/Texth").GetComponent<Text>().enabled = true;
		transform.Find("TextSubtotal/Texth").GetComponent<Text>().enabled = true;
		OnPromptOdds(false);
	}

	/// <summary>
	/// Listeners are added in OnEnable and removed here, so repeated enabling does not stack
	/// handlers.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < toogleType.Length; ++i)
		{
			toogleType[i].onClick.RemoveAllListeners();
		}
		payBet.onClick.RemoveAllListeners();
	}

	public void OnMultipleChange(int value)
	{
		multiple = value;
	}

	/// <summary>
	/// Marks the panel's input target as bet and makes btn the current button. It then either shows
	/// the typed stake or starts flashing when none is typed.
	/// </summary>
	void Click(Transform btn)
	{
		UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;//下注数据类型
		UpdateBtnShowData(btn);
		curBtn = btn.gameObject;
		if (curBet != string.Empty)
		{
			btn.Find("TextS").gameObject.SetActive(false);
			btn.Find("TextNum").gameObject.SetActive(true);
		}
		else
		{
			StartCoroutine("LoopFlash");
			btn.Find("TextNum").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same behaviour as TouchItemButton.
	/// </summary>
	public void TouemItemButton()
	{
		if (curBtn != null)
		{
			StopCoroutine("LoopFlash");
			curBtn.transform.Find("ImageBg").gameObject.SetActive(false);
			if (curBet == string.Empty && curBtn.name == "ButtonBet")
			{//无筹码情况下自动取消热点状态
				curBtn.transform.Find("TextS").gameObject.SetActive(false);
				curBtn.transform.Find("Texth").gameObject.SetActive(true);
			}
			curBtn = null;

		}
	}

	public int GetLimitNum()
	{
		return typeNum;
	}

	public int GetTypeNumber()
	{
		return typeNum;
	}

	/// <summary>
	/// Builds a bet request whose roomType is the current game id when that is 4 or more, otherwise
	/// speace4D. The stake must be non-empty, since long.Parse throws on an empty string; betJetton
	/// is stake × multiple as a long.
	/// </summary>
	public LotteryProto.oneBet GetBetOneInfo()
	{
		LotteryProto.oneBet bet = new LotteryProto.oneBet();
		bet.countryType = UIGame40Root.GetInstance().curCountryId;
		if (UIGame40Root.GetInstance().curGameId >= 4)
		{
			bet.roomType = UIGame40Root.GetInstance().curGameId;
		}
		else
		{
			bet.roomType = UIGame40Root.GetInstance().speace4D;
		}
		bet.betType = GetTypeNumber();
		bet.betNumber = "0";
		bet.betJetton = long.Parse(curBet) * multiple;
		bet.betType_2 = 0;//0为投注标准玩法，1为投注连码玩法
		return bet;
	}

	public LotteryProto.oneBet GetBetInfo()
	{
		LotteryProto.oneBet bet = new LotteryProto.oneBet();
		bet.countryType = UIGame40Root.GetInstance().curCountryId;
		if (UIGame40Root.GetInstance().curGameId >= 4)
		{
			bet.roomType = UIGame40Root.GetInstance().curGameId;
		}
		else
		{
			bet.roomType = UIGame40Root.GetInstance().speace4D;
		}
		bet.betType = GetTypeNumber();
		bet.betNumber = "0";
		bet.betJetton = long.Parse(curBet) * multiple;
		bet.betType_2 = 0;//0为投注标准玩法，1为投注连码玩法
		return bet;
	}

	/// <summary>
	/// Same as ClearAllState, except that it does not stop the LoopFlash coroutine.
	/// </summary>
	public void reset()
	{
		for (int i = 0; i < toogleType.Length; i++)
		{
			toogleType[i].transform.Find("Image").gameObject.SetActive(false);
		}
		payBet.transform.Find("ImageBg").gameObject.SetActive(false);
		payBet.transform.Find("TextS").gameObject.SetActive(false);
		payBet.transform.Find("TextNum").gameObject.SetActive(false);
		payBet.transform.Find("Texth").gameObject.SetActive(true);
		WriteBlankInfo();
		curBtn = null;
		curBet = string.Empty;
		typeLast = -1;
		typeNum = 0;
		discN = 0f;
		subtoN = 0f;
	}

	/// <summary>
	/// Recomputes discount and subtotal from the stored discount and the current stake, or clears
	/// them when the stake is empty; RefreshDiscount does the same.
	/// </summary>
	public void BtnPress()
	{
		if (curBet != string.Empty)
		{
			OnDiscountChange(curDisNum, int.Parse(curBet));
		}
		else
		{
			OnDiscountChange(0, 0);
		}
	}

	public void RefreshDiscount()
	{
		if (curBet != string.Empty)
		{
			OnDiscountChange(curDisNum, int.Parse(curBet));
		}
		else
		{
			OnDiscountChange(0, 0);
		}
	}

	/// <summary>
	/// id copies the loop index, so each lambda keeps its own toggle index rather than the final
	/// value of i.
	/// </summary>
	private void OnEnable()
	{
		for (int i = 0; i < toogleType.Length; ++i)
		{
			int id = i;
			toogleType[i].onClick.AddListener(() => clickWager(id));
		}
		payBet.onClick.AddListener(() => EventTouchButton());
	}

	/// <summary>
	/// Signature of the writeOdds callback.
	/// </summary>
	public delegate void WriteOddsHandler();
}
