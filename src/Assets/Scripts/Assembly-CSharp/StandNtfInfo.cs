// A player stood up (game 5): the chair on the table and the server's message.
public class StandNtfInfo
{
    public int clientChair;
    public DominoProto.SC_SUBS_STANDUP standData;
}
