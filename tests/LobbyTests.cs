using System;
using System.Linq;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : ProgramTest
{
    static GameObject Lobby => UILobby.GetInstance().gameObject;
    static Text TextOf(GameObject page, string path) => page.transform.Find(path).GetComponent<Text>();
    static AccountBaseInfo Me => LoginManager.GetInstance().GetAccountBaseInfo();

    /// The host's part: the lobby prefab holds the carousel's game tiles (named by game id) under its InfiniteLoopView.
    static void LobbyPrefabWithTiles(params string[] gameIds)
    {
        GameObject lobby = Resources.Load<GameObject>(UIManager.S_LOBBY);
        foreach (string id in gameIds)
        {
            GameObject tile = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/LobbyGameTile"), lobby.transform);
            tile.name = id;
            tile.AddComponent<InfiniteLoopViewItem>();
        }
    }

    [Fact]
    public void PlayerBarShowsThePlayerAndFollowsTheChipsAndItsHeadOpensTheProfile()
    {
        StartProgram();
        LogIn();
        Frames(2);
        Assert.Equal(Me.name, TextOf(Lobby, "mNameText").text);
        Assert.Equal(StringUtils.FormatBalanceStr(Me.coin), TextOf(Lobby, "mChipsText").text);
        long before = Me.coin;
        // a deposit through the bank: the server's asset change (cmd 5) refreshes the bar
        LobbyManager.GetInstance().SendSS_CMD_INSERT_BANK(new bankInfo { bankName = "BCA", accNumber = "1234567890", accName = "Test" });
        LobbyManager.GetInstance().SendSS_CMD_DOING_DEPOSIT(5000, DateTime.Now.ToString("yyyy-MM-dd"));
        Assert.True(Until(() => Me.coin == before + 5000, 5f));
        Assert.Equal(StringUtils.FormatBalanceStr(before + 5000), TextOf(Lobby, "mChipsText").text);
        Lobby.transform.Find("mHeadButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_PROFILE));
        Assert.Equal(Me.id, TextOf(UIManager.GetCurTopPage(), "mIdText").text);
    }

    [Fact]
    public void CarouselDropsGamesNotPermittedScrollsByArrowsAndOpensTheCentreGame()
    {
        LobbyPrefabWithTiles("4", "5", "6", "7", "17", "99");
        StartProgram();
        LogIn();
        SevenPokerPrefab();
        Wait(0.5f);
        var tiles = Lobby.GetComponentsInChildren<InfiniteLoopViewItem>();
        Assert.Equal(new[] { "4", "5", "6", "7", "17" }, tiles.Select(t => t.name).OrderBy(n => n.Length).ThenBy(n => n));
        var view = Lobby.GetComponent<InfiniteLoopView>();
        // the login's centre game (4) is in the centre and highlighted
        Assert.Equal("4", view.TryGetCenterTurn().name);
        Assert.True(view.TryGetCenterTurn().Find("m_SelectGo").gameObject.activeSelf);
        Lobby.transform.Find("m_RightButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        Lobby.transform.Find("m_RightButton").GetComponent<Button>().onClick.Invoke();
        Wait(0.5f);
        InfiniteLoopViewItem centre = view.TryGetCenterTurn().GetComponent<InfiniteLoopViewItem>();
        Assert.Equal("6", centre.name);
        Assert.True(centre.transform.Find("m_SelectGo").gameObject.activeSelf);
        Assert.False(tiles.First(t => t.name == "4").transform.Find("m_SelectGo").gameObject.activeSelf);
        centre.OnPointerClick(new PointerEventData(EventSystem.current));
        // its lobby page, under the welcome tip for two seconds
        Assert.True(Until(() => TopPageIs(UIManager.S_SEVENPOKER_ROOM), 3f));
    }

    [Fact]
    public void PingIconFollowsTheRoundTripToTheServersMachine()
    {
        StartProgram();
        LogIn();
        var ping = Lobby.GetComponent<UINetPing>();
        Assert.Equal("127.0.0.1", ping.mCurIp);
        Wait(2.5f);
        // this machine answers within 110 ms: the full signal
        Assert.InRange(ping.mCurPing, 0, 110);
        Assert.Equal("mSpriteArray4", Lobby.transform.Find("mNetImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MarqueeScrollsTheBroadcastForAllGames()
    {
        // the lobby's marquee shows the texts for all games ("0")
        Resources.Load<GameObject>(UIManager.S_LOBBY).GetComponent<UIBroadcastForVertical>().mCurGameId = "0";
        StartProgram();
        LogIn();
        Text text = TextOf(Lobby, "m_ValueTextH");
        Assert.True(Until(() => text.text == "Welcome to the casino! Good luck.", 5f));
        float x = text.rectTransform.anchoredPosition.x;
        Wait(1f);
        Assert.True(text.rectTransform.anchoredPosition.x < x - 50);
    }

    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    static Text TextOf(Component c, string path) => c.transform.Find(path).GetComponent<Text>();

    /// Leaves the room the test entered (cmd 32), so that the account is in no room for the next test.
    public override void Dispose()
    {
        if (LobbyManager.GetInstance().GetRoomEnterBody() != null)
        {
            Network.SendDataToNetwork("{\"cmd\":32}", false);
            Wait(1f);
            System.Threading.Thread.Sleep(300);
        }
        base.Dispose();
    }

    /// The host's part: the seven-poker page's prefab holds a label with a sort icon in each sort button and a
    /// marker image in each room-type button.
    static void SevenPokerPrefab()
    {
        var page = Resources.Load<GameObject>(UIManager.S_SEVENPOKER_ROOM).GetComponent<UIRoomSevenPage>();
        foreach (Button b in Field<Button[]>(page, "mSortButton")) b.transform.Find("Text/IconSort");
        foreach (Button b in Field<Button[]>(page, "mRoomTypeButton")) { b.GetComponent<Image>(); b.transform.Find("Image").GetComponent<Image>(); }
    }

    [Fact]
    public void SevenPokerListsItsRoomsAndARowEntersTheRoom()
    {
        StartProgram();
        LogIn();
        SevenPokerPrefab();
        UILobby.GetInstance().ClickLoopItem("6");
        var page = UnityEngine.Object.FindObjectOfType<UIRoomSevenPage>();
        var rows = Field<UIRoomSevenPageItem[]>(page, "mItemCatch");
        // the game's nine rooms, one a row
        Assert.True(Until(() => rows.Count(r => r.gameObject.activeSelf) == 9, 5f));
        Assert.Equal(rows[0].name, TextOf(rows[0], "mRoomIdText").text);
        rows[0].transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        Assert.Equal(rows[0].name, LobbyManager.GetInstance().GetRoomEnterBody().roomid);
        Assert.Equal("6", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RouletteLobbyShowsItsTablesATableButtonEntersAndHomeGoesBack()
    {
        StartProgram();
        LogIn();
        // the host's part: the prefab's cards are of the 24, 36 and 50 ball tables
        var asset = Resources.Load<GameObject>(UIManager.S_ROULETTE_LOBBY).GetComponent<UIRoomCasinoRoulettePage>();
        foreach (var (card, type) in new[] { ("mTable36Item", Game7.enTableType.T36), ("mTable50Item", Game7.enTableType.T50) })
            typeof(UIRoomCasinoRoulettePageItem).GetField("mTableType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(Field<UIRoomCasinoRoulettePageItem>(asset, card), type);
        UILobby.GetInstance().ClickLoopItem("7");
        var page = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
        var card36 = Field<UIRoomCasinoRoulettePageItem>(page, "mTable36Item");
        Assert.True(Until(() => card36.gameObject.activeSelf, 5f));
        Assert.True(Field<UIRoomCasinoRoulettePageItem>(page, "mTable24Item").gameObject.activeSelf);
        // home while in no room: back to the carousel
        page.transform.Find("mHomeBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>() == null, 5f));
        UILobby.GetInstance().ClickLoopItem("7");
        page = UnityEngine.Object.FindObjectOfType<UIRoomCasinoRoulettePage>();
        card36 = Field<UIRoomCasinoRoulettePageItem>(page, "mTable36Item");
        Assert.True(Until(() => card36.gameObject.activeSelf, 5f));
        card36.OnPointerClick(null);
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME7_LOBBY_TABLE_TITLE_36), TextOf(page, "mTitleText").text);
        page.transform.Find("mTable2Btn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        Assert.Equal("712", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
    }

    [Fact]
    public void QuickSeatOffersTheOpenTableKindsAndSearchSeatsThePlayer()
    {
        StartProgram();
        LogIn();
        // the host's part: the prefab's tab buttons are named by their index
        var asset = Resources.Load<GameObject>(UIManager.S_QUICKSEAT_FINALGAME4).GetComponent<UIQuickSeatPage>();
        foreach (string bar in new[] { "mTableLimitTapBar", "mPlayerLimitTapBar", "mSpeedLimitTapBar" })
        {
            Button[] tabs = Field<Button[]>(asset, bar);
            for (int i = 0; i < tabs.Length; i++) tabs[i].name = i.ToString();
        }
        var page = UIManager.OpenPage(UIManager.S_QUICKSEAT_FINALGAME4, false).GetComponent<UIQuickSeatPage>();
        page.OpenQuickSeatPage("4");
        Button[] players = Field<Button[]>(page, "mPlayerLimitTapBar");
        // the stand-in's game 4 has 5- and 9-seat tables of the first kind: those two player tabs are offered
        Assert.True(Until(() => players.Count(p => p.gameObject.activeSelf) == 2, 5f));
        Assert.True(players[3].gameObject.activeSelf && players[7].gameObject.activeSelf);
        Field<Button[]>(page, "mTableLimitTapBar")[0].onClick.Invoke();
        players[7].onClick.Invoke();
        Field<Button[]>(page, "mSpeedLimitTapBar")[1].onClick.Invoke();
        page.transform.Find("mSearchBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 5f));
        // the fast 9-seat table of the first kind (type 2): room 423
        Assert.Equal("423", LobbyManager.GetInstance().GetRoomEnterBody().roomid);
    }
}
