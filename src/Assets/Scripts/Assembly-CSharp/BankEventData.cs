using ClientProto;

/// Event 20: the answer to a bank query; exactly one of the messages is set.
public class BankQueryEventData
{
	public SC_CMD_QUERY_BANK_BONUS bonusMsg;

	public SC_CMD_QUERY_BANK_DEPOSIT depositMsg;

	public SC_CMD_QUERY_BANK_WITHDRAW withdrawMsg;

	public SC_CMD_QUERY_BANK_STATUS statusMsg;

	public SC_CMD_QUERY_BANK bankMsg;

	public SC_CMD_QUERY_BANK_NAME_LENGTH nameLengthMsg;
}

/// Event 21: the answer to registering an account, a deposit or a withdraw; exactly one is set.
public class BankResultEventData
{
	public SC_CMD_BANK_RESULT insertBankMsg;

	public SC_CMD_BANK_RESULT depositMsg;

	public SC_CMD_BANK_RESULT withdrawMsg;
}

/// Event 28: the answer to the bank rule request (cmd 98).
public class BankRuleEventData
{
	public SC_CMD_BANK_RULE ruleMsg;
}
