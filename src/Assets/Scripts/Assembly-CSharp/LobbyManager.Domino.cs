public partial class LobbyManager
{
    private int mZhuangjiaChair = -1;

    // The dealer's (banker's) chair of the domino table entered.
    public void SetZhuangjiaChair(int chair)
    {
        mZhuangjiaChair = chair;
    }

    public int GetZhuangjiaChair()
    {
        return mZhuangjiaChair;
    }
}
