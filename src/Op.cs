// The chip a player's action shows on the table (= Oper, eFlyChipType, GameBetState, enCHIP_TYPE):
// the index of its picture in UIGame4PlayerChip/UIGame5PlayerChip.
public enum Op
{
    /// <summary>
    /// The order is the picture index, so inserting an entry shifts every picture after it.
    /// </summary>
    MIN_BLIND,
    BIG_BLIND,
    CALL,
    RIASE,
    CHECK,
    FOLD,
}
