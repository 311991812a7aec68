/*
 * Drives one row of a betting form: the player picks a shio type from a dropdown and types a stake
 * digit by digit, and the row shows the discounted subtotal and discount and can build a oneBet
 * from them. Update polls the dropdown for changes, maps the chosen index to a shio code stored by
 * SetupTypes, and then tells UIGame40Root and the writeOdds callback. Clicking the pay button
 * makes this row the active one and starts a blinking cursor, which InputDigit and StopEditing
 * later manage. SetupTypes must run before a type is picked, because Update indexes shioBt with
 * the selected index.
 */
using System.Collections;
using System.Collections.Generic;
using LotteryProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game9Item : MonoBehaviour
{
	/// <summary>
	/// Invoked by Update each time the selected type changes.
	/// </summary>
	public delegate void WriteOddsHandler();

	private void OnEnable()
	{
		payBet.onClick.AddListener(new UnityAction(OnPayBetClicked));
	}

	private void OnDisable()
	{
		// UnityEvent matches delegates by target and method, so this removes the listener added in
		// OnEnable and re-enabling does not stack handlers.
		payBet.onClick.RemoveListener(new UnityAction(OnPayBetClicked));
	}

	private void Update()
	{
		if (type.value < 0)
		{
			return;
		}
		// Changes are found by polling, with recordValue holding the last index seen. ResetItem
		// sets both values to 0 so that a reset does not count as a change.
		if (recordValue != type.value)
		{
			recordValue = type.value;
			if (type.value == 0)
			{
				numType = 0;
				UpdateAmounts(curDisNum, 0);
			}
			else
			{
				// Index 0 means no type, and options 1..n map to shioBt[0..n-1] in the order
				// SetupTypes added them. For example, value 3 gives shioBt[2].
				numType = shioBt[recordValue - 1];
				// With no stake typed, the shown amounts are left as they are.
				if (curBet != string.Empty)
				{
					UpdateAmounts(curDisNum, int.Parse(curBet));
				}
			}
			UIGame40Root.GetInstance().OnClickKeYDown();
			Debug.Log("当前预制体为：" + curItemId + " 当前类型为:" + numType);
			UIGame40Root.GetInstance().SureColBtn(curItemId);
			if (writeOdds != null)
			{
				writeOdds();
			}
		}
	}

	public int GetTotalBet()
	{
		if (curBet == string.Empty)
		{
			return 0;
		}
		// The stake string is scaled by the multiple, so "25" with multiple 4 gives 100.
		return int.Parse(curBet) * multiple;
	}

	public int GetSubtotal()
	{
		// curDisNum is in units of 1/10000. With stake 25, multiple 4 and rate 1500, the result is
		// 100 - 15 = 85. Unlike GetTotalBet, this needs a non-empty stake.
		return (int)(int.Parse(curBet) * multiple - int.Parse(curBet) * multiple * (curDisNum / 10000f));
	}

	public int GetDiscount()
	{
		// In the same example this gives 15, which is truncated to int.
		return (int)(int.Parse(curBet) * multiple * (curDisNum / 10000f));
	}

	public void SetOddsVisible(bool visible)
	{
		((Component)((Component)txtOdds).transform.Find("Texth")).gameObject.SetActive(!visible);
		txtOdds.enabled = visible;
	}

	public void SetOdds(int odds)
	{
		WriteAllCoinData.WriteNoColorMoney(txtOdds, odds);
		((Component)((Component)txtOdds).transform.Find("Texth")).gameObject.SetActive(false);
		txtOdds.enabled = true;
	}

	public void SetDiscount(roomDisc disc)
	{
		discT = disc;
		// Only disc_normal feeds the amount calculations.
		curDisNum = disc.disc_normal;
	}

	public void SetupTypes(int betMultiple, SortedDictionary<int, int> shios)
	{
		multiple = betMultiple;
		int optionIndex = 0;
		// SortedDictionary yields values in ascending key order, so that is the order of the
		// options from index 1 on. Option 0 is left untouched. A shio of 503 becomes index 2 for
		// both the text key and the shioName image.
		foreach (int shio in shios.Values)
		{
			int shioIndex = shio - 501;
			optionIndex++;
			type.options[optionIndex].text = LMMonoSingleton<LocManager>.GetInstance().GetText((KeyName)(shioIndex + KeyName.KEY_SHIO_1));
			type.options[optionIndex].image = UIGame40Root.GetInstance().shioName[shioIndex];
			shioBt.Add(shio);
		}
	}

	public void ResetItem()
	{
		type.value = 0;
		((Component)txtOdds).GetComponent<Text>().enabled = false;
		((Component)((Component)txtOdds).transform.Find("Texth")).gameObject.SetActive(true);
		((Component)((Component)payBet).transform.Find("ImageBg")).gameObject.SetActive(false);
		((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(false);
		((Component)((Component)payBet).transform.Find("TextNum")).gameObject.SetActive(false);
		((Component)((Component)payBet).transform.Find("Texth")).gameObject.SetActive(true);
		HideAmounts();
		curBet = string.Empty;
		curLuckNum = 0;
		targetLuckNum = 9;
		numType = 0;
		recordValue = 0;
	}

	public void HideAmounts()
	{
		((Component)transform.Find("TextDis")).GetComponent<Text>().enabled = false;
		((Component)transform.Find("TextSubtotal")).GetComponent<Text>().enabled = false;
		((Component)transform.Find("TextDis/Texth")).GetComponent<Text>().enabled = true;
		((Component)transform.Find("TextSubtotal/Texth")).GetComponent<Text>().enabled = true;
	}

	private void UpdateAmounts(float discount, int bet)
	{
		txtSubtotal.text = StringUtils.FormatBalanceStr((int)(bet * multiple - bet * multiple * (discount / 10000f)));
		txtDiscount.text = StringUtils.FormatBalanceStr((int)(bet * multiple * (discount / 10000f)));
		// The amounts are shown only when a type is chosen and the stake is non-zero; otherwise
		// the "Texth" placeholders appear.
		if (numType == 0 || bet == 0)
		{
			((Component)transform.Find("TextDis")).GetComponent<Text>().enabled = false;
			((Component)transform.Find("TextSubtotal")).GetComponent<Text>().enabled = false;
			((Component)transform.Find("TextDis/Texth")).GetComponent<Text>().enabled = true;
			((Component)transform.Find("TextSubtotal/Texth")).GetComponent<Text>().enabled = true;
		}
		else
		{
			((Component)transform.Find("TextDis")).GetComponent<Text>().enabled = true;
			((Component)transform.Find("TextSubtotal")).GetComponent<Text>().enabled = true;
			((Component)transform.Find("TextDis/Texth")).GetComponent<Text>().enabled = false;
			((Component)transform.Find("TextSubtotal/Texth")).GetComponent<Text>().enabled = false;
		}
	}

	public oneBet CreateBet()
	{
		oneBet bet = new oneBet();
		bet.countryType = UIGame40Root.GetInstance().curCountryId;
		// Game ids of 4 and above are used as the room type directly, and lower ids use speace4D.
		if (UIGame40Root.GetInstance().curGameId >= 4)
		{
			bet.roomType = UIGame40Root.GetInstance().curGameId;
		}
		else
		{
			bet.roomType = UIGame40Root.GetInstance().speace4D;
		}
		bet.betType = numType;
		bet.betNumber = "0";
		// The stake is multiplied in long arithmetic, and curBet must not be empty.
		bet.betJetton = long.Parse(curBet) * multiple;
		bet.betType_2 = 0;
		return bet;
	}

	public void InputDigit(int key)
	{
		// A key of -1 works as backspace and removes the last digit, if there is one.
		if (key == -1)
		{
			if (curBet != string.Empty)
			{
				curBet = curBet.Substring(0, curBet.Length - 1);
			}
		}
		else if (curBet == string.Empty && key != 0 && curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			// The first digit may not be 0, so stakes never have a leading zero, and the length is
			// capped at betCount.
			curBet += key;
		}
		else if (curBet != string.Empty && curBet.Length < UIGame40Root.GetInstance().betCount)
		{
			curBet += key;
		}
		if (curBet != string.Empty)
		{
			UpdateAmounts(curDisNum, int.Parse(curBet));
			// Once digits are shown, the blinking cursor stops.
			StopCoroutine("LoopFlash");
			((Component)((Component)payBet).transform.Find("TextNum")).GetComponent<Text>().text = curBet;
			((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(false);
			((Component)((Component)payBet).transform.Find("TextNum")).gameObject.SetActive(true);
		}
		else
		{
			((Component)((Component)payBet).transform.Find("TextNum")).gameObject.SetActive(false);
			// An empty stake brings back the blinking cursor and resets the amounts to zero.
			StartCoroutine("LoopFlash");
			UpdateAmounts(0f, 0);
		}
	}

	public void StopEditing()
	{
		StopCoroutine("LoopFlash");
		((Component)((Component)payBet).transform.Find("ImageBg")).gameObject.SetActive(false);
		if (curBet == string.Empty)
		{
			((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(false);
			((Component)((Component)payBet).transform.Find("Texth")).gameObject.SetActive(true);
		}
	}

	public int GetNumType()
	{
		return numType;
	}

	public void SetItemId(int id)
	{
		curItemId = id;
		// The title shows the id counted from 1, so id 0 appears as "1.".
		numType = 0;
		((Component)transform.Find("TextTitle")).GetComponent<Text>().text = (curItemId + 1).ToString() + ".";
	}

	private IEnumerator LoopFlash()
	{
		((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(false);
		yield return new WaitForSeconds(0.7f);
		// The coroutine restarts itself by name instead of looping, giving a 1.4-second blink
		// cycle that StopCoroutine("LoopFlash") can end.
		StartCoroutine("LoopFlash");
	}

	private void OnPayBetClicked()
	{
		// Marks the bet field as the active input and clears the highlights of the other rows
		// before selecting this one.
		UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
		UIGame40Root.GetInstance().CloseAllBetBg();
		UIGame40Root.GetInstance().ClearAllUsedBtn();
		UIGame40Root.GetInstance().SureColBtn(curItemId);
		((Component)((Component)payBet).transform.Find("ImageBg")).gameObject.SetActive(true);
		((Component)((Component)payBet).transform.Find("Texth")).gameObject.SetActive(false);
		if (curBet != string.Empty)
		{
			((Component)((Component)payBet).transform.Find("TextS")).gameObject.SetActive(false);
			((Component)((Component)payBet).transform.Find("TextNum")).gameObject.SetActive(true);
		}
		else
		{
			StartCoroutine("LoopFlash");
			((Component)((Component)payBet).transform.Find("TextNum")).gameObject.SetActive(false);
		}
	}

	[HideInInspector]
	public int curItemId;

	[SerializeField]
	private Text txtOdds;

	[SerializeField]
	private Text txtDiscount;

	[SerializeField]
	private Text txtSubtotal;

	[SerializeField]
	private Button payBet;

	[SerializeField]
	private Dropdown type;

	public WriteOddsHandler writeOdds;

	/// <summary>
	/// Typed stake digits; an empty string means no stake.
	/// </summary>
	private string curBet = string.Empty;

	private int curLuckNum;

	private int targetLuckNum = 9;

	private int numType;

	/// <summary>
	/// Discount rate in units of 1/10000.
	/// </summary>
	private float curDisNum;

	private roomDisc discT = new roomDisc();

	/// <summary>
	/// Shio codes in dropdown order, one for each option after index 0.
	/// </summary>
	private List<int> shioBt = new List<int>();

	private int recordValue;

	/// <summary>
	/// Bet multiple set by SetupTypes and applied to every amount.
	/// </summary>
	private int multiple;
}
