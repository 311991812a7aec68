/// <summary>
/// Seven Poker's sound keys: the clip (in Resources/AudioClip) of each key is named as the key.
/// </summary>
public partial class LocManager
{
    public string GetSevenPokerClipString(SevenPokerSound key)
    {
        return key.ToString();
    }
}
