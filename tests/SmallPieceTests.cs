/*
 * Checks the card helpers that map a card value to its texture name and rank text.
 */
using Xunit;

public class SmallPieceTests : SceneTest
{
    [Fact]
    public void CardValuesNameTheirSuitAndRank()
    {
        Assert.Equal("1_red", UIExtand.GetPokerTexture(17).name);
        Assert.Equal("13_black", UIExtand.GetPokerBigTexture(61).name);
        // A value with no texture gives null instead of throwing.
        Assert.Null(UIExtand.GetPokerTexture(14));
        Assert.Equal("A", UIExtand.GetPokerStr(33));
        Assert.Equal("10", UIExtand.GetPokerStr(10));
        Assert.Equal("Q", UIExtand.GetPokerStr(60));
        Assert.Equal("", UIExtand.GetPokerStr(0));
    }
}
