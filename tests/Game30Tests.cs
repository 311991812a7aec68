using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Game 30 (Joker poker) from the lobby: deal, hold and draw, the win exchanged or put at stake, the jackpot, the big wins, leaving.
public class Game30Tests : ProgramTest
{
    GameObject root;

    // logs in, enters a Joker poker room and does the host's part of the scene: the table's root
    void EnterTable()
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("30", "3021", -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        root = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game30/UIGame30Root"));
        Frames(2);
    }

    void Click(string name) => root.transform.Find(name).GetComponent<Button>().onClick.Invoke();

    string Text(string name) => root.transform.Find(name).GetComponent<Text>().text;

    // deals, holds the first card and draws; true when the hand won
    bool PlayHand()
    {
        int drawn = Logged("接收第二次卡牌");
        Click("dealOrDrw");
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 10f));
        Click("fiveHold0");
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("接收第二次卡牌") > drawn, 10f));
        Wait(1.5f);
        return root.transform.Find("gambleBtn").gameObject.activeSelf;
    }

    [Fact]
    public void DealHoldAndDrawPaysTheBetAndEndsTheRound()
    {
        EnterTable();
        long before = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Click("dealOrDrw");
        Assert.True(Until(() => Text("textMoney") == StringUtils.FormatBalanceStr(before - 10), 10f));
        Assert.True(Until(() => !root.transform.Find("animMask").gameObject.activeSelf, 5f));
        Click("fiveHold0");
        Click("dealOrDrw");
        Assert.True(Until(() => Logged("我赢钱了") + Logged("我输钱了") > 0, 10f));
        Assert.Equal(0, Logged("ProcessNeedRevertGame"));
    }

    [Fact]
    public void AWinIsExchangedIntoTheBalanceOrPutAtStake()
    {
        EnterTable();
        bool won = false;
        for (int i = 0; i < 30 && !won; i++) won = PlayHand();
        Assert.True(won);
        Click("gambleBtn");
        Assert.True(Until(() => TopPageIs(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL), 10f));

        UIManager.RemovePageByName(UIManager.S_FIVE_JOKER_GAMBLE_PAGE_VERTICAL);
        string shown = Text("textMoney");
        Click("exchangeBtn");
        Assert.True(Until(() => Text("textMoney") != shown && !TopPageIs(UIManager.S_FIVE_JOKER_EXCHANGE_PAGE_VERTICAL), 10f));
        Assert.True(Until(() => !root.transform.Find("exchangeBtn").gameObject.activeSelf, 5f));
    }

    [Fact]
    public void TheJackpotIsAskedEveryTenSecondsAndTheBigWinsListed()
    {
        EnterTable();
        Text jackpot = root.transform.Find("JokerpotBoun/onlineText").GetComponent<Text>();
        string shown = jackpot.text;
        PlayHand();
        Assert.True(Until(() => jackpot.text != shown, 15f));

        // the room row's history button: the room's big wins (cmd 302, sub 15)
        var row = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game30/RoomItem")).AddComponent<UIRoomFivePageItem>();
        row.SetSingleRoomData(30, new UIRoomFivePage.SingleRoomData { roomId = 3021, ownerName = "", victoryHis = new UIRoomFivePage.VictoryHis[0] });
        Frames(1);
        row.transform.Find("mHistoryText").parent.GetComponent<Button>().onClick.Invoke();
        Text title = Object.FindObjectOfType<UIGame30HistoryPage>().transform.Find("mHistoryIdText").GetComponent<Text>();
        Assert.True(Until(() => title.text == "Room3021 History", 10f));
    }

    [Fact]
    public void LeavingAsksFirstThenGoesBackToTheLobby()
    {
        EnterTable();
        Click("backBtn");
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        box.transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }
}
