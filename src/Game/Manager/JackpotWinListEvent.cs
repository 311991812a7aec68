using ClientProto;

// The jackpot winners the lobby notifies (enLobbyNotify_JackpotWinList) to the jackpot page.
public class JackpotWinListEvent
{
	public SC_CMD_QUERY_JACKPOT_WINLIST mData;
}
