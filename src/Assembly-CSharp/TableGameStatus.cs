// Game 30 (Joker poker): the table status of JokerPokerProto.TableInfo, named without namespace by its caller.
public enum TableGameStatus {
    Free = 0,
    WaitHold = 1,
    Gamble = 2,
}
