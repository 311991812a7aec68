/*
 * Bank, record and store traffic follows one pattern. A Send method builds a request, serializes
 * it with JsonUtility and sends it through SendBankRequest, which first opens the network tips
 * page. The handler registered in InitBank then closes that page, parses the answer and passes it
 * on through GlobalEventNotify under a fixed event id. InitBank must run before any request, or
 * the answers have no receiver. Several commands share one handler, which tells them apart by the
 * package's command. The take-coin confirm and the store purchase answer bypass the tips page.
 */
using ClientProto;
using UnityEngine;

/// The bank's requests and answers (events 20 query, 21 result, 28 rule), the take-coin confirm, the store's
/// purchase answer and the detail record of a day.
public partial class LobbyManager
{
	/// <summary>
	/// Event ids the bank pages listen on. A query event carries one BankQueryEventData in which
	/// only the field for the arriving command is filled.
	/// </summary>
	private const int EVENT_BANK_QUERY = 20;

	private const int EVENT_BANK_RESULT = 21;

	private const int EVENT_BANK_RULE = 28;

	/// The record lists that a detail record refreshes (the event id its answer is notified under).
	public enum eLobbyActionId
	{
		/// <summary>
		/// Sent as the request's actionId and read back from the answer. OnDetailRecord notifies
		/// under that actionId, so these values also serve as event ids.
		/// </summary>
		REFRESH_WEEK_PAGE_GAME_STATUS_DATA = 40,
		REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng = 41,
	}

