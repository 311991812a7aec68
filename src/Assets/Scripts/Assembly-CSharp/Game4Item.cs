/*
 * Shows one 2D combination row. The bet is the entered number times the room multiple, the
 * discount takes disc_2d ten-thousandths of that bet, and the subtotal is the bet minus the
 * discount. The delete button raises clearD with the row's index so the owner can drop the row.
 */
using System;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2D 组合（Game4DDCOMBINATIONS）生成的一行：号码、押注、折扣和小计，删除键把本行从列表移除
/// </summary>
public class Game4Item : MonoBehaviour
{
	[SerializeField]
	private Text txtNum;

	[SerializeField]
	private Text txtBet;

	[SerializeField]
	private Text txtDiscount;

	[SerializeField]
	private Text txtSubtotal;

	[SerializeField]
	private Button btnDelete;

	//本行在号码列表里的下标
	[HideInInspector]
	public int curItemId;

	//删除本行：传出下标
	public event Action<int> clearD;

	//value 行号，betNum 押注，num 号码，type 0 前 1 中 2 后，room 房间配置
	public void ItemData(int value, string betNum, string num, int type, oneRoom room)
	{
		curItemId = value;
		// long.Parse throws if betNum is not a whole number.
		long bet = long.Parse(betNum) * room.multiple;
		// Example: a bet of 5000 with disc_2d 500 gives 5000 × 0.05 = 250, cast down to a whole
		// number, so the subtotal is 4750.
		long disc = (long)(bet * (room.disc.disc_2d / 10000f));
		txtNum.text = num;
		txtBet.text = StringUtils.FormatBalanceStr(bet);
		txtDiscount.text = StringUtils.FormatBalanceStr(disc);
		txtSubtotal.text = StringUtils.FormatBalanceStr(bet - disc);
	}

	private void OnEnable()
	{
		// Paired with OnDisable, so enabling the row again does not add the listener twice.
		btnDelete.onClick.AddListener(OnClickDelete);
	}

	private void OnDisable()
	{
		btnDelete.onClick.RemoveListener(OnClickDelete);
	}

	private void OnClickDelete()
	{
		if (clearD != null)
		{
			clearD(curItemId);
		}
	}
}
