// Game 30 (Joker poker): the table status of JokerPokerProto.TableInfo, named without namespace by its caller.
public enum TableGameStatus {
}
