using FenbeNex;
using PointGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPieceTests : SceneTest
{
    [Fact]
    public void CardTakesOnlyAQuickSecondClickAsADoubleClick()
    {
        var card = new GameObject("card").AddComponent<Point3DCardClick>();
        int doubles = 0;
        card.onDoubleClick = () => doubles++;
        card.OnPointerClick(null);
        Assert.Equal(0, doubles);                   // disabled until enabled
        card.Enable();
        card.OnPointerClick(null);
        EngineLoop.Run(0.5f);
        card.OnPointerClick(null);                  // too slow: starts again
        Frames(3);
        card.OnPointerClick(null);
        Assert.Equal(1, doubles);
        card.OnPointerClick(null);                  // a third click starts a new pair
        Assert.Equal(1, doubles);
    }

    [Fact]
    public void LanguageItemShowsItsLanguageAndReportsTheClick()
    {
        var item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/SettingPageItem")).GetComponent<UISettingPageItem>();
        UISettingPageItem clicked = null;
        item.FloatInfo(new LocalizationItem { mLanguage = "IN", mLanguageDes = "Bahasa Indonesia" }, i => clicked = i);
        var label = item.transform.Find("mLanguageText").GetComponent<Text>();
        Assert.Equal("Bahasa Indonesia", label.text);
        item.BindingPanel(true);
        Assert.Equal(Color.white, label.color);
        item.transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("IN", clicked.GetLanguage());
        item.BindingPanel(false);
        Assert.False(item.transform.Find("mMarkImage").gameObject.activeSelf);
    }

    [Fact]
    public void CardValuesNameTheirSuitAndRank()
    {
        Assert.Equal("1_red", UIExtand.GetPokerTexture(17).name);
        Assert.Equal("13_black", UIExtand.GetPokerBigTexture(61).name);
        Assert.Null(UIExtand.GetPokerTexture(14));
        Assert.Equal("A", UIExtand.GetPokerStr(33));
        Assert.Equal("10", UIExtand.GetPokerStr(10));
        Assert.Equal("Q", UIExtand.GetPokerStr(60));
        Assert.Equal("", UIExtand.GetPokerStr(0));
    }
}
