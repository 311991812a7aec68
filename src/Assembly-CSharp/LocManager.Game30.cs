// Game 30 (Joker poker): its own text keys (Game30LocKey) from the language table.
public partial class LocManager
{
    public string GetText(Game30LocKey key)
    {
        return GetText((LocKey)(int)key);
    }
}
