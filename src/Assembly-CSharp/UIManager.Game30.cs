// Game 30 (Joker poker): the page that exchanges the win into the balance.
public partial class UIManager
{
    public static string S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL = "FiveJokerExchange";
}
