// Text keys of game 30 (Joker poker): each the mID of a row of Resources/Language.txt (LocManager.GetText(Game30LocKey)).
public enum Game30LocKey
{
    KEY_GAME5POKER_BALANCENT = 3000,
}
