using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// Game 40 (4D lottery) from the lobby's tile: the market list and the room, bets on numbers on the keypad, the winning
/// numbers and their details, the bet list, the balance and leaving.
public class Game40Tests : ProgramTest
{
    UILotteryPage market;
    GameObject root;

    /// <summary>
    /// Invoking onClick fires even on a hidden or non-interactable button, unlike the pointer click
    /// used for game 30.
    /// </summary>
    static void Click(Transform t, string path) => t.Find(path).GetComponent<Button>().onClick.Invoke();

    static string Shown(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

    // logs in and opens the lottery's market list with the lobby's tile
    void OpenMarkets()
    {
        StartProgram();
        LogIn();
        OpenGameTile("40");
        Assert.True(Until(() => (market = Object.FindObjectOfType<UILotteryPage>()) != null && market.transform.Find("countryBtnS2").gameObject.activeSelf, 10f));
    }

    // a market's button (then the type, where it offers two): the room, the host placing its root when the scene loads
    void Enter(params string[] buttons)
    {
        SceneHolds("40", "Prefabs/Game40/UIGame40Root");
        foreach (string button in buttons) Click(market.transform, button);
        Assert.True(Until(() => Object.FindObjectOfType<UIGame40Root>() != null, 10f));
        root = Object.FindObjectOfType<UIGame40Root>().gameObject;
        Frames(2);
    }

    // enters Hongkong (type A only) and opens the first kind of its list, the 4D/3D/2D rows
    Game1 EnterTable()
    {
        OpenMarkets();
        Enter("countryBtnS2");
        root.transform.Find("smallGamePageS/content").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Frames(1);
        return root.transform.Find("gameMiddleS").GetComponentInChildren<Game1>();
    }

    Transform Keys => root.transform.Find("keysObjS");

    // the keypad's digit keys, pressed and let go
    void Key(string digits)
    {
        foreach (char digit in digits)
        {
            GameObject key = Keys.Find(digit.ToString()).gameObject;
            // The event carries the key as both the pressed object and the one under the pointer,
            // so the release lands on the key that was pressed.
            var press = new PointerEventData(EventSystem.current) { pointerPress = key, pointerCurrentRaycast = new RaycastResult { gameObject = key } };
            key.GetComponent<ButtonPointerDown>().OnPointerDown(press);
            key.GetComponent<ButtonPointerDown>().OnPointerUp(press);
        }
    }

    // a row's four digits (' ' leaves one open) and its amount
    static Transform Row(Game1 panel, int row) => panel.transform.Find("objItem" + row);

    void KeyRow(Game1 panel, int row, string digits, string amount)
    {
        for (int i = 0; i < 4; i++)
        {
            if (digits[i] == ' ') continue;
            Click(Row(panel, row), "numsBtn" + i);
            Key(digits[i].ToString());
        }
        Click(Row(panel, row), "ButtonBet");
        Key(amount);
    }

    string Coin => Shown(root.transform, "myCoinS");

    void ConfirmBox() => UIManager.GetCurTopPage().transform.Find("mOkButton").GetComponent<Button>().onClick.Invoke();

    // the keypad's confirm, the box's OK, then the details page after the spinner
    void Confirm()
    {
        Click(Keys, "confirm");
        Assert.Equal(UIManager.S_MESSAGEBOX, UIManager.GetCurTopPage().name);
        ConfirmBox();
        Assert.True(Until(() => TopPageIs(UIManager.S_LOTTERY_SENDBET), 10f));
    }

    [Fact]
    public void TheMarketsListTheirCountdownOrCloseDateAndAMarketIsEntered()
    {
        OpenMarkets();
        Assert.Equal("CLOSE IN", Shown(market.transform, "countryBtnS1/Image/TextTotal"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Shown(market.transform, "countryBtnS1/Image/TextTime"));
        Assert.Equal("CLOSED", Shown(market.transform, "countryBtnS3/Image/TextTotal"));
        Assert.False(market.transform.Find("countryBtnS4").gameObject.activeSelf);

        // Singapore offers type A and B: the choice first
        Click(market.transform, "countryBtnS1");
        Assert.True(market.transform.Find("choosePageS").gameObject.activeSelf);
        Enter("typeBS");
        Assert.Equal(2, root.GetComponent<UIGame40Root>().speace4D);
        Assert.Equal(StringUtils.FormatBalanceStr(LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton), Coin);
    }

    [Fact]
    public void TheRoomsBannerShowsThePeriodAndTheDrawsDate()
    {
        OpenMarkets();
        Enter("countryBtnS2");
        ShowsPeriodAndDate(root.transform.Find("gamePageS/GameM/TitleData"));
    }

    [Fact]
    public void InTheOtherLayoutTheKindsBannersShowThePeriodAndTheDrawsDate()
    {
        OpenMarkets();
        Click(market.transform, "settingS");
        Enter("countryBtnS2");
        ShowsPeriodAndDate(root.transform.Find("gameMiddle").GetComponentInChildren<Game1>(true).transform.Find("TitleData"));
    }

    // a banner: the period's id after PERIODE:, the draw's date in its date field
    void ShowsPeriodAndDate(Transform banner)
    {
        Assert.Matches(@"^PERIODE:P\d+$", Shown(banner, "pID"));
        Assert.Equal(System.DateTime.Today.ToString("yyyy-MM-dd"), Shown(banner, "TextDate"));
    }

    [Fact]
    public void A4DRowIsConfirmedSentAndPaidThenTheDetailsShowAndTheRowsAreCleared()
    {
        Game1 panel = EnterTable();
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        KeyRow(panel, 0, "1234", "5");
        KeyRow(panel, 1, "  56", "2");
        Click(Keys, "confirm");
        ConfirmBox();
        // 5 x 1000 less the 4D discount of 66 % (the client rounds its float down), 2 x 1000 less the 2D's 29 %
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 1699 - 1420), 10f));
        Assert.True(root.transform.Find("rotaryS").gameObject.activeSelf);
        Assert.True(Until(() => TopPageIs(UIManager.S_LOTTERY_SENDBET), 5f));
        Assert.False(root.transform.Find("rotaryS").gameObject.activeSelf);
        Assert.All(new[] { 0, 1 }, row => Assert.False(Row(panel, row).Find("ButtonBet/TextNum").gameObject.activeSelf));
    }

    [Fact]
    public void ARowsDigitsMakeItsKindOddsDiscountAndSubtotal()
    {
        Game1 panel = EnterTable();
        // the last three digits: 3D at 400, 59 % off
        KeyRow(panel, 0, " 234", "2");
        Assert.Equal("3D", Shown(Row(panel, 0), "txtType"));
        Assert.Equal("400", Shown(Row(panel, 0), "txtOdds"));
        // 2 * 1000 = 2000; 59 % of that is 1180 off, leaving 820.
        Assert.Equal(StringUtils.FormatBalanceStr(1180), Shown(Row(panel, 0), "txtDiscount"));
        Assert.Equal(StringUtils.FormatBalanceStr(820), Shown(Row(panel, 0), "txtSubtotal"));
        // the last two: 2D at 70, 29 % off
        KeyRow(panel, 1, "  56", "2");
        Assert.Equal("70", Shown(Row(panel, 1), "txtOdds"));
        // 2000 less 29 % is 580 off, leaving 1420.
        Assert.Equal(StringUtils.FormatBalanceStr(580), Shown(Row(panel, 1), "txtDiscount"));
        Assert.Equal(StringUtils.FormatBalanceStr(1420), Shown(Row(panel, 1), "txtSubtotal"));
        // an amount takes no leading zero and five digits at most
        KeyRow(panel, 2, "1234", "0123456");
        // The leading 0 is dropped and only five digits are kept, so 0123456 becomes 12345.
        Assert.Equal("12345", Shown(Row(panel, 2), "ButtonBet/TextNum"));
    }

    [Fact]
    public void RowsAreCheckedBeforeSendingAgainstTheMinimumTheMaximumAndTheirBetKind()
    {
        Game1 panel = EnterTable();
        // a bet of 1 counts 1000, under the room's 2000
        KeyRow(panel, 0, "1234", "1");
        Click(Keys, "confirm");
        // This text has no space before row1, unlike the 50-50 check's "in row2". The log is
        // matched exactly, and the counts add up over the test.
        Assert.Equal(1, Logged("The bet Number must be >= 2000 and <= 100000in row1"));
        // 101 counts 101000, over the room's 100000
        Key("01");
        Click(Keys, "confirm");
        Assert.Equal(2, Logged("The bet Number must be >= 2000 and <= 100000in row1"));
        // 10 passes; the second row's digits make no 4D, 3D or 2D
        Click(Keys, "delete");
        // Only the first and third digits are keyed.
        KeyRow(panel, 1, "1 3 ", "5");
        Click(Keys, "confirm");
        Assert.Equal(1, Logged("Line 2 has the wrong type"));
        // Nothing was sent as a bet.
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    [Fact]
    public void ConfirmingNoRowsAsksToCheckTheDetailAndSendsNothing()
    {
        EnterTable();
        Click(Keys, "confirm");
        GameObject box = UIManager.GetCurTopPage();
        // The trailing space is part of the text.
        Assert.Equal("Please check again the detail ", Shown(box.transform, "mContentText"));
        ConfirmBox();
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    [Fact]
    public void TheKeypadDrawsADigitTakesItOnTheSlipDeletesAndRepeatsTheLastAmount()
    {
        Game1 panel = EnterTable();
        Transform row = Row(panel, 0);
        Click(row, "numsBtn0");
        Click(Keys, "luckly");
        Click(Keys, "AddSlip");
        // AddSlip copies the drawn digit into the slot and moves on to the next one.
        Assert.Equal(Shown(row, "numsBtn0/GameObject/txtNum"), Shown(row, "numsBtn0/TextNum"));
        Assert.True(row.Find("numsBtn1/ImageBg").gameObject.activeSelf);

        KeyRow(panel, 0, " 234", "78");
        // 78 becomes 7.
        Click(Keys, "delete");
        Assert.Equal("7", Shown(row, "ButtonBet/TextNum"));
        KeyRow(panel, 1, "  56", "3");
        // No amount can be repeated before a bet has been confirmed.
        Assert.False(Keys.Find("LastAmount").GetComponent<Button>().enabled);
        Confirm();

        // the amount last keyed, on another row's amount
        KeyRow(panel, 2, "  56", "");
        Assert.True(Keys.Find("LastAmount").GetComponent<Button>().enabled);
        Click(Keys, "LastAmount");
        Assert.Equal("3", Shown(Row(panel, 2), "ButtonBet/TextNum"));
    }

    [Fact]
    public void TheLastAmountReplacesAnAmountOfSeveralDigits()
    {
        Game1 panel = EnterTable();
        KeyRow(panel, 0, "  56", "3");
        Confirm();
        KeyRow(panel, 1, "  56", "456");
        // The whole amount 456 is replaced, not appended to.
        Click(Keys, "LastAmount");
        Assert.Equal("3", Shown(Row(panel, 1), "ButtonBet/TextNum"));
    }

    // opens a kind of the room's list by its name in the dropdown: the panel shown
    Transform Kind<T>(string name) where T : Component
    {
        // A fresh test enters the table first; a test that has already entered reuses its root.
        if (root == null) EnterTable();
        Dropdown kinds = root.transform.Find("dropDownS").GetComponent<Dropdown>();
        // Setting value fires the dropdown's onValueChanged, which swaps the panel; two frames
        // follow before the panel is read.
        kinds.value = kinds.options.FindIndex(o => o.text == name);
        Frames(2);
        return root.transform.Find("gameMiddleS").GetComponentInChildren<T>().transform;
    }

    [Fact]
    public void The2DCombinationsListTheRearOddBigNumbersAndBetThemAll()
    {
        Transform panel = Kind<Game4DDCOMBINATIONS>("2D KOMBINASI");
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Click(panel, "toogleType2");
        Click(panel, "oddEvent0");
        Click(panel, "bigSmall1");
        Click(panel, "ButtonBet");
        Key("3");
        Click(panel, "Generate");
        Assert.True(panel.Find("itemPage").gameObject.activeSelf);
        Frames(1);
        // 51, 53 ... 99: 25 numbers of 3 x 1000
        Assert.Equal(StringUtils.FormatBalanceStr(75000), Shown(panel, "mContent/allMoney/TextBet"));
        Confirm();
        Assert.Equal(1, Logged("\\u0022betNumber\\u0022:\\u002299\\u0022"));
        // Each number costs 3000 less 870 (29 %), so 25 * 2130 = 53250 comes off.
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 25 * (3000 - 870)), 5f));
    }

    [Fact]
    public void CombinationsNeedAPositionAndAnAmountInLimitsAndTheServerRefusesMoreThanTheCoins()
    {
        Transform panel = Kind<Game4DDCOMBINATIONS>("2D KOMBINASI");
        Click(panel, "ButtonBet");
        Key("1");
        Click(panel, "Generate");
        // An amount of 1 with no position chosen is refused.
        Assert.Equal(1, Logged("OpenTipsPage:has the wrong type or amount"));
        Click(panel, "toogleType0");
        // With the front chosen, the amount becomes 101, over the limit.
        Key("01");
        Click(panel, "Generate");
        Assert.Equal(2, Logged("OpenTipsPage:has the wrong type or amount"));

        // all 100 fronts at 100 x 1000 cost more than the coins
        Click(Keys, "delete");
        Key("0");
        // The amount is 100 now. The server, not the client, refuses the bet.
        Click(panel, "Generate");
        string shown = Coin;
        Click(Keys, "confirm");
        ConfirmBox();
        Assert.True(Until(() => Logged("OpenTipsPage:Not enough coins") == 1, 10f));
        // The shown coins are unchanged after the refusal.
        Assert.Equal(shown, Coin);
    }

    const string PayBar = "RootV/GamePage/KeyS/GameObjectPay/";

    [Fact]
    public void AQuickBetIsToggledItsPayAndPayoutShownAndItIsSentAndPaid()
    {
        Transform quick = Kind<Game16QuickBet>("QUICK BET");
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        // ToUpper makes the match ignore case.
        Assert.Equal("DASAR(DISC 10%)", Shown(quick, "objDasar/ImageNmaeDasar/TextSubtotal").ToUpper());
        Transform dasar = quick.Find("objItem4");
        Assert.Equal("0.95", Shown(dasar, "oddsT1"));
        Click(dasar, "toogleType1");
        Assert.True(dasar.Find("toogleType1/Image").gameObject.activeSelf);
        Key("5");
        // 5 x 1000 less the 10 % discount; the payout adds the win at 0.95
        Assert.Equal(StringUtils.FormatBalanceStr(4500), Shown(root.transform, PayBar + "TextPay"));
        Assert.Equal(StringUtils.FormatBalanceStr(9250), Shown(root.transform, PayBar + "TextPayOut"));
        Click(Keys, "confirm");
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 4500), 10f));
        Assert.Equal(1, Logged("\\u0022betType\\u0022:704"));
    }

    [Fact]
    public void AQuickBetHoldsOneChoiceAtATimeAndAnAmountOutOfLimitsIsNotSent()
    {
        Transform quick = Kind<Game16QuickBet>("QUICK BET");
        // the first row's choice holds on the first click (the first row was cleared under it)
        Transform fifty = quick.Find("objItem0"), kembang = quick.Find("objItem11");
        Click(fifty, "toogleType2");
        Assert.True(fifty.Find("toogleType2/Image").gameObject.activeSelf);
        Assert.Equal(0.95f, fifty.GetComponent<Game16Item1>().GetLostOdds());
        // a choice on another row clears it; the same choice again takes it back
        Click(kembang, "toogleType1");
        Assert.False(fifty.Find("toogleType2/Image").gameObject.activeSelf);
        Assert.Equal(1008, kembang.GetComponent<Game16Item5>().GetBetType());
        Click(kembang, "toogleType1");
        // Clicking the same choice again sets the bet type back to 0.
        Assert.Equal(0, kembang.GetComponent<Game16Item5>().GetBetType());
        Click(kembang, "toogleType0");
        // 1 counts 1000, under the room's 2000; 101 counts 101000, over its 100000
        Key("1");
        Click(Keys, "confirm");
        Key("01");
        Click(Keys, "confirm");
        Assert.Equal(2, Logged("OpenTipsPage:The bet Number must be >= 2000 and <= 100000"));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
        // the mask over the page takes back the choice and the amount
        Click(root.transform, "RootV/GamePage/ImageMask");
        Assert.Equal(0, kembang.GetComponent<Game16Item5>().GetBetType());
        Assert.Equal("", Shown(root.transform, PayBar + "TextPay"));
    }

    [Fact]
    public void TheDasarChoiceClickedAgainIsTakenBack()
    {
        Transform dasar = Kind<Game16QuickBet>("QUICK BET").Find("objItem4");
        Click(dasar, "toogleType1");
        Click(dasar, "toogleType1");
        Assert.False(dasar.Find("toogleType1/Image").gameObject.activeSelf);
    }

    // a 50-50 row: its choice (0 or 1) and its amount
    void KeyFiftyFifty(Transform row, int choice, string amount)
    {
        Click(row, "toogleType" + choice);
        Click(row, "payBet");
        Key(amount);
    }

    [Fact]
    public void The5050RowsAddUpTheirAmountsDiscountsAndSubtotalsAndAreSentAndPaid()
    {
        Transform panel = Kind<Game1250>("50-50");
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        Assert.Equal("0.95", Shown(panel, "objItem0/txtOdds1"));
        KeyFiftyFifty(panel.Find("objItem0"), 0, "3");
        // 3 * 1000 less 10 % is 2700.
        Assert.Equal(StringUtils.FormatBalanceStr(2700), Shown(panel, "objItem0/txtSubtotal"));
        KeyFiftyFifty(panel.Find("objItem4"), 1, "5");
        // The totals are 3000 + 5000 = 8000, with 10 % = 800 off, leaving 7200.
        Assert.Equal(StringUtils.FormatBalanceStr(8000), Shown(panel, "objAllMoney/TextNum"));
        Assert.Equal(StringUtils.FormatBalanceStr(800), Shown(panel, "objAllMoney/TextDis"));
        Assert.Equal(StringUtils.FormatBalanceStr(7200), Shown(panel, "objAllMoney/TextSubtotal"));
        Confirm();
        Assert.Equal(1, Logged("\\u0022betType\\u0022:803"));
        Assert.Equal(1, Logged("\\u0022betType\\u0022:802"));
        Assert.True(Until(() => Coin == StringUtils.FormatBalanceStr(before - 7200), 5f));
    }

    [Fact]
    public void A5050RowNeedsAChoiceAndAnAmountInLimits()
    {
        Transform row = Kind<Game1250>("50-50").Find("objItem1");
        Click(row, "payBet");
        Key("3");
        Click(Keys, "confirm");
        Assert.Equal(1, Logged("OpenTipsPage:Line 2 has the wrong type"));
        KeyFiftyFifty(row, 0, "");
        Click(Keys, "delete");
        Key("1");
        Click(Keys, "confirm");
        Assert.Equal(1, Logged("OpenTipsPage:The bet Number must be >= 2000 and <= 100000 in row2"));
        Assert.Equal(0, Logged("\"subcmd\":1,"));
    }

    [Fact]
    public void TheWinningNumbersListTheLastDrawsFiveAPageAndADrawsDetails()
    {
        OpenMarkets();
        Click(market.transform, "prizeNumS");
        Transform page = Object.FindObjectOfType<UIGame40LotteryNumber>().transform;
        // Two pages of draws. The second leaves its third slot empty.
        Assert.True(Until(() => Shown(page, "tableTxtS") == "1/2", 10f));
        // The latest draw is yesterday's.
        Assert.Equal(System.DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), Shown(page, "objS0/txtDate"));
        string first = Shown(page, "objS0/txtNumber");
        Assert.Matches(@"^\d{4}$", first);
        // the draw's details: its three prizes and each kind's winning number
        Click(page, "objS0/btnDetail");
        Transform details = Object.FindObjectOfType<UIGame40LotteryNumberData>().transform;
        Assert.StartsWith("Number:" + first + "/", Shown(details, "txtTitalS"));
        Assert.Equal(first, Shown(details, "objS2/txtNumber"));
        Click(details, "closeS");
        Assert.True(TopPageIs(UIManager.s_LOTTERY_NUMBAR_PAGE));

        Click(page, "nextBtnS");
        Assert.Equal("2/2", Shown(page, "tableTxtS"));
        Assert.False(page.Find("objS2").gameObject.activeSelf);
    }

    [Fact]
    public void TheBalanceIsRefreshedAndBackInTheLobbyTheBetListHoldsTheBet()
    {
        Game1 panel = EnterTable();
        KeyRow(panel, 0, "9876", "3");
        Confirm();
        // the refresh waits for the balance (sub 14)
        Click(root.transform, "refershCoinS");
        // The tips page stays until the balance answer comes.
        Assert.True(TopPageIs(UIManager.S_NETTIPSPAGE_DUOMINO));
        Assert.True(Until(() => !TopPageIs(UIManager.S_NETTIPSPAGE_DUOMINO), 10f));
        Assert.Equal(StringUtils.FormatBalanceStr(LoginManager.GetInstance().GetAccountBaseInfo().coin), Coin);

        Transform list = HongkongBets();
        // The bet is not settled yet, so its status waits.
        Assert.Equal("9876", Shown(list, "objS0/txtNumber")); // the latest first
        Assert.Equal("Waiting", Shown(list, "objS0/txtStatus"));
    }

    // out to the lobby, back to the markets and their bet list of Hongkong
    Transform HongkongBets()
    {
        Leave();
        OpenGameTile("40");
        Assert.True(Until(() => (market = Object.FindObjectOfType<UILotteryPage>()) != null && market.transform.Find("countryBtnS2").gameObject.activeSelf, 10f));
        Click(market.transform, "betListS");
        Transform list = Object.FindObjectOfType<UIGame40HisBetList>().transform;
        // the list asks for the first market's bets; Hongkong's are the second's
        list.Find("dropdownS").GetComponent<Dropdown>().value = 1;
        Assert.True(Until(() => list.Find("objS0").gameObject.activeSelf, 10f));
        return list;
    }

    long Balance => LoginManager.GetInstance().GetAccountBaseInfo().coin;

    // keys a bet and confirms it (OK on the box where one asks), until it is paid and the spinner has cleared the panel
    void Bet(System.Action keyed)
    {
        // The coin text before the bet, so the wait below is met only once this bet is paid.
        string shown = Coin;
        keyed();
        Click(Keys, "confirm");
        // The box is confirmed only when one is shown; a quick bet is sent without it.
        if (TopPageIs(UIManager.S_MESSAGEBOX)) ConfirmBox();
        // Each bet waits for the coin text to change and the spinner to clear, so the next bet
        // starts on an emptied panel.
        Assert.True(Until(() => Coin != shown && !root.transform.Find("rotaryS").gameObject.activeSelf, 10f));
    }

    [Fact]
    public void AtTheDrawTheQuickAnd5050BetsAreSettledOnTheFirstPrizeAndThePlayerOnlineGetsTheCoins()
    {
        // the markets close 20 s after the stand-in's start
        System.Environment.SetEnvironmentVariable("GAME40_CLOSE_IN", "20");
        GameServerProcess.Restart();
        System.Environment.SetEnvironmentVariable("GAME40_CLOSE_IN", null);
        Transform quick = Kind<Game16QuickBet>("QUICK BET");
        long before = LobbyManager.GetInstance().GetRoomEnterBody().memberlist[0].jetton;
        // Tengah, then Tepi; Silang, then Homo of the front 2D: 5 each (4500 paid), one of each pair wins
        foreach (var (row, choice) in new[] { ("objItem5", 0), ("objItem5", 1), ("objItem6", 0), ("objItem6", 1) })
            Bet(() => { Click(quick.Find(row), "toogleType" + choice); Click(Keys, "delete"); Key("5"); });
        // the 50-50 kind's first digit big, then small: 3 each (2700 paid)
        Transform fifty = Kind<Game1250>("50-50");
        foreach (int choice in new[] { 0, 1 }) Bet(() => KeyFiftyFifty(fifty.Find("objItem0"), choice, "3"));
        // a win pays back its cost and its amount at 0.95
        long paid = 4 * 4500 + 2 * 2700, won = 2 * (4500 + 4750) + 2700 + 2850;
        // 30 s covers the 20 s to the close plus the settling. The failure message shows the
        // balance against the amount before the wins.
        Assert.True(Until(() => Balance == before - paid + won, 30f), Balance + " " + (before - paid));
        Transform list = HongkongBets();
        Click(market.transform, "prizeNumS");
        Transform prizes = Object.FindObjectOfType<UIGame40LotteryNumber>().transform;
        prizes.Find("dropdownS").GetComponent<Dropdown>().value = 1;   // Hongkong's draws
        Assert.True(Until(() => Shown(prizes, "objS0/txtDate") == System.DateTime.Today.ToString("yyyy-MM-dd"), 10f));
        int[] d = Shown(prizes, "objS0/txtNumber").Select(c => c - '0').ToArray();
        // the latest first: small, big, Homo, Silang, Tepi
        bool[] wins = { d[0] < 5, d[0] >= 5, d[0] % 2 == d[1] % 2, d[0] % 2 != d[1] % 2, d[2] * 10 + d[3] < 25 || d[2] * 10 + d[3] > 74 };
        for (int i = 0; i < wins.Length; i++) Assert.Equal(wins[i] ? "Win" : "Lose", Shown(list, "objS" + i + "/txtStatus"));
    }

    // the room's back button: from a kind back to the list of kinds, from the list, once confirmed, out to the lobby
    void Leave()
    {
        Click(root.transform, "btnBackS");
        // The first back goes to the list of kinds with no box; only the second asks.
        Assert.True(root.transform.Find("smallGamePageS").gameObject.activeSelf);
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Click(root.transform, "btnBackS");
        Assert.Equal(UIManager.S_MESSAGEBOX, UIManager.GetCurTopPage().name);
        ConfirmBox();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    [Fact]
    public void LeavingTheRoomAsksFirstThenGoesBackToTheLobby()
    {
        EnterTable();
        Leave();
        Assert.True(Until(() => UILobby.GetInstance() != null, 10f));
    }

    [Fact]
    public void TheLiveDrawsOpenOnTheMarketsAndInTheRoom()
    {
        OpenMarkets();
        // the market list's video page opens on the first live draw
        Click(market.transform, "openVideoS");
        Assert.True(market.transform.Find("videoObjS").gameObject.activeSelf);
        UILotteryLiveStream live = market.transform.Find("m_LiveStreamS").GetComponent<UILotteryLiveStream>();
        Assert.True(live.IsPlaying());
        Assert.Equal("rtmp://127.0.0.1/live/1", live.GetLiveUrl());

        Enter("countryBtnS2");
        Click(root.transform, "openVideoS");
        Assert.True(root.transform.Find("videoObjS").gameObject.activeSelf);
        Click(root.transform, "closeVideoS");
        Assert.False(root.transform.Find("videoObjS").gameObject.activeSelf);
    }

    [Fact]
    public void TheMarketsShortcutsOpenTheBankTheMailTheTransactionsTheRulesAndTurnTheLayout()
    {
        OpenMarkets();
        Click(market.transform, "cashierS");
        Assert.True(TopPageIs(UIManager.S_BANK_VERTICAL));
        // from a game the bank offers no withdrawal
        Assert.False(UIManager.GetCurTopPage().transform.Find("m_BankTabsV/1").gameObject.activeSelf);
        Click(market.transform, "mailS");
        Assert.True(TopPageIs(UIManager.S_MAIlPAGE_VERTICAL));
        // One mail query is sent when the page opens.
        Assert.Equal(1, Logged("{\"cmd\":" + (int)S2C_MSG_CMD.CMD_QUERY_MAIL));
        Click(market.transform, "transactionS");
        // the record page asks for today's records, waiting for the answer
        Assert.Equal(1, Logged("{\"cmd\":" + (int)S2C_MSG_CMD.CMD_QUERY_DETAIL_RECORD));
        Assert.True(Until(() => TopPageIs(UIManager.S_BANKRECVORD), 5f));
        Click(market.transform, "rulesS");
        Assert.True(TopPageIs(UIManager.S_LOTTERY_GAMEGUIDE));
        Click(market.transform, "settingS");
        // Each click of settingS flips the saved Screen value, from 1 to 2 here.
        Assert.Equal(1, PlayerPrefs.GetInt("Screen"));
        Click(market.transform, "settingS");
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
        // logicSeq 99 is out of sequence for this player. One cmd 51 is sent and the coin text
        // does not change.
        Receive(1, "{\"logicSeq\":99,\"playerid\":\"" + me + "\",\"isOk\":true,\"error\":\"\",\"totalJetton\":1}");
        Assert.Equal(1, Logged("{\"cmd\":51"));
        Assert.Equal(shown, Coin);
        // The id with a 0 appended is another player's, so nothing more is sent and the coin text
        // stays.
        Receive(1, "{\"logicSeq\":0,\"playerid\":\"" + me + "0\",\"isOk\":true,\"error\":\"\",\"totalJetton\":1}");
        Assert.Equal(1, Logged("{\"cmd\":51"));
        Assert.Equal(shown, Coin);
    }
}
