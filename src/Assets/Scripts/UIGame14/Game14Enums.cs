namespace Game14
{
    /// <summary>
    /// How a player is at the Big Two table: watching (the sit button shows) or in the game.
    /// </summary>
    public enum enPlayerMode
    {
        enPlayerMode_Watch,
        enPlayerMode_Game,
    }
}

/// <summary>
/// Big Two hand types, weakest first; the five-card hands rank straight &lt; flush &lt; full house &lt; four of a kind
/// &lt; straight flush.
/// </summary>
public enum cardType
{
    zero,
    single,
    pair,
    triple,
    straight,
    flush,
    fullHouse,
    fourKind,
    SFlush,
}
