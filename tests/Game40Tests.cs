using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Game 40 (4D lottery) from the lobby: the market list and the room, bets on numbers, the keypad, the winning numbers,
/// the history, the balance and back to the lobby; the Colok row item (Game15Item) on its own in the room.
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
        Serialized(prefab.GetComponent<UIGame40Root>(), "AllGameS", 1, Resources.Load<GameObject>("Prefabs/Game40/Game4DDCOMBINATIONS"));
        Serialized(prefab.GetComponent<UIGame40Root>(), "AllGameS", 10, Resources.Load<GameObject>("Prefabs/Game40/Game1250"));
        Serialized(prefab.GetComponent<UIGame40Root>(), "AllGameS", 14, Resources.Load<GameObject>("Prefabs/Game40/Game16QuickBet"));
        root = Object.Instantiate(prefab);
        foreach (string spinner in new[] { "rotary", "rotaryS" })
            root.transform.Find(spinner).GetComponent<UISpriteAnimation>().SpriteFrames.Add(Resources.Load<Sprite>("spinner"));
        Frames(2);
    }

    GameObject Panel()
    {
        GameObject panel = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game40/Game1"));
        var rows = new GameObject[5];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game40/Game2Item"), panel.transform);
            rows[i].name = "objItem" + i;
        }
        typeof(Game1).GetField("objItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel.GetComponent<Game1>(), rows);
        return panel;
    }

    // what the prefab's serialized array holds at index
    static void Serialized(Component c, string field, int index, GameObject value) =>
        ((GameObject[])c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c))[index] = value;

    // enters Hongkong (type A only) and opens its first bet kind, the 4D/3D/2D rows; the panel shown
    Game1 EnterTable()
    {
        OpenMarkets();
        Click(market.gameObject, "countryBtn2");
        LoadTable();
        root.transform.Find("smallGamePageS/content").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Frames(1);
        return root.transform.Find("gameMiddleS").GetComponentInChildren<Game1>();
    }

    UIGame40Root Root => root.GetComponent<UIGame40Root>();

    // a row's four digits (-1 leaves one open) and its amount, keyed in on the keypad
    void KeyRow(Game1 panel, int row, int[] digits, string amount)
    {
        Transform item = panel.transform.Find("objItem" + row);
        for (int i = 0; i < 4; i++)
        {
            if (digits[i] < 0) continue;
            item.Find("numsBtn" + i).GetComponent<Button>().onClick.Invoke();
            Root.OnClcikBtnNum(digits[i]);
        }
        item.Find("payBet").GetComponent<Button>().onClick.Invoke();
        foreach (char c in amount) Root.OnClcikBtnNum(c - '0');
    }

    string Coin => root.transform.Find("myCoinS").GetComponent<Text>().text;

    // confirms the rows keyed in: the box's OK, then the details page after the spinner
    void Confirm()
    {
        Root.OnClickConfim();
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        box.transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => TopPageIs(UIManager.S_LOTTERY_SENDBET), 10f));
    }

    static string Shown(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

    [Fact]
    public void TheKeypadDrawsADigitTakesItOnTheSlipDeletesAndRepeatsTheLastAmount()
    {
        Game1 panel = EnterTable();
        Transform keys = root.transform.Find("keysObjS"), row = panel.transform.Find("objItem0");
        keys.GetComponent<UIGame40Keys>();
        Frames(1);
        row.Find("numsBtn0").GetComponent<Button>().onClick.Invoke();
        Click(keys.gameObject, "luckly");
        Click(keys.gameObject, "AddSlip");
        Assert.Equal(Shown(row, "numsBtn0/GameObject/txtNum"), Shown(row, "numsBtn0/TextNum"));
        Assert.True(row.Find("numsBtn1/ImageBg").gameObject.activeSelf);

        KeyRow(panel, 0, new[] { -1, 2, 3, 4 }, "78");
        Click(keys.gameObject, "delete");
        Assert.Equal("7", Shown(row, "payBet/TextNum"));
        Confirm();

        KeyRow(panel, 1, new[] { -1, -1, 5, 6 }, "");
        Click(keys.gameObject, "LastAmount");
        Assert.Equal("7", Shown(panel.transform.Find("objItem1"), "payBet/TextNum"));
    }

    [Fact]
    public void TheWinningNumbersListTheLastDrawsFiveAPage()
    {
        OpenMarkets();
        Click(market.gameObject, "prizeNum");
        GameObject page = Object.FindObjectOfType<UIGame40LotteryNumber>().gameObject;
        Assert.True(Until(() => Shown(page.transform, "tableTxtS") == "1/2", 10f));
        Assert.Equal(System.DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), Shown(page.transform, "objS0/txtDate"));
        Assert.Matches(@"^\d{4}$", Shown(page.transform, "objS0/txtNumber"));
        Click(page, "nextBtnS");
        Assert.Equal("2/2", Shown(page.transform, "tableTxtS"));
        Assert.False(page.transform.Find("objS2").gameObject.activeSelf);
    }

    [Fact]
    public void TheBalanceIsRefreshedAndBackInTheLobbyTheBetListHoldsTheBet()
    {
        Game1 panel = EnterTable();
        KeyRow(panel, 0, new[] { 9, 8, 7, 6 }, "3");
        Confirm();
        root.transform.Find("myCoinS").GetComponent<Text>().text = "";
        Click(root, "refershCoinS");
        Assert.True(Until(() => Coin != "", 10f));
        Assert.Equal(StringUtils.FormatBalanceStr(LoginManager.GetInstance().GetAccountBaseInfo().coin), Coin);

        // leaving (cmd 32) is answered with the game's sub 12: back in the lobby
        Network.SendDataToNetwork("{\"cmd\":32}", false);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.True(Until(() => UILobby.GetInstance() != null, 10f));
        UILobby.GetInstance().ClickLoopItem("40");
        market = Object.FindObjectOfType<UILotteryPage>();
        Assert.True(Until(() => market.transform.Find("countryBtn2").gameObject.activeSelf, 10f));
        Click(market.gameObject, "betList");
        GameObject list = Object.FindObjectOfType<UIGame40HisBetList>().gameObject;
        // the list asks for the first market's bets; Hongkong's are the second's
        list.transform.Find("dropdownS").GetComponent<Dropdown>().value = 1;
        Assert.True(Until(() => list.transform.Find("objS0").gameObject.activeSelf, 10f));
        Assert.Equal("9876", Shown(list.transform, "objS0/txtNumber")); // the latest first
    }

    [Fact]
    public void ARowsDigitsMakeItsKindAndItsDiscountAndSubtotal()
    {
        Game1 panel = EnterTable();
        // the last three digits: 3D at 59 % off
        KeyRow(panel, 0, new[] { -1, 2, 3, 4 }, "2");
        Transform row = panel.transform.Find("objItem0");
        Assert.Equal("3D", Shown(row, "txtType"));
        Assert.Equal(StringUtils.FormatBalanceStr(1180), Shown(row, "txtDiscount"));
        Assert.Equal(StringUtils.FormatBalanceStr(820), Shown(row, "txtSubtotal"));
        // the last two: 2D at 29 % off
        KeyRow(panel, 1, new[] { -1, -1, 5, 6 }, "2");
        row = panel.transform.Find("objItem1");
        Assert.Equal(StringUtils.FormatBalanceStr(580), Shown(row, "txtDiscount"));
        Assert.Equal(StringUtils.FormatBalanceStr(1420), Shown(row, "txtSubtotal"));
    }

    [Fact]
    public void RowsAreCheckedBeforeSendingAgainstTheMinimumTheMaximumAndTheirBetKind()
    {
        Game1 panel = EnterTable();
        // a bet of 1 counts 1000, under the room's 2000
        KeyRow(panel, 0, new[] { 1, 2, 3, 4 }, "1");
        Root.OnClickConfim();
        Assert.Equal(1, Logged("The bet Number must be >= 2000 and <= 100000in row1"));
        // 101 counts 101000, over the room's 100000
        Root.OnClcikBtnNum(0);
        Root.OnClcikBtnNum(1);
        Root.OnClickConfim();
        Assert.Equal(2, Logged("The bet Number must be >= 2000 and <= 100000in row1"));
        // 10 passes; the second row's digits make no 4D, 3D or 2D
        Root.OnClcikBtnNum(-1);
        KeyRow(panel, 1, new[] { 1, -1, 3, -1 }, "5");
        Root.OnClickConfim();
        Assert.Equal(1, Logged("Line 2 has the wrong type"));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    // opens the 2D combinations (the third kind of the list)
    GameObject Combinations()
    {
        EnterTable();
        root.transform.Find("dropDownS").GetComponent<Dropdown>().value = 2;
        Frames(1);
        return root.transform.Find("gameMiddleS").GetComponentInChildren<Game4DDCOMBINATIONS>().gameObject;
    }

    [Fact]
    public void CombinationsNeedAPositionAndAnAmountInLimitsAndTheServerRefusesMoreThanTheCoins()
    {
        GameObject panel = Combinations();
        Click(panel, "betNums");
        Root.OnClcikBtnNum(1);
        Click(panel, "Generate");
        Assert.Equal(1, Logged("OpenTipsPage:has the wrong type or amount"));
        Click(panel, "toogleType0");
        Root.OnClcikBtnNum(0);
        Root.OnClcikBtnNum(1);
        Click(panel, "Generate");
        Assert.Equal(2, Logged("OpenTipsPage:has the wrong type or amount"));

        // all 100 fronts at 100 x 1000 cost more than the coins
        Root.OnClcikBtnNum(-1);
        Root.OnClcikBtnNum(0);
        Click(panel, "Generate");
        string shown = Coin;
        Root.OnClickConfim();
        UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => Logged("OpenTipsPage:Not enough coins") == 1, 10f));
        Assert.Equal(shown, Coin);
    }

    [Fact]
    public void The2DCombinationsListTheRearOddBigNumbersAndBetThemAll()
    {
        GameObject panel = Combinations();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Click(panel, "toogleType2");
        Click(panel, "oddEvent0");
        Click(panel, "bigSmall1");
        Click(panel, "betNums");
        Root.OnClcikBtnNum(3);
        Click(panel, "Generate");
        Assert.True(panel.transform.Find("itemPage").gameObject.activeSelf);
        Frames(1);
        // 51, 53 ... 99: 25 numbers of 3 x 1000
        Assert.Equal(StringUtils.FormatBalanceStr(75000), Shown(panel.transform, "mContent/allMoney/TextBet"));
        Confirm();
        Assert.Equal(1, Logged("\\u0022betNumber\\u0022:\\u002299\\u0022"));
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 25 * (3000 - 870)), 5f));
    }

    [Fact]
    public void A4DRowIsConfirmedSentAndPaidThenTheDetailsShow()
    {
        Game1 panel = EnterTable();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        KeyRow(panel, 0, new[] { 1, 2, 3, 4 }, "5");
        Root.OnClickConfim();
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        box.transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        // 5 x 1000 less the 4D discount of 66 % (the client rounds its float down)
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 1699), 10f));
        Assert.True(root.transform.Find("rotaryS").gameObject.activeSelf);
        Assert.True(Until(() => TopPageIs(UIManager.S_LOTTERY_SENDBET), 5f));
        Assert.False(root.transform.Find("rotaryS").gameObject.activeSelf);
    }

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
        Assert.Equal(StringUtils.FormatBalanceStr(LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton), Coin);
    }

    // opens the quick bets (the first kind of the list)
    Transform QuickBets()
    {
        EnterTable();
        root.transform.Find("dropDownS").GetComponent<Dropdown>().value = 0;
        Frames(2);
        return root.transform.Find("gameMiddleS").GetComponentInChildren<Game16QuickBet>().transform;
    }

    const string PayBar = "RootV/GamePage/KeyS/GameObjectPay/";

    [Fact]
    public void AQuickBetIsToggledItsPayAndPayoutShownAndItIsSentAndPaid()
    {
        Transform quick = QuickBets();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Assert.Equal("DASAR(Disc 10%)".ToUpper(), Shown(quick, "objDasar/ImageNmaeDasar/TextSubtotal").ToUpper());
        Transform dasar = quick.Find("objItem4");
        Assert.Equal("0.95", Shown(dasar, "oddsT1"));
        Click(dasar.gameObject, "toogleType1");
        Assert.True(dasar.Find("toogleType1/Image").gameObject.activeSelf);
        Root.OnClcikBtnNum(5);
        // 5 x 1000 less the 10 % discount; the payout adds the win at 0.95
        Assert.Equal(StringUtils.FormatBalanceStr(4500), Shown(root.transform, PayBar + "TextPay"));
        Assert.Equal(StringUtils.FormatBalanceStr(9250), Shown(root.transform, PayBar + "TextPayOut"));
        Root.OnClickConfim();
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 4500), 10f));
        Assert.Equal(1, Logged("\\u0022betType\\u0022:704"));
    }

    [Fact]
    public void AQuickBetHoldsOneChoiceAtATimeAndAnAmountOutOfLimitsIsNotSent()
    {
        Transform quick = QuickBets();
        // the first row's choice holds on the first click (the first row was cleared under it)
        Transform fifty = quick.Find("objItem0"), kembang = quick.Find("objItem11");
        Click(fifty.gameObject, "toogleType2");
        Assert.True(fifty.Find("toogleType2/Image").gameObject.activeSelf);
        Assert.Equal(0.95f, fifty.GetComponent<Game16Item1>().GetLostOdds());
        // a choice on another row clears it; the same choice again takes it back
        Click(kembang.gameObject, "toogleType1");
        Assert.False(fifty.Find("toogleType2/Image").gameObject.activeSelf);
        Assert.Equal(1008, kembang.GetComponent<Game16Item5>().GetBetType());
        Click(kembang.gameObject, "toogleType1");
        Assert.Equal(0, kembang.GetComponent<Game16Item5>().GetBetType());
        Click(kembang.gameObject, "toogleType0");
        // 1 counts 1000, under the room's 2000; 101 counts 101000, over its 100000
        Root.OnClcikBtnNum(1);
        Root.OnClickConfim();
        Root.OnClcikBtnNum(0);
        Root.OnClcikBtnNum(1);
        Root.OnClickConfim();
        Assert.Equal(2, Logged("OpenTipsPage:The bet Number must be >= 2000 and <= 100000"));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
        // the mask over the page takes back the choice and the amount
        Click(root, "RootV/GamePage/ImageMask");
        Assert.Equal(0, kembang.GetComponent<Game16Item5>().GetBetType());
        Assert.Equal("", Shown(root.transform, PayBar + "TextPay"));
    }

    [Fact]
    public void TheLiveDrawsShowSingaporesVideoAndSydneysDrawTime()
    {
        OpenMarkets();
        Click(market.gameObject, "openVideoS");
        Assert.True(market.transform.Find("videoObjS").gameObject.activeSelf);
        // the video page's tabs (its buttons call StartVidio with their index)
        market.StartVidio(0);
        UILotteryLiveStream live = market.transform.Find("m_LiveStreamS").GetComponent<UILotteryLiveStream>();
        Assert.True(live.IsPlaying());
        Assert.Equal("rtmp://127.0.0.1/live/1", live.GetLiveUrl());
        Assert.True(market.transform.Find("titleIndoS").gameObject.activeSelf);
        market.StartVidio(1);
        Assert.True(market.transform.Find("china4DimagS").gameObject.activeSelf);
        Assert.Equal("13:50", market.transform.Find("china4DimagS").GetChild(0).GetComponent<Text>().text);
        market.CloseVideo();
        Assert.False(live.IsPlaying());
        Assert.False(market.transform.Find("videoObjS").gameObject.activeSelf);

        // in the room its own live page opens and closes
        Click(market.gameObject, "countryBtn2");
        LoadTable();
        Click(root, "openVideoS");
        Assert.True(root.transform.Find("videoObjS").gameObject.activeSelf);
        Click(root, "closeVideoS");
        Assert.False(root.transform.Find("videoObjS").gameObject.activeSelf);
    }

    [Fact]
    public void TheMarketsShortcutsOpenTheBankTheMailTheTransactionsTheRulesAndTurnTheLayout()
    {
        OpenMarkets();
        Click(market.gameObject, "cashierS");
        Assert.True(TopPageIs(UIManager.S_BANK_VERTICAL));
        // from a game the bank offers no withdrawal
        Assert.False(UIManager.GetCurTopPage().transform.Find("m_BankTabsV/1").gameObject.activeSelf);
        Click(market.gameObject, "mailS");
        Assert.True(TopPageIs(UIManager.S_MAIlPAGE_VERTICAL));
        Assert.Equal(1, Logged("{\"cmd\":" + (int)S2C_MSG_CMD.CMD_QUERY_MAIL));
        Click(market.gameObject, "transactionS");
        // the record page asks for today's records, waiting for the answer
        Assert.Equal(1, Logged("{\"cmd\":" + (int)S2C_MSG_CMD.CMD_QUERY_DETAIL_RECORD));
        Assert.True(Until(() => TopPageIs(UIManager.S_BANKRECVORD), 5f));
        Click(market.gameObject, "rulesS");
        Assert.True(TopPageIs(UIManager.S_LOTTERY_GAMEGUIDE));
        Click(market.gameObject, "settingS");
        Assert.Equal(1, PlayerPrefs.GetInt("Screen"));
        Click(market.gameObject, "settingS");
        Assert.Equal(2, PlayerPrefs.GetInt("Screen"));
    }

    /// A game-40 message from the server, as the network receives it.
    static void Receive(int subcmd, string privatedata) =>
        typeof(Network).GetMethod("bzc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {
            "{\"cmd\":31,\"gameid\":\"40\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + System.Text.Json.JsonSerializer.Serialize(privatedata) + "}}" });

    [Fact]
    public void ABetAnswerOutOfSequenceAsksTheGameAgainAndOneForAnotherPlayerIsNotShown()
    {
        EnterTable();
        string shown = Coin;
        string me = LoginManager.GetInstance().GetAccountBaseInfo().id;
        Receive(1, "{\"logicSeq\":99,\"playerid\":\"" + me + "\",\"isOk\":true,\"error\":\"\",\"totalJetton\":1}");
        Assert.Equal(1, Logged("{\"cmd\":51"));
        Assert.Equal(shown, Coin);
        Receive(1, "{\"logicSeq\":0,\"playerid\":\"" + me + "0\",\"isOk\":true,\"error\":\"\",\"totalJetton\":1}");
        Assert.Equal(1, Logged("{\"cmd\":51"));
        Assert.Equal(shown, Coin);
    }

    [Fact]
    public void ConfirmingNoRowsAsksToCheckTheDetailAndSendsNothing()
    {
        EnterTable();
        Root.OnClickConfim();
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        Assert.Equal("Please check again the detail ", box.transform.Find("mContentText").GetComponent<Text>().text);
        box.transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    // a 50-50 row: its choice (0 or 1) and its amount keyed on the keypad
    void KeyFiftyFifty(Transform row, int choice, int amount)
    {
        Click(row.gameObject, "toogleType" + choice);
        Click(row.gameObject, "payBet");
        Root.OnClcikBtnNum(amount);
    }

    [Fact]
    public void The5050RowsAddUpTheirAmountsDiscountsAndSubtotalsAndAreSentAndPaid()
    {
        EnterTable();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        // the 50-50 kind: after the quick bets, the three 4D/3D/2D kinds and the rooms 3 to 9
        root.transform.Find("dropDownS").GetComponent<Dropdown>().value = 11;
        Frames(2);
        Transform panel = root.transform.Find("gameMiddleS").GetComponentInChildren<Game1250>().transform;
        Assert.Equal("0.95", Shown(panel, "objItem0/txtOdds1"));
        KeyFiftyFifty(panel.Find("objItem0"), 0, 3);
        Assert.Equal(StringUtils.FormatBalanceStr(2700), Shown(panel, "objItem0/txtSubtotal"));
        KeyFiftyFifty(panel.Find("objItem4"), 1, 5);
        Assert.Equal(StringUtils.FormatBalanceStr(8000), Shown(panel, "objAllMoney/TextNum"));
        Assert.Equal(StringUtils.FormatBalanceStr(800), Shown(panel, "objAllMoney/TextDis"));
        Assert.Equal(StringUtils.FormatBalanceStr(7200), Shown(panel, "objAllMoney/TextSubtotal"));
        Confirm();
        Assert.Equal(1, Logged("\\u0022betType\\u0022:803"));
        Assert.Equal(1, Logged("\\u0022betType\\u0022:802"));
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 7200), 5f));
    }

    [Fact]
    public void ARowsAmountTakesNoLeadingZeroAndAtMostFiveDigits()
    {
        Game1 panel = EnterTable();
        KeyRow(panel, 0, new[] { 1, 2, 3, 4 }, "0123456");
        Assert.Equal("12345", Shown(panel.transform.Find("objItem0"), "payBet/TextNum"));
    }

    [Fact]
    public void A5050RowNeedsAChoiceAndAnAmountInLimits()
    {
        EnterTable();
        root.transform.Find("dropDownS").GetComponent<Dropdown>().value = 11;
        Frames(2);
        Transform row = root.transform.Find("gameMiddleS").GetComponentInChildren<Game1250>().transform.Find("objItem1");
        Click(row.gameObject, "payBet");
        Root.OnClcikBtnNum(3);
        Root.OnClickConfim();
        Assert.Equal(1, Logged("OpenTipsPage:Line 2 has the wrong type"));
        Click(row.gameObject, "toogleType0");
        Click(row.gameObject, "payBet");
        Root.OnClcikBtnNum(-1);
        Root.OnClcikBtnNum(1);
        Root.OnClickConfim();
        Assert.Equal(1, Logged("OpenTipsPage:The bet Number must be >= 2000 and <= 100000 in row2"));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    // The Colok row item (Game15Item): no panel in the build holds it, so the test does the panel's part: the item on its
    // own object in the room, its four position dropdowns given the prefab's options (KEPALA, EKOR, AS, KOP, then GUESS),
    // its bet button named as the prefab names it ("ButtonBet": the item tells the amount button by that name), the odds
    // hook counted, and the item cleared as the panel opens it.
    Game15Item colok;
    Dropdown[] positions;
    Transform colokPay;
    int oddsAsked;

    Game15Item Colok()
    {
        EnterTable();
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game40/Game15Item"));
        colok = go.GetComponent<Game15Item>();
        colok.writeOdds = () => oddsAsked++;
        positions = new Dropdown[4];
        for (int i = 0; i < 4; i++)
        {
            positions[i] = go.transform.Find("typeObj" + i).GetComponent<Dropdown>();
            positions[i].AddOptions(new System.Collections.Generic.List<string> { "", "", "", "", "" });
        }
        colokPay = go.transform.Find("payBet");
        colokPay.name = "ButtonBet";
        colok.ClearCurSelectInfo();
        Frames(1);
        oddsAsked = 0;
        return colok;
    }

    static bool On(Transform t, string path) => t.Find(path).gameObject.activeSelf;
    static bool Enabled(Transform t, string path) => t.Find(path).GetComponent<Text>().enabled;

    [Fact]
    public void AColokRowTakesTwoPositionsAndAnAmountAndBuildsItsDiscountedBet()
    {
        Game15Item item = Colok();
        Transform t = item.transform;
        Assert.Equal(new[] { "KEPALA", "EKOR", "AS", "KOP", "" }, positions[0].options.ConvertAll(o => o.text).ToArray());
        Assert.Equal("GUESS", Shown(positions[3].transform, "ImageGuess/Text"));
        item.SetCurItemIndex(2);
        Assert.Equal("3.", Shown(t, "TextTitle"));
        item.SetDisCountInfo(new LotteryProto.roomDisc { disc_normal = 1500 });
        item.SetMultiple(1000);

        // EKOR on the first dropdown, KOP on the third; the panel is asked for the pair's odds
        positions[0].value = 1;
        positions[2].value = 3;
        Assert.Equal(2, item.GetCurSelectCount());
        Assert.Equal(2, oddsAsked);
        item.SetOdds(95000);
        Assert.Equal("9.5", Shown(t, "txtOdds"));
        Assert.Equal(25, t.Find("txtOdds").GetComponent<Text>().fontSize);

        // 25 on the bet button: 25 x 1000 less 15 %
        colokPay.GetComponent<Button>().onClick.Invoke();
        item.SetCurBetNum(2);
        item.SetCurBetNum(5);
        Assert.Equal("25", Shown(colokPay, "TextNum"));
        Assert.Equal(StringUtils.FormatBalanceStr(3750), Shown(t, "txtDiscount"));
        Assert.Equal(StringUtils.FormatBalanceStr(21250), Shown(t, "txtSubtotal"));
        Assert.True(Enabled(t, "TextDis") && Enabled(t, "TextSubtotal"));
        Assert.Equal(25000, item.GetCurCost());
        Assert.Equal(21250, item.GetCurRealCost());
        Assert.Equal(3750, item.GetCurDeductMoney());

        // the bet: each position's type is 2001 + 4 x the position + the option; the amount with the multiple
        LotteryProto.oneBet bet = item.GetCurChangeData();
        Assert.Equal(2002, bet.betType);
        Assert.Equal(2012, bet.betType_2);
        Assert.Equal("0", bet.betNumber);
        Assert.Equal(25000, bet.betJetton);
        Assert.Equal(Root.curCountryId, bet.countryType);
        Assert.Equal(Root.speace4D, bet.roomType);
    }

    [Fact]
    public void AColokRowHoldsTwoPositionsAtMostMaskingTheOthersAndGuessTakesOneBack()
    {
        Game15Item item = Colok();
        Transform t = item.transform;
        item.SetDisCountInfo(new LotteryProto.roomDisc { disc_normal = 1000 });
        item.SetMultiple(1000);
        colokPay.GetComponent<Button>().onClick.Invoke();
        item.SetCurBetNum(4);
        // with one position there are no odds and no discount shown
        positions[1].value = 0;
        Assert.False(On(positions[1].transform, "ImageGuess"));
        Assert.Equal("-", Shown(t, "txtOdds"));
        Assert.Equal(80, t.Find("txtOdds").GetComponent<Text>().fontSize);
        Assert.False(Enabled(t, "TextDis"));
        Assert.True(Enabled(t, "TextDis/Texth"));
        // the second position shows the discount on the amount and masks the other two
        positions[3].value = 2;
        Assert.True(Enabled(t, "TextDis"));
        Assert.Equal(StringUtils.FormatBalanceStr(400), Shown(t, "txtDiscount"));
        foreach (int i in new[] { 0, 2 })
        {
            Assert.True(On(positions[i].transform, "ImageMask"));
            Assert.False(positions[i].enabled);
        }
        Assert.False(On(positions[3].transform, "ImageMask"));
        Assert.True(positions[3].enabled);
        // another option on a chosen position changes its type only
        positions[3].value = 1;
        Assert.Equal(2, item.GetCurSelectCount());
        Assert.Equal(2005, item.GetCurChangeData().betType);
        Assert.Equal(2014, item.GetCurChangeData().betType_2);
        // GUESS takes a position back: the masks lift, the odds and the discount go
        item.SetOdds(95000);
        positions[1].value = 4;
        Assert.Equal(1, item.GetCurSelectCount());
        Assert.True(On(positions[1].transform, "ImageGuess"));
        Assert.All(positions, p => Assert.False(On(p.transform, "ImageMask")));
        Assert.All(positions, p => Assert.True(p.enabled));
        Assert.Equal("-", Shown(t, "txtOdds"));
        Assert.False(Enabled(t, "TextDis"));
        // the bet names the positions in the order they were chosen
        positions[0].value = 2;
        Assert.Equal(2014, item.GetCurChangeData().betType);
        Assert.Equal(2003, item.GetCurChangeData().betType_2);
    }

    [Fact]
    public void AColokAmountTakesNoLeadingZeroAtMostFiveDigitsAndFlashesWhileEmpty()
    {
        Game15Item item = Colok();
        item.SetMultiple(1000);
        item.SetDisCountInfo(new LotteryProto.roomDisc { disc_normal = 1000 });
        colokPay.GetComponent<Button>().onClick.Invoke();
        Assert.True(On(colokPay, "ImageBg"));
        Assert.False(On(colokPay, "Texth"));
        Assert.False(On(colokPay, "TextNum"));
        // the empty amount flashes: 0.7 s shown, 0.7 s hidden
        Assert.True(On(colokPay, "TextS"));
        Frames(25);
        Assert.False(On(colokPay, "TextS"));
        Frames(21);
        Assert.True(On(colokPay, "TextS"));

        foreach (int d in new[] { 0, 1, 2, 3, 4, 5, 6 }) item.SetCurBetNum(d);
        Assert.Equal("12345", Shown(colokPay, "TextNum"));
        Assert.False(On(colokPay, "TextS"));
        Assert.Equal(12345000, item.GetCurCost());
        item.SetCurBetNum(-1);
        Assert.Equal("1234", Shown(colokPay, "TextNum"));
        Assert.Equal(StringUtils.FormatBalanceStr(123400), Shown(item.transform, "txtDiscount"));
        // deleted to empty: no amount, no discount, the flash again
        for (int i = 0; i < 5; i++) item.SetCurBetNum(-1);
        Assert.Equal(0, item.GetCurCost());
        Assert.False(On(colokPay, "TextNum"));
        Assert.False(Enabled(item.transform, "TextDis"));
        Frames(25);
        Assert.False(On(colokPay, "TextS"));
        Frames(21);
        Assert.True(On(colokPay, "TextS"));
        // confirmed empty, the button shows its hint and stops flashing
        item.SureCurBetBtn();
        Assert.False(On(colokPay, "ImageBg"));
        Assert.False(On(colokPay, "TextS"));
        Assert.True(On(colokPay, "Texth"));
        Frames(50);
        Assert.False(On(colokPay, "TextS"));
    }

    [Fact]
    public void AColokRowWithoutADiscountHidesItAndCostsTheFullAmount()
    {
        Game15Item item = Colok();
        item.SetMultiple(1000);
        item.SetDisCountInfo(new LotteryProto.roomDisc { disc_normal = 0 });
        positions[0].value = 0;
        positions[1].value = 0;
        colokPay.GetComponent<Button>().onClick.Invoke();
        item.SetCurBetNum(3);
        Assert.False(Enabled(item.transform, "TextDis"));
        Assert.False(Enabled(item.transform, "TextSubtotal"));
        Assert.True(Enabled(item.transform, "TextSubtotal/Texth"));
        Assert.Equal(3000, item.GetCurRealCost());
        Assert.Equal(0, item.GetCurDeductMoney());
    }

    [Fact]
    public void AColokBetIsForTheChosenRoomFromRoomFourOnAndForTheMarketsTypeBelow()
    {
        Game15Item item = Colok();
        item.SetMultiple(1000);
        positions[0].value = 0;
        positions[1].value = 0;
        colokPay.GetComponent<Button>().onClick.Invoke();
        item.SetCurBetNum(2);
        Dropdown kinds = root.transform.Find("dropDownS").GetComponent<Dropdown>();
        // the rooms 3 to 9 follow the quick bets and the three 4D/3D/2D kinds
        kinds.value = 4;
        Frames(2);
        Assert.Equal(3, Root.curGameId);
        Assert.Equal(Root.speace4D, item.GetCurChangeData().roomType);
        kinds.value = 5;
        Frames(2);
        Assert.Equal(4, Root.curGameId);
        Assert.Equal(4, item.GetCurChangeData().roomType);
    }

    [Fact]
    public void ClearingAColokRowTakesBackItsPositionsAmountOddsAndTotals()
    {
        Game15Item item = Colok();
        item.SetMultiple(1000);
        item.SetDisCountInfo(new LotteryProto.roomDisc { disc_normal = 1000 });
        positions[0].value = 1;
        positions[2].value = 2;
        item.SetOdds(95000);
        colokPay.GetComponent<Button>().onClick.Invoke();
        item.SetCurBetNum(7);
        item.ClearCurSelectInfo();
        Assert.Equal(0, item.GetCurSelectCount());
        Assert.Equal(0, item.GetCurCost());
        Assert.All(positions, p => Assert.Equal(4, p.value));
        Assert.All(positions, p => Assert.True(On(p.transform, "ImageGuess")));
        Assert.All(positions, p => Assert.False(On(p.transform, "ImageMask")));
        Assert.False(On(colokPay, "ImageBg"));
        Assert.False(On(colokPay, "TextNum"));
        Assert.True(On(colokPay, "Texth"));
        Assert.Equal("-", Shown(item.transform, "txtOdds"));
        Assert.False(Enabled(item.transform, "TextDis"));
        Assert.True(Enabled(item.transform, "TextDis/Texth"));
    }
}
