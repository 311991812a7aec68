// Game 40 (4D lottery): its own text keys (KeyName) from the language table.
public partial class LocManager
{
    public string GetText(KeyName key)
    {
        return GetText((LocKey)(int)key);
    }
}
