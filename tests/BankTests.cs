/*
 * Drives the bank pages and checks what they show and which messages go to the server. The bank is
 * opened from the domino room's store button, from the lottery markets' cashier, or from a Texas
 * seat's take-coin page. OpenBank registers a new player; RegisterAccount then gets through the
 * rules announcement and saves a bank account, which must happen before any deposit. Children are
 * found by path: Click invokes Button listeners, and Tap calls EventTriggerListener.OnPointerClick
 * for keypad digits and tabs. Text typed into a child ending in V is often read back from its
 * H-suffixed twin, so both are expected to show the same value.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BankTests : ProgramTest
{
    public override void Dispose()
    {
        // One test turns the static rule flag off; resetting it here after each test keeps it from
        // carrying over into later tests in the same process.
        LoginManager.IsBankRequireRule = true;
        base.Dispose();
    }

    static void Click(GameObject page, string button) => page.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    /// <summary>
    /// The PointerEventData is built with a null EventSystem and handed straight to the listener.
    /// </summary>
    static void Tap(GameObject page, string path) => page.transform.Find(path).GetComponent<EventTriggerListener>().OnPointerClick(new PointerEventData(null));
    /// <summary>
    /// activeSelf is the object's own flag, not whether its parents are active.
    /// </summary>
    static bool Shows(GameObject page, string part) => page.transform.Find(part).gameObject.activeSelf;
    static string TextAt(GameObject page, string path) => page.transform.Find(path).GetComponent<Text>().text;
    static void Type(GameObject page, string field, string text) => page.transform.Find(field).GetComponent<InputField>().text = text;
    static string TopText() => TextAt(UIManager.GetCurTopPage(), "mContentText");
    static void AnswerBox() => Click(UIManager.GetCurTopPage(), "mOkButton");
    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);
    /// <summary>
    /// Reads the text of a named cell in the i-th row under a content container.
    /// </summary>
    static string Row(GameObject page, string content, int i, string cell) => page.transform.Find(content).GetChild(i).Find(cell).GetComponent<Text>().text;
    static int Rows(GameObject page, string content) => page.transform.Find(content).childCount;
    /// <summary>
    /// A yyyy-MM-dd date, compared with the date field of logged requests and with the start of row
    /// times.
    /// </summary>
    static string Today => DateTime.Today.ToString("yyyy-MM-dd");

    /// A new player (registered on the login page) opens the bank by the domino room page's store button.
    static GameObject OpenBank()
    {
        AccountTests.Register();
        OpenGameTile("5");
        Frames(1);
        // Several UIRoomDuominoPage objects may exist, so the page is chosen by its name; First
        // throws if none matches. The bank is whatever page the store button puts on top.
        Click(UnityEngine.Object.FindObjectsOfType<UIRoomDuominoPage>().First(p => p.name == UIManager.S_ROOMPAGE_DUOMINO).gameObject, "mMallButton");
        return UIManager.GetCurTopPage();
    }

    /// The rule bank as a new player first sees it: its rules, then a BCA account registered.
    static GameObject OpenBankWithAccount() => RegisterAccount(OpenBank());

    internal static GameObject RegisterAccount(GameObject bank)
    {
        Assert.True(Until(() => Shows(bank, "m_AnnouncePageV"), 5f));
        Click(bank, "m_AnnounceYesButtonV");
        // The bank dropdown is pre-filled with its default entry before the account fields are
        // typed.
        Assert.True(Until(() => TextAt(bank, "m_InsertBankNameV/mCurText") == "BCA", 5f));
        Type(bank, "m_InsertAccountNameH", "Budi");
        Type(bank, "m_InsertAccountNumberV", "1234567890");
        Click(bank, "m_InsertBankSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        AnswerBox();
        // Once the confirmation box is answered, the deposit page shows the registered bank.
        Assert.True(Until(() => TextAt(bank, "m_DepositYourBankNameV") == "BCA", 5f));
        return bank;
    }

    /// Types the amount on the keypad that the amount's button opens and confirms it.
    static void EnterAmount(GameObject page, string amountButton, string digits)
    {
        Click(page, amountButton);
        Assert.True(Shows(page, "mInputNumPage"));
        // Each character taps the keypad child of that name, so only the digits 0 to 9 work; any
        // other character finds no child and throws.
        foreach (char d in digits) Tap(page, "mInputNumPage/" + d);
        Click(page, "mInputNumPage/mOkBtn");
    }

    internal static void Deposit(GameObject bank, string amount)
    {
        EnterAmount(bank, "m_DepositAmountVButton", amount);
        Click(bank, "m_DepositSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        // Deposits are limited to one click a minute, so a second Deposit on the same bank within
        // that time gets the interval box and fails here.
        Assert.Equal(Loc(LocKey.KEY_BANK_DOING_DEPOSIT_OK), TopText());
        AnswerBox();
    }

    [Fact]
    public void TheRuleBankAnnouncesItsRulesOnceAndRegistersAnAccountWithTheNumberLengthOfItsBank()
    {
        StartProgram();
        GameObject bank = OpenBank();
        Assert.True(Until(() => TextAt(bank, "m_AnnounceValueTextV") != "", 5f));
        Assert.StartsWith("Transfer the amount", TextAt(bank, "m_AnnounceValueTextH"));
        // While the rules are shown, no cmd 150 message has gone out.
        Assert.Equal(0, Logged("\"cmd\":150"));
        Click(bank, "m_AnnounceYesButtonV");
        Assert.False(Shows(bank, "m_AnnouncePageH"));
        Assert.True(Until(() => Shows(bank, "m_InsertBankPageV") && TextAt(bank, "m_InsertBankNameV/mCurText") == "BCA", 5f));
        // BRI from the bank list: its numbers have 15 digits
        Click(bank, "m_InsertBankNameV/mDropDownBtn");
        Click(bank, "m_InsertBankNameV/mListViewGo/2");
        Assert.Equal("BRI", TextAt(bank, "m_InsertBankNameH/mCurText"));
        Type(bank, "m_InsertAccountNameV", "Budi Santoso");
        // Setting InputField.text raises onValueChanged but not onEndEdit, so the end of editing
        // is raised by hand.
        bank.transform.Find("m_InsertAccountNameV").GetComponent<InputField>().onEndEdit.Invoke("Budi Santoso");
        Type(bank, "m_InsertAccountNumberV", "1234567890");
        Click(bank, "m_InsertBankSubmitV");
        // This bank's numbers need 15 digits, so the 10-digit number gets the length tip with
        // {BANKNAME} and {LENGTH} filled in.
        Assert.Equal(Loc(LocKey.KEY_BANK_INSERT_BANK_ACCNUMBER_LENGTH).Replace("{BANKNAME}", "BRI").Replace("{LENGTH}", "15"), TopText());
        // Fifteen characters that include letters get the must-be-numbers tip at the end of the
        // box text. Neither refusal sent cmd 156.
        Type(bank, "m_InsertAccountNumberV", "12345abcde12345");
        Click(bank, "m_InsertBankSubmitV");
        Assert.EndsWith(Loc(LocKey.KEY_CHECK_STRING_MUST_NUMBER), TopText());
        Assert.Equal(0, Logged("\"cmd\":156"));

        Type(bank, "m_InsertAccountNumberV", "123456789012345");
        Click(bank, "m_InsertBankSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_INSERT_BANK_OK), TopText());
        AnswerBox();
        Assert.False(Shows(bank, "m_InsertBankPageV"));
        Assert.True(Until(() => TextAt(bank, "m_DepositYourBankNameV") == "BRI", 5f));
        Assert.Equal("Budi Santoso", TextAt(bank, "m_DepositYourAccountNameH"));
        Assert.Equal("Casino Payment", TextAt(bank, "m_DepositTransToAccountNameV"));

        // the rules are announced once
        Click(bank, "m_BackButtonV");
        Frames(1);
        Click(UnityEngine.Object.FindObjectsOfType<UIRoomDuominoPage>().First(p => p.name == UIManager.S_ROOMPAGE_DUOMINO).gameObject, "mMallButton");
        bank = UIManager.GetCurTopPage();
        Assert.True(Until(() => TextAt(bank, "m_DepositYourBankNameH") == "BRI", 5f));
        // The second visit skips the announcement and still shows the saved bank.
        Assert.False(Shows(bank, "m_AnnouncePageV"));
    }

    [Fact]
    public void ADepositTypedOnTheKeypadGoesOutOnceAMinuteShowsInTheHistoryAndRaisesThePlayersChips()
    {
        StartProgram();
        GameObject bank = OpenBankWithAccount();
        // the keypad: closed, it leaves the amount; a digit deleted
        Click(bank, "m_DepositAmountVButton");
        Tap(bank, "mInputNumPage/7");
        Click(bank, "mInputNumPage/mCloseBtn");
        Assert.False(Shows(bank, "mInputNumPage"));
        // Closing the keypad discards the typed 7, so the amount stays 0.
        Assert.Equal("0", TextAt(bank, "m_DepositAmountVButton/m_DepositAmountV"));
        Click(bank, "m_DepositAmountVButton");
        foreach (char d in "250009") Tap(bank, "mInputNumPage/" + d);
        // Six digits show grouped as "250,009". Delete drops the last digit, so OK confirms 25000.
        Assert.Equal("250,009", TextAt(bank, "mInputNumPage/mNumText"));
        Click(bank, "mInputNumPage/mDeleteBtn");
        Click(bank, "mInputNumPage/mOkBtn");
        Assert.Equal(StringUtils.FormatBalanceStr(25000), TextAt(bank, "m_DepositAmountHButton/m_DepositAmountH"));

        Click(bank, "m_DepositSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_DOING_DEPOSIT_OK), TopText());
        // Exactly one request carries amount 25000 and today's date.
        Assert.Equal(1, Logged("\"amount\":25000,\"date\":\"" + Today + "\""));
        Assert.True(Until(() => Shows(bank, "m_HistoryPageV") && Rows(bank, "m_HistoryItemContentV") == 1, 5f));
        Assert.Equal("Deposit", Row(bank, "m_HistoryItemContentV", 0, "depositWithdraw"));
        Assert.Equal("25000", Row(bank, "m_HistoryItemContentH", 0, "amount"));
        Assert.Equal("Success", Row(bank, "m_HistoryItemContentV", 0, "status"));
        Assert.StartsWith(Today, Row(bank, "m_HistoryItemContentV", 0, "time"));
        AnswerBox();

        Click(bank, "m_DepositSubmitV");
        // A second submit within the minute is refused locally, and the count of cmd 157 messages
        // stays at 1.
        Assert.Equal("The interval between two clicks of the button is one minute.", TopText());
        Assert.Equal(1, Logged("\"cmd\":157"));
        AnswerBox();
        // back in the lobby the player bar shows the coins
        Click(bank, "m_BackButtonV");
        // The new player's 1,000,000 plus the 25,000 deposit shows as 1,025,000 in the lobby.
        Assert.Equal(StringUtils.FormatBalanceStr(1025000), TextAt(UILobby.GetInstance().gameObject, "mChipsText"));
    }

    [Fact]
    public void AWithdrawalAboveTheBalanceIsRefusedOneWithinIsTakenAndTheListsShowEachRecord()
    {
        StartProgram();
        GameObject bank = OpenBankWithAccount();
        Deposit(bank, "5000");
        Tap(bank, "m_BankTabsV/1");
        Assert.True(Until(() => Shows(bank, "m_WithdrawPageV") && !Shows(bank, "m_HistoryPageV"), 5f));
        // 1,000,000 plus the 5,000 deposit gives 1,005,000. The withdrawal of 1,005,001 is one
        // over this and is refused without cmd 158.
        Assert.Equal(StringUtils.FormatBalanceStr(1005000), TextAt(bank, "m_WithdrawBalanceV"));
        EnterAmount(bank, "m_WithdrawAmountVButton", "1005001");
        Click(bank, "m_WithdrawSubmitV");
        Assert.Equal(Loc(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + Loc(LocKey.KEY_BANK_WITHDRAW_BALANCE), TopText());
        Assert.Equal(0, Logged("\"cmd\":158"));

        // Clears the stored withdrawal click time, so this submit, seconds after the refused one,
        // is not held back by a one-minute interval like the deposit's.
        PlayerPrefs.DeleteKey("TIME_CLICL_WITHDRAW");
        EnterAmount(bank, "m_WithdrawAmountVButton", "3000");
        Click(bank, "m_WithdrawSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_DOING_WITHDRAW_OK), TopText());
        AnswerBox();
        // the history, newest first, and again by its refresh button
        Assert.True(Until(() => Rows(bank, "m_HistoryItemContentV") == 2, 5f));
        int asked = Logged("\"type\":3");
        Click(bank, "m_HistoryRefreshBtnV");
        // One refresh click is expected to add two "type":3 entries.
        Assert.True(Until(() => Logged("\"type\":3") == asked + 2, 5f));
        Assert.Equal("Withdraw", Row(bank, "m_HistoryItemContentV", 0, "depositWithdraw"));
        Assert.Equal("3000", Row(bank, "m_HistoryItemContentH", 0, "amount"));
        Assert.Equal("Deposit", Row(bank, "m_HistoryItemContentV", 1, "depositWithdraw"));
        Tap(bank, "m_BankTabsV/1");
        // 1,005,000 minus the 3,000 withdrawal leaves 1,002,000.
        Assert.True(Until(() => TextAt(bank, "m_WithdrawBalanceH") == StringUtils.FormatBalanceStr(1002000), 5f));

        // the deposit bonus list: the deposits with their bonus
        Click(bank, "m_DepositBonusBtnV");
        Assert.True(Shows(bank, "mDepositBonusPageV"));
        Assert.True(Until(() => Rows(bank, "m_BonusItemContentV") == 1, 5f));
        Assert.Equal("5000", Row(bank, "m_BonusItemContentV", 0, "amount"));
        // The 5,000 deposit is listed with a bonus of 0.
        Assert.Equal("0", Row(bank, "m_BonusItemContentH", 0, "bonus"));
        Assert.StartsWith(Today, Row(bank, "m_BonusItemContentV", 0, "date"));
        Click(bank, "m_BonusCloseV");
        Assert.False(Shows(bank, "mDepositBonusPageH"));
    }

    [Fact]
    public void WhereTheAppTakesNoBankRuleTheStoreButtonOpensTheBankPageItsTabsAndDepositBonus()
    {
        StartProgram();
        AccountTests.Register();
        // The flag is set after Register but before the game opens, so the store button opens the
        // plain bank page, whose children have no V or H suffix. Dispose turns the flag back on.
        LoginManager.IsBankRequireRule = false;
        OpenGameTile("5");
        Frames(1);
        Click(UnityEngine.Object.FindObjectsOfType<UIRoomDuominoPage>().First(p => p.name == UIManager.S_ROOMPAGE_DUOMINO).gameObject, "mMallButton");
        Assert.True(TopPageIs("Prefabs/UI/BankPage"));
        GameObject bank = UIManager.GetCurTopPage();
        Assert.True(Until(() => Shows(bank, "mInsertBankPage") && TextAt(bank, "mInsertBankName/mCurText") == "BCA", 5f));
        Type(bank, "mInsertAccountName", "Budi");
        Type(bank, "mInsertAccountNumber", "1234567890");
        Click(bank, "mInsertBankSubmit");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        AnswerBox();
        Assert.True(Until(() => TextAt(bank, "mDepositYourBankName") == "BCA", 5f));
        EnterAmount(bank, "mDepositAmountButton", "7000");
        Click(bank, "mDepositSubmit");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        AnswerBox();
        Assert.True(Until(() => Shows(bank, "mHistoryPage") && Rows(bank, "mHistoryItemContent") == 1, 5f));
        Assert.Equal("7000", Row(bank, "mHistoryItemContent", 0, "amount"));
        Tap(bank, "mBankTabs/1");
        // 1,000,000 plus the 7,000 deposit.
        Assert.True(Until(() => TextAt(bank, "mWithdrawBalance") == StringUtils.FormatBalanceStr(1007000), 5f));
        Click(bank, "mDepositBonusBtn");
        Assert.True(Until(() => Shows(bank, "mDepositBonusPage") && Rows(bank, "mBonusItemContent") == 1, 5f));
        Assert.Equal("7000", Row(bank, "mBonusItemContent", 0, "amount"));
        Click(bank, "mBonusClose");
        Assert.False(Shows(bank, "mDepositBonusPage"));
    }

    [Fact]
    public void TheLotteryMarketsTransactionsListTodaysRecordsAndARowsDetailAsksForItsDay()
    {
        StartProgram();
        AccountTests.Register();
        OpenGameTile("40");
        GameObject markets = UnityEngine.Object.FindObjectOfType<UILotteryPage>().gameObject;
        // from a game the bank takes deposits only
        Click(markets, "cashierS");
        GameObject bank = RegisterAccount(UIManager.GetCurTopPage());
        // Opened from the cashier, the bank hides the withdraw tab.
        Assert.False(Shows(bank, "m_BankTabsV/1"));
        Deposit(bank, "5000");
        Click(bank, "m_BackButtonV");
        Click(markets, "transactionS");
        GameObject records = UnityEngine.Object.FindObjectOfType<UIBankRecordPage>().gameObject;
        Assert.Equal(UIManager.S_BANKRECVORD, records.name);
        Assert.True(Until(() => Rows(records, "mItemContent") == 1, 5f));
        Assert.Equal("Deposit", Row(records, "mItemContent", 0, "depositWithdraw"));
        Assert.Equal("5000", Row(records, "mItemContent", 0, "amount"));
        // Opening the transactions sends one records request for action 40 and today's date.
        Assert.Equal(1, Logged("\"actionId\":40,\"date\":\"" + Today + "\""));
        Transform detail = records.transform.Find("mItemContent").GetChild(0).Find("detail");
        // The click handler is given pointerEnter set to the detail object, and a second request
        // for the same day follows.
        detail.GetComponent<UIBankRecordPageWlClick>().OnPointerClick(new PointerEventData(null) { pointerEnter = detail.gameObject });
        Assert.True(Until(() => Logged("\"actionId\":40,\"date\":\"" + Today + "\"") == 2, 5f));
        Assert.True(Until(() => Rows(records, "mItemContent") == 1, 5f));
    }

    [Fact]
    public void TakingCoinsAtATexasSeatSitsDownWithTheAmountOrOpensTheBankForMoreThanTheWallet()
    {
        SceneHolds("4", "Prefabs/Game4/UIGame4Root");
        StartProgram();
        AccountTests.Register();
        // the quick seat's largest 9-seat tables (type 4: buy-in 200,000 to 2,000,000, above the new player's 1,000,000)
        Frames(1);
        Click(UILobby.GetInstance().gameObject, "mQuickSeatButton");
        GameObject seat = UIManager.GetCurTopPage();
        // The first player-limit tab turning inactive is taken as the sign that the quick-seat
        // page has set itself up.
        Assert.True(Until(() => !seat.transform.Find("mPlayerLimitTapBar/0").gameObject.activeSelf, 5f));
        Click(seat, "mTableLimitTapBar/2");
        Click(seat, "mPlayerLimitTapBar/7");
        Click(seat, "mSearchBtn");
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        Assert.True(Until(() => UIGame4Root.GetInstance() != null, 10f));
        Frames(2);
        string room = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody().roomid;
        Click(UIGame4Root.GetInstance().gameObject, "mPlayerArray3/mSitdownButton");
        GameObject take = UIManager.GetCurTopPage();
        Assert.True(TopPageIs(UIManager.S_TAKE_COIN));
        // The sit button sends cmd 87 for seat 3 and opens the take-coin page at the full wallet
        // of 1,000,000.
        Assert.Equal(1, Logged("{\"cmd\":87,\"gameid\":\"4\",\"sitNum\":3}"));
        Assert.Equal("1,000,000", TextAt(take, "mTakeMoneyText"));
        Frames(1);

        Click(take, "mAddBtn");
        // mAddBtn steps by 10,000. 1,010,000 is above the wallet, so the button reads buy, and
        // clicking it opens the bank path page and sends cmd 98.
        Assert.Equal("1,010,000", TextAt(take, "mTakeMoneyText"));
        Assert.Equal(Loc(LocKey.KEY_TAKECOIN_BTN_BUY), TextAt(take, "mBuyBtnText"));
        Click(take, "mBuyBtn");
        Assert.True(TopPageIs(UIManager.S_NEWTAKECOINPATH));
        Assert.True(Until(() => Logged("\"cmd\":98") == 1, 5f));
        Click(UIManager.GetCurTopPage(), "m_BackButtonV");
        Click(take, "mSubBtn");
        Click(take, "mSubBtn");
        // Two subtractions give 1,010,000 - 20,000 = 990,000, which is within the wallet, so the
        // button reads add again.
        Assert.Equal("990,000", TextAt(take, "mTakeMoneyText"));
        Assert.Equal(Loc(LocKey.KEY_TAKECOIN_BTN_ADD), TextAt(take, "mBuyBtnText"));

        Click(take, "mShowInputBtn");
        foreach (char d in "300000") Tap(take, "mInputNumPage/" + d);
        Click(take, "mInputNumPage/mOkBtn");
        Assert.Equal("300,000", TextAt(take, "mTakeMoneyText"));
        Click(take, "mBuyBtn");
        // Buying with 300,000 typed on the keypad sends cmd 29 with chair 3 and takeInJetton
        // 300000.
        Assert.Equal(1, Logged("{\"cmd\":29,\"body\":{\"chair\":3,\"roomid\":\"" + room + "\",\"takeInJetton\":300000}}"));
        Frames(1);
        // The take-coin page has been destroyed; Unity's bool conversion makes a destroyed object
        // false.
        Assert.False(take);
    }
}