	/// Registers the receivers of the bank's, the store's and the record's answers.
	public void InitBank()
	{
		// The six query commands share OnQueryBank, and the three write commands share
		// OnBankResult.
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK_DEPOSIT, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK_WITHDRAW, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK_STATUS, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK_BONUS, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_BANK_NAME_LENGTH, OnQueryBank);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_INSERT_BANK, OnBankResult);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_DOING_DEPOSIT, OnBankResult);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_DOING_WITHDRAW, OnBankResult);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_BANK_RULE, OnBankRule);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.UnityBuyCoinReq, OnUnityBuyCoin);
		Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_QUERY_DETAIL_RECORD, OnDetailRecord);
	}

	public void SendSS_CMD_QUERY_BANK(int type, bool isLobby, string tbcode)
	{
		CS_CMD_QUERY_BANK msg = new CS_CMD_QUERY_BANK();
		msg.cmd = (int)S2C_MSG_CMD.CMD_QUERY_BANK;
		msg.body = new CS_CMD_QUERY_BANK_body();
		msg.body.type = type;
		msg.body.isLobby = isLobby;
		msg.body.tbcode = tbcode;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	public void SendSS_CMD_QUERY_BANK_NAME_LENGTH()
	{
		CS_CMD_QUERY_BANK_NAME_LENGTH msg = new CS_CMD_QUERY_BANK_NAME_LENGTH();
		msg.cmd = (int)S2C_MSG_CMD.CMD_QUERY_BANK_NAME_LENGTH;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	public void SendSS_CMD_INSERT_BANK(bankInfo bank)
	{
		CS_CMD_INSERT_BANK msg = new CS_CMD_INSERT_BANK();
		msg.cmd = (int)S2C_MSG_CMD.CMD_INSERT_BANK;
		msg.body = bank;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	public void SendSS_CMD_DOING_DEPOSIT(long amount, string date)
	{
		CS_CMD_DOING_DEPOSIT msg = new CS_CMD_DOING_DEPOSIT();
		msg.cmd = (int)S2C_MSG_CMD.CMD_DOING_DEPOSIT;
		msg.body = new CS_CMD_DOING_DEPOSIT_body();
		msg.body.amount = amount;
		msg.body.date = date;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	public void SendSS_CMD_DOING_WITHDRAW(long amount)
	{
		CS_CMD_DOING_WITHDRAW msg = new CS_CMD_DOING_WITHDRAW();
		msg.cmd = (int)S2C_MSG_CMD.CMD_DOING_WITHDRAW;
		msg.body = new CS_CMD_DOING_WITHDRAW_body();
		msg.body.amount = amount;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	/// After the bank closes: the money shown is asked to refresh.
	public void ResetNum()
	{
		// Sends no request; it only raises the chips-changed event with null data and leaves any
		// refresh to the listeners.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, null);
	}

	/// The take-coin page's confirm of more coins for the table the player sits at in the game.
	public void SendTakeCoinConfirm(string gameId, long takeMoney)
	{
		CS_CMD_TAKE_COIN_CONFIRM msg = new CS_CMD_TAKE_COIN_CONFIRM();
		msg.cmd = (int)S2C_MSG_CMD.CMD_TAKE_COIN_CONFIRM;
		msg.gameid = gameId;
		msg.takeInJetton = takeMoney;
		// Sent without SendBankRequest, so no tips page opens for it.
		Network.SendDataToNetwork(JsonUtility.ToJson(msg), false);
	}

	/// <summary>
	/// Both entry points send the same request; only actionId decides which list's listeners get
	/// the answer.
	/// </summary>
	public void ShowLobbyActivityDetailRecord(eLobbyActionId actionId, string date, int page)
	{
		SendDetailRecordRequest(actionId, date, page);
	}

	public void ShowNumberGameActivityDetailRecord(eLobbyActionId actionId, string date, int page)
	{
		SendDetailRecordRequest(actionId, date, page);
	}

	private void SendDetailRecordRequest(eLobbyActionId actionId, string date, int page)
	{
		CS_CMD_QUERY_DETAIL_RECORD msg = new CS_CMD_QUERY_DETAIL_RECORD();
		msg.cmd = (int)S2C_MSG_CMD.CMD_QUERY_DETAIL_RECORD;
		msg.body = new CS_CMD_QUERY_DETAIL_RECORD_body();
		msg.body.actionId = (int)actionId;
		msg.body.date = date;
		msg.body.page = page;
		SendBankRequest(JsonUtility.ToJson(msg));
	}

	/// A bank request shows the loading page until its answer closes it.
	private void SendBankRequest(string json)
	{
		// The page opened here is removed by every answer handler below except the purchase one.
		UIManager.OpenPage(UIManager.S_NETTIPSPAGE_DUOMINO, false);
		Network.SendDataToNetwork(json, false);
	}

	private void OnQueryBank(SocketPackage msg)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankQueryEventData eventData = new BankQueryEventData();
		// Only the field for this command is set and the rest stay null; a command with no case
		// still sends the event, with every field null.
		switch (msg.nc)
		{
			case S2C_MSG_CMD.CMD_QUERY_BANK:
				eventData.bankMsg = msg.Parse<SC_CMD_QUERY_BANK>();
				break;
			case S2C_MSG_CMD.CMD_QUERY_BANK_DEPOSIT:
				eventData.depositMsg = msg.Parse<SC_CMD_QUERY_BANK_DEPOSIT>();
				break;
			case S2C_MSG_CMD.CMD_QUERY_BANK_WITHDRAW:
				eventData.withdrawMsg = msg.Parse<SC_CMD_QUERY_BANK_WITHDRAW>();
				break;
			case S2C_MSG_CMD.CMD_QUERY_BANK_STATUS:
				eventData.statusMsg = msg.Parse<SC_CMD_QUERY_BANK_STATUS>();
				break;
			case S2C_MSG_CMD.CMD_QUERY_BANK_BONUS:
				eventData.bonusMsg = msg.Parse<SC_CMD_QUERY_BANK_BONUS>();
				break;
			case S2C_MSG_CMD.CMD_QUERY_BANK_NAME_LENGTH:
				eventData.nameLengthMsg = msg.Parse<SC_CMD_QUERY_BANK_NAME_LENGTH>();
				break;
		}
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(EVENT_BANK_QUERY, eventData);
	}

	private void OnBankResult(SocketPackage msg)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankResultEventData eventData = new BankResultEventData();
		// All three write answers parse to one type, and the command only picks the field. Any
		// command other than insert or deposit lands in withdrawMsg.
		SC_CMD_BANK_RESULT result = msg.Parse<SC_CMD_BANK_RESULT>();
		if (msg.nc == S2C_MSG_CMD.CMD_INSERT_BANK)
		{
			eventData.insertBankMsg = result;
		}
		else if (msg.nc == S2C_MSG_CMD.CMD_DOING_DEPOSIT)
		{
			eventData.depositMsg = result;
		}
		else
		{
			eventData.withdrawMsg = result;
		}
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(EVENT_BANK_RESULT, eventData);
	}

	private void OnBankRule(SocketPackage msg)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		BankRuleEventData eventData = new BankRuleEventData();
		eventData.ruleMsg = msg.Parse<SC_CMD_BANK_RULE>();
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(EVENT_BANK_RULE, eventData);
	}

	private void OnUnityBuyCoin(SocketPackage msg)
	{
		// The store answer leaves the tips page alone. PurchaseHelper is told first, then
		// PurchaseFinish carries the parsed answer.
		PurchaseHelper.OnPurchaseAnswered();
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.PurchaseFinish, msg.Parse<RspUnityBuyCoin>());
	}

	private void OnDetailRecord(SocketPackage msg)
	{
		UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
		SC_CMD_QUERY_DETAIL_RECORD record = msg.Parse<SC_CMD_QUERY_DETAIL_RECORD>();
		// The event id comes from the answer; for example, actionId 41 reaches the listeners of
		// REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng.
		LMMonoSingleton<GlobalEventNotify>.GetInstance().NotifyEvent(record.body.actionId, record);
	}
}
