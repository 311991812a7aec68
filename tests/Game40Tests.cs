using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Game 40 (4D lottery) from the lobby: the market list and the room, bets on numbers, the keypad, the winning numbers,
/// the history, the balance and back to the lobby.
public class Game40Tests : ProgramTest
{
    UILotteryPage market;
    GameObject root;

    static void Click(GameObject page, string name) => page.transform.Find(name).GetComponent<Button>().onClick.Invoke();

    // logs in and opens the lottery's market list from the lobby's carousel
    void OpenMarkets()
    {
        StartProgram();
        LogIn();
        Assert.True(Until(() => UILobby.GetInstance() != null, 10f));
        UILobby.GetInstance().ClickLoopItem("40");
        market = Object.FindObjectOfType<UILotteryPage>();
        Assert.True(Until(() => market.transform.Find("countryBtn2").gameObject.activeSelf, 10f));
    }

    // the host's part where the game's scene loads: the root with its bet panels (the 4D/3D/2D rows first)
    void LoadTable()
    {
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Game40/UIGame40Root");
        Serialized(prefab.GetComponent<UIGame40Root>(), "AllGame", 0, Panel());
        Serialized(prefab.GetComponent<UIGame40Root>(), "AllGameS", 0, Panel());
        root = Object.Instantiate(prefab);
        Frames(2);
    }

    GameObject Panel()
    {
        GameObject panel = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game40/Game1"));
        var rows = new GameObject[5];
        for (int i = 0; i < rows.Length; i++) rows[i] = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game40/Game2Item"), panel.transform);
        typeof(Game1).GetField("objItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel.GetComponent<Game1>(), rows);
        return panel;
    }

    // what the prefab's serialized array holds at index
    static void Serialized(Component c, string field, int index, GameObject value) =>
        ((GameObject[])c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c))[index] = value;

    [Fact]
    public void TheMarketsListTheirCountdownOrCloseDateAndAMarketIsEntered()
    {
        OpenMarkets();
        Assert.Equal("CLOSE IN", market.transform.Find("countryBtn1/Image/TextTotal").GetComponent<Text>().text);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", market.transform.Find("countryBtn1/Image/TextTime").GetComponent<Text>().text);
        Assert.Equal("CLOSED", market.transform.Find("countryBtn3/Image/TextTotal").GetComponent<Text>().text);
        Assert.False(market.transform.Find("countryBtn4").gameObject.activeSelf);

        // Singapore offers type A and B: the choice first
        Click(market.gameObject, "countryBtn1");
        Assert.True(market.transform.Find("choosePage").gameObject.activeSelf);
        Click(market.gameObject, "typeB");
        LoadTable();
        Assert.Equal(2, root.GetComponent<UIGame40Root>().speace4D);
        Assert.Equal(StringUtils.FormatBalanceStr(LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton), root.transform.Find("myCoin").GetComponent<Text>().text);
    }
}
