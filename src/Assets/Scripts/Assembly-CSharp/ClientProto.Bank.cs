/*
 * Defines the bank and coin messages as plain serializable classes. A request pairs a cmd with a
 * body, and so does an answer; most answer bodies carry result and errmsg. bankInfo is shared by
 * the deposit and withdraw queries and is itself the body of the register request. bankTransInfo
 * rows serve both the status query and the day's detail record, and one result class answers three
 * different requests.
 */
using System;

// The bank's messages: the queries of the bank pages (type 1 deposit, 2 withdraw, 3 history, 4 bonus), the bank
// names with their account-number lengths, registering an account, deposit and withdraw requests, the bank rule
// (cmd 98), the store's coin purchase answer, the detail record of one day and the take-coin confirm.
namespace ClientProto
{
	[Serializable]
	public class bankInfo
	{
		public string bankName;
		public string accNumber;
		public string accName;
	}

	[Serializable]
	public class bankNameLengthInfo
	{
		public string bankName;
		/// <summary>
		/// The required length of an account number for that bank name, as an int.
		/// </summary>
		public int accNumberLength;
	}

	[Serializable]
	public class bankTransInfo
	{
		/// <summary>
		/// All four fields are strings, amounts too, so rows are shown as sent rather than
		/// formatted from numbers like bankBonusInfo's longs.
		/// </summary>
		public string time;
		public string ket;
		public string nominal;
		public string status;
	}

	[Serializable]
	public class bankBonusInfo
	{
		public string time;
		public long amount;
		public long bonus;
	}

	[Serializable]
	public class CS_CMD_QUERY_BANK_body
	{
		public int type;
		public bool isLobby;
		public string tbcode;
	}

	[Serializable]
	public class CS_CMD_QUERY_BANK
	{
		public int cmd;
		public CS_CMD_QUERY_BANK_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_body
	{
		public bool result;
		public string errmsg;
		public bool isShowInsertBank;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_DEPOSIT_body
	{
		public bankInfo yourBank;
		/// <summary>
		/// The deposit query returns two bankInfo records, yourBank and transToBan, plus a date
		/// string and a long amount.
		/// </summary>
		public bankInfo transToBan;
		public string date;
		public long depositAmount;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_DEPOSIT
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_DEPOSIT_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_WITHDRAW_body
	{
		public bankInfo bank;
		public long balance;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_WITHDRAW
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_WITHDRAW_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_STATUS_body
	{
		public bankTransInfo[] trans;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_STATUS
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_STATUS_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_BONUS_body
	{
		public bankBonusInfo[] bonus;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_BONUS
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_BONUS_body body;
	}

	[Serializable]
	public class CS_CMD_QUERY_BANK_NAME_LENGTH
	{
		/// <summary>
		/// Only a cmd; this request carries no parameters.
		/// </summary>
		public int cmd;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_NAME_LENGTH_body
	{
		public bool result;
		public string errmsg;
		public bankNameLengthInfo[] bank;
	}

	[Serializable]
	public class SC_CMD_QUERY_BANK_NAME_LENGTH
	{
		public int cmd;
		public SC_CMD_QUERY_BANK_NAME_LENGTH_body body;
	}

	[Serializable]
	public class CS_CMD_INSERT_BANK
	{
		public int cmd;
		/// <summary>
		/// Unlike the other requests, the body is a bankInfo itself, with no _body wrapper class.
		/// </summary>
		public bankInfo body;
	}

	[Serializable]
	public class CS_CMD_DOING_DEPOSIT_body
	{
		public long amount;
		/// <summary>
		/// The deposit request's date is a string, as in the deposit query's answer.
		/// </summary>
		public string date;
	}

	[Serializable]
	public class CS_CMD_DOING_DEPOSIT
	{
		public int cmd;
		public CS_CMD_DOING_DEPOSIT_body body;
	}

	[Serializable]
	public class CS_CMD_DOING_WITHDRAW_body
	{
		public long amount;
	}

	[Serializable]
	public class CS_CMD_DOING_WITHDRAW
	{
		public int cmd;
		public CS_CMD_DOING_WITHDRAW_body body;
	}

	/// The answer to INSERT_BANK, DOING_DEPOSIT and DOING_WITHDRAW (each under its own cmd).
	[Serializable]
	public class SC_CMD_BANK_RESULT_body
	{
		public bool result;
		public string errmsg;
	}

	[Serializable]
	public class SC_CMD_BANK_RESULT
	{
		public int cmd;
		public SC_CMD_BANK_RESULT_body body;
	}

	[Serializable]
	public class SC_CMD_BANK_RULE_body
	{
		public bool result;
		/// <summary>
		/// content and errmsg are separate strings beside result.
		/// </summary>
		public string content;
		public string errmsg;
	}

	[Serializable]
	public class SC_CMD_BANK_RULE
	{
		public int cmd;
		public SC_CMD_BANK_RULE_body body;
	}

	/// The answer to CS_SUBS_ADD_CHIPS: the player's coins after the purchase and the coins it added.
	[Serializable]
	public class RspUnityBuyCoin
	{
		public int cmd;
		public long GoldNum;
		public long addCoin;
	}

	[Serializable]
	public class CS_CMD_QUERY_DETAIL_RECORD_body
	{
		public int actionId;
		public string date;
		public int page;
	}

	[Serializable]
	public class CS_CMD_QUERY_DETAIL_RECORD
	{
		public int cmd;
		public CS_CMD_QUERY_DETAIL_RECORD_body body;
	}

	[Serializable]
	public class SC_CMD_QUERY_DETAIL_RECORD_body
	{
		/// <summary>
		/// The answer repeats the request's actionId, date and page before its rows.
		/// </summary>
		public int actionId;
		public string date;
		public int page;
		public bankTransInfo[] trans;
	}

	[Serializable]
	public class SC_CMD_QUERY_DETAIL_RECORD
	{
		public int cmd;
		public SC_CMD_QUERY_DETAIL_RECORD_body body;
	}

	[Serializable]
	public class CS_CMD_TAKE_COIN_CONFIRM
	{
		/// <summary>
		/// There is no body: gameid and takeInJetton sit next to cmd at the top level.
		/// </summary>
		public int cmd;
		public string gameid;
		public long takeInJetton;
	}
}
