using System;
using System.Reflection;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class BankTests : ProgramTest
{
    public override void Dispose()
    {
        LoginManager.IsBankRequireRule = true;
        base.Dispose();
    }

    static T Get<T>(object o, string field)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new ArgumentException(field);
    }

    static void Click(object page, string button) => Get<Button>(page, button).onClick.Invoke();
    static void Tap(GameObject go) => go.GetComponent<EventTriggerListener>().OnPointerClick(new PointerEventData(null));
    static bool Shows(object page, string part) => Get<GameObject>(page, part).activeSelf;
    static string TopText() => UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text;
    static string Loc(LocKey key) => LMMonoSingleton<LocManager>.GetInstance().GetText(key);
    static string Row(Transform content, int i, string cell) => content.GetChild(i).Find(cell).GetComponent<Text>().text;

    /// A new player registered on the login page's connection, which the register answer logs in to the lobby.
    static string LogInNewPlayer()
    {
        Assert.True(Until(() => UILoginPage.GetInstance() != null, 30f));
        string account = "bank" + Guid.NewGuid().ToString("N").Substring(0, 8);
        LMMonoSingleton<LoginManager>.GetInstance().RequestServerforRegister(account, "123456", "", "");
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        return account;
    }

    /// The bank's answer to a request sent meanwhile (event 21), waited for.
    static void AwaitBankResult(Action send)
    {
        bool answered = false;
        GlobalEventCallback done = (id, data) => answered = true;
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(21, done);
        send();
        Assert.True(Until(() => answered, 5f));
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(21, done);
        UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
    }

    static void RegisterAccount() => AwaitBankResult(() => LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_INSERT_BANK(
        new bankInfo { bankName = "BCA", accNumber = "1234567890", accName = "Budi" }));

    /// The host's part, as the page's prefab holds it: the tabs named by their index, each amount text in its own
    /// button, the keypad's digit buttons named by their digit.
    static void AsThePrefab(MonoBehaviour page, string[] tabArrays, params string[] amounts) => AsThePrefab(page, 0, tabArrays, amounts);

    static void AsThePrefab(MonoBehaviour page, int firstTab, string[] tabArrays, params string[] amounts)
    {
        foreach (string tabs in tabArrays)
        {
            var bar = new GameObject(tabs);
            bar.AddComponent<Image>();
            bar.transform.SetParent(page.transform);
            Button[] array = Get<Button[]>(page, tabs);
            for (int i = 0; i < array.Length; i++)
            {
                array[i].name = (firstTab + i).ToString();
                array[i].transform.SetParent(bar.transform);
            }
        }
        foreach (string amount in amounts)
        {
            Transform text = Get<Text>(page, amount).transform;
            var button = new GameObject(amount + "Button");
            button.AddComponent<Button>();
            button.transform.SetParent(text.parent);
            text.SetParent(button.transform);
        }
        UITakeCoinInputNumPage pad = Get<UITakeCoinInputNumPage>(page, "mInputNumPage");
        var digits = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            digits[i] = new GameObject(i.ToString()).AddComponent<Button>();
            digits[i].transform.SetParent(pad.transform);
        }
        pad.GetType().GetField("mNumberButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pad, digits);
    }

    /// Types the amount on the keypad that the amount's button opens and confirms it.
    static void EnterAmount(object page, string amount, string digits)
    {
        Get<Text>(page, amount).transform.parent.GetComponent<Button>().onClick.Invoke();
        UITakeCoinInputNumPage pad = Get<UITakeCoinInputNumPage>(page, "mInputNumPage");
        Assert.True(pad.gameObject.activeSelf);
        foreach (char d in digits) Tap(pad.transform.Find(d.ToString()).gameObject);
        Click(pad, "mOkBtn");
    }

    /// The bank page as the take-coin page and the room pages open it where the app takes no bank rule.
    static UIBankPage OpenBank(bool fromGame)
    {
        LoginManager.IsBankRequireRule = false;
        UIBankPage bank = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false).GetComponent<UIBankPage>();
        AsThePrefab(bank, new[] { "mBankTapArray" }, "mDepositAmount", "mWithdrawAmount");
        bank.OpenBankPage(fromGame, !fromGame, fromGame ? "room1" : "");
        return bank;
    }

    [Fact]
    public void TheBankOpensOnTheDepositPageEachTabQueriesItsTypeAndFromAGameOnlyDepositShows()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        Assert.Equal("Casino Payment", Get<Text>(bank, "mDepositTransToAccountName").text);
        Button[] tabs = Get<Button[]>(bank, "mBankTapArray");
        Tap(tabs[1].gameObject);
        Assert.True(Until(() => Shows(bank, "mWithdrawPage"), 5f));
        Assert.Equal(StringUtils.FormatBalanceStr(1000000), Get<Text>(bank, "mWithdrawBalance").text);
        Tap(tabs[2].gameObject);
        Assert.True(Until(() => Shows(bank, "mHistoryPage") && !Shows(bank, "mWithdrawPage"), 5f));
        Assert.Equal(1, Logged("\"type\":3"));

        Click(bank, "mBackButton");
        Frames(1);
        Assert.False(bank);
        UIBankPage fromGame = OpenBank(true);
        Assert.True(Until(() => Get<Text>(fromGame, "mDepositYourBankName").text == "BCA", 5f));
        Assert.False(Get<Button[]>(fromGame, "mBankTapArray")[1].gameObject.activeSelf);
        Assert.False(Get<Button[]>(fromGame, "mBankTapArray")[2].gameObject.activeSelf);
        Assert.False(Get<Button>(fromGame, "mWithdrawSubmit").gameObject.activeSelf);
        Assert.Equal(1, Logged("\"isLobby\":false,\"tbcode\":\"room1\""));
    }

    [Fact]
    public void ABankAccountIsRegisteredWithTheNumberLengthOfItsBank()
    {
        StartProgram();
        LogInNewPlayer();
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Shows(bank, "mInsertBankPage") && Get<UIDropDown>(bank, "mInsertBankName").mCurText.text == "BCA", 5f));
        Get<InputField>(bank, "mInsertAccountName").text = "Budi Santoso";
        Get<InputField>(bank, "mInsertAccountNumber").text = "12345";
        Click(bank, "mInsertBankSubmit");
        Assert.Equal(Loc(LocKey.KEY_BANK_INSERT_BANK_ACCNUMBER_LENGTH).Replace("{BANKNAME}", "BCA").Replace("{LENGTH}", "10"), TopText());
        Get<InputField>(bank, "mInsertAccountNumber").text = "12345abcde";
        Click(bank, "mInsertBankSubmit");
        Assert.EndsWith(Loc(LocKey.KEY_CHECK_STRING_MUST_NUMBER), TopText());
        Assert.Equal(0, Logged("\"cmd\":156"));

        Get<InputField>(bank, "mInsertAccountNumber").text = "1234567890";
        Click(bank, "mInsertBankSubmit");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_INSERT_BANK_OK), TopText());
        Click(UIManager.GetCurTopPage().GetComponent<UIMessageBoxPage>(), "mOkButton");
        Assert.False(Shows(bank, "mInsertBankPage"));
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        Assert.Equal("Budi Santoso", Get<Text>(bank, "mDepositYourAccountName").text);
    }

    [Fact]
    public void ADepositGoesOutOnceAMinuteAndSuccessOpensTheHistory()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        EnterAmount(bank, "mDepositAmount", "25000");
        Assert.Equal(StringUtils.FormatBalanceStr(25000), Get<Text>(bank, "mDepositAmount").text);
        Click(bank, "mDepositSubmit");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_DOING_DEPOSIT_OK), TopText());
        Assert.Equal(1, Logged("\"amount\":25000,\"date\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\""));
        Assert.True(Until(() => Shows(bank, "mHistoryPage"), 5f));
        Transform rows = Get<GameObject>(bank, "mHistoryItemContent").transform;
        Assert.Equal(1, rows.childCount);
        Assert.Equal("Deposit", Row(rows, 0, "depositWithdraw"));
        Assert.Equal("25000", Row(rows, 0, "amount"));
        Assert.Equal("Success", Row(rows, 0, "status"));
        Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), Row(rows, 0, "time"));
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);

        Click(bank, "mDepositSubmit");
        Assert.Equal("The interval between two clicks of the button is one minute.", TopText());
        Assert.Equal(1, Logged("\"cmd\":157"));
    }

    [Fact]
    public void AWithdrawalAboveTheBalanceIsRefusedOnThePageAndOneWithinItIsTakenFromTheCoins()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        Tap(Get<Button[]>(bank, "mBankTapArray")[1].gameObject);
        Assert.True(Until(() => Shows(bank, "mWithdrawPage"), 5f));
        EnterAmount(bank, "mWithdrawAmount", "1000001");
        Click(bank, "mWithdrawSubmit");
        Assert.Equal(Loc(LocKey.KEY_BANK_WITHDRAW_WITHDRAWAMOUNT) + " > " + Loc(LocKey.KEY_BANK_WITHDRAW_BALANCE), TopText());
        Assert.Equal(0, Logged("\"cmd\":158"));

        PlayerPrefs.DeleteKey("TIME_CLICL_WITHDRAW");
        EnterAmount(bank, "mWithdrawAmount", "400000");
        Click(bank, "mWithdrawSubmit");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal(Loc(LocKey.KEY_BANK_DOING_WITHDRAW_OK), TopText());
        Assert.True(Until(() => Get<GameObject>(bank, "mHistoryItemContent").transform.childCount == 1, 5f));
        Tap(Get<Button[]>(bank, "mBankTapArray")[1].gameObject);
        Assert.True(Until(() => Get<Text>(bank, "mWithdrawBalance").text == StringUtils.FormatBalanceStr(600000), 5f));
    }

    [Fact]
    public void TheHistoryAndBonusListsShowARowPerRecord()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        AwaitBankResult(() => LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_DEPOSIT(5000, "2026-01-02"));
        AwaitBankResult(() => LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_WITHDRAW(3000));
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        Click(bank, "mHistoryRefreshBtn");
        Transform rows = Get<GameObject>(bank, "mHistoryItemContent").transform;
        Assert.True(Until(() => rows.childCount == 2, 5f));
        Assert.Equal("Withdraw", Row(rows, 0, "depositWithdraw"));
        Assert.Equal("3000", Row(rows, 0, "amount"));
        Assert.Equal("Deposit", Row(rows, 1, "depositWithdraw"));

        LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_QUERY_BANK(4, true, "");
        Transform bonus = Get<GameObject>(bank, "mBonusItemContent").transform;
        Assert.True(Until(() => bonus.childCount == 1, 5f));
        Assert.Equal("5000", Row(bonus, 0, "amount"));
        Assert.Equal("0", Row(bonus, 0, "bonus"));
        Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), Row(bonus, 0, "date"));
    }

    [Fact]
    public void TheRuleBankAnnouncesItsRulesOnceThenRegistersAndDepositsInBothLayoutsWithOneRequest()
    {
        StartProgram();
        LogInNewPlayer();
        Utils.OpenBankPage(false);
        var bank = UnityEngine.Object.FindObjectOfType<UIBankPageForVertical>();
        AsThePrefab(bank, new[] { "m_BankTapArrayH", "m_BankTapArrayV" }, "m_DepositAmountH", "m_DepositAmountV");
        Assert.True(Until(() => Get<Text>(bank, "m_AnnounceValueTextV").text != "", 5f));
        Assert.StartsWith("Transfer the amount", Get<Text>(bank, "m_AnnounceValueTextH").text);
        Assert.Equal(0, Logged("\"cmd\":150"));
        Click(bank, "m_AnnounceYesButtonV");
        Assert.False(Shows(bank, "m_AnnouncePageH"));
        Assert.True(Until(() => Get<UIDropDown>(bank, "m_InsertBankNameV").mCurText.text == "BCA", 5f));
        Get<InputField>(bank, "m_InsertAccountNameV").text = "Budi";
        Get<InputField>(bank, "m_InsertAccountNameV").onEndEdit.Invoke("Budi");
        Get<InputField>(bank, "m_InsertAccountNumberV").text = "1234567890";
        Click(bank, "m_InsertBankSubmitV");
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Click(UIManager.GetCurTopPage().GetComponent<UIMessageBoxPage>(), "mOkButton");
        Assert.True(Until(() => Get<Text>(bank, "m_DepositYourBankNameV").text == "BCA", 5f));
        Assert.Equal("Budi", Get<Text>(bank, "m_DepositYourAccountNameH").text);

        EnterAmount(bank, "m_DepositAmountV", "7000");
        Assert.Equal(StringUtils.FormatBalanceStr(7000), Get<Text>(bank, "m_DepositAmountH").text);
        Click(bank, "m_DepositSubmitV");
        Assert.True(Until(() => Get<GameObject>(bank, "m_HistoryItemContentV").transform.childCount == 1, 5f));
        Assert.Equal("7000", Row(Get<GameObject>(bank, "m_HistoryItemContentH").transform, 0, "amount"));
        Assert.Equal(1, Logged("\"amount\":7000,\"date\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\""));
        Assert.Equal(1, Logged("\"cmd\":157"));

        Click(bank, "m_BackButtonV");
        Utils.OpenBankPage(false);
        bank = UnityEngine.Object.FindObjectOfType<UIBankPageForVertical>();
        Assert.True(Until(() => Get<Text>(bank, "m_DepositYourBankNameH").text == "BCA", 5f));
        Assert.Equal("", Get<Text>(bank, "m_AnnounceValueTextH").text);
    }

    [Fact]
    public void TheGartaroBankWithdrawsInBothLayoutsAndThenShowsTheHistory()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        foreach (bool vertical in new[] { false, true })
        {
            LoginManager.IsBankRequireRule = vertical;
            PlayerPrefs.DeleteAll();
            var bank = UIManager.OpenPage(UIManager.S_BANK, false).GetComponent<UIBankGartaroPage>();
            Assert.Equal(vertical, bank is UIBankGartaroPageForVertical);
            AsThePrefab(bank, 1, vertical ? new[] { "mBankTapArray", "mBankTapArrayV" } : new[] { "mBankTapArray" }, "mWithdrawAmount");
            bank.OpenBankPage(false);
            long balance = vertical ? 999000 : 1000000;
            Assert.True(Until(() => Get<Text>(bank, "mWithdrawBalance").text == StringUtils.FormatBalanceStr(balance), 5f));
            EnterAmount(bank, "mWithdrawAmount", "1000");
            Click(bank, "mWithdrawSubmit");
            Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
            Assert.Equal(Loc(LocKey.KEY_BANK_DOING_WITHDRAW_OK), TopText());
            Click(UIManager.GetCurTopPage().GetComponent<UIMessageBoxPage>(), "mOkButton");
            Transform rows = Get<GameObject>(bank, vertical ? "mHistoryItemContentV" : "mHistoryItemContent").transform;
            Assert.True(Until(() => rows.childCount == (vertical ? 2 : 1), 5f));
            Assert.Equal("Withdraw", Row(rows, 0, "depositWithdraw"));
            Assert.True(Shows(bank, "mHistoryPage"));
            Click(bank, "mBackButton");
            Frames(1);
        }
        Assert.Equal(2, Logged("\"type\":2"));
        Assert.Equal(0, Logged("\"type\":1"));
    }

    [Fact]
    public void TheKeypadTypesDeletesAndHandsTheAmountOnlyOnOk()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        UIBankPage bank = OpenBank(false);
        Assert.True(Until(() => Get<Text>(bank, "mDepositYourBankName").text == "BCA", 5f));
        UITakeCoinInputNumPage pad = Get<UITakeCoinInputNumPage>(bank, "mInputNumPage");
        Get<Text>(bank, "mDepositAmount").transform.parent.GetComponent<Button>().onClick.Invoke();
        foreach (char d in "12345") Tap(pad.transform.Find(d.ToString()).gameObject);
        Assert.Equal("12,345", Get<Text>(pad, "mNumText").text);
        Click(pad, "mDeleteBtn");
        Click(pad, "mDeleteBtn");
        Assert.Equal("123", Get<Text>(pad, "mNumText").text);
        Click(pad, "mCloseBtn");
        Assert.False(pad.gameObject.activeSelf);
        Assert.Equal("0", Get<Text>(bank, "mDepositAmount").text);

        EnterAmount(bank, "mDepositAmount", "90");
        Assert.Equal("90", Get<Text>(bank, "mDepositAmount").text);
        Assert.Equal("90", Get<Text>(pad, "mNumText").text);
    }

    static void AnswerBox() => Click(UIManager.GetCurTopPage().GetComponent<UIMessageBoxPage>(), "mOkButton");

    [Fact]
    public void TheStoreListsItsProductsAnUnpaidPurchaseFailsAndAPaidOneCreditsTheCoins()
    {
        StartProgram();
        LogInNewPlayer();
        // the store page of the reskinned apps (their S_NEWTAKECOINPATH)
        var store = UIManager.OpenPage("Prefabs/Special/StorePage", false).GetComponent<UIStorePage>();
        Transform products = Get<GameObject>(store, "m_ProductContent").transform;
        Assert.True(Until(() => products.childCount == 6, 5f));
        UIStorePageItem first = products.GetChild(0).GetComponent<UIStorePageItem>();
        Assert.Equal("100,000", Get<Text>(first, "m_ChipsValueText").text);
        Assert.Equal("8,000,000", Get<Text>(products.GetChild(5).GetComponent<UIStorePageItem>(), "m_ChipsValueText").text);

        Click(first, "m_BuyButton");
        Assert.Equal("Do you want to buy 100,000 chips ?", TopText());
        AnswerBox();
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal("Purchase failed", TopText());
        AnswerBox();
        Assert.Equal(0, Logged("\"cmd\":120"));

        StandInStore.PurchasesSucceed = true;
        Click(first, "m_BuyButton");
        AnswerBox();
        Assert.True(Until(() => TopPageIs(UIManager.S_MESSAGEBOX), 5f));
        Assert.Equal("Purchase 10,000 success.", TopText());
        Assert.Equal(1, Logged("\"productId\":\"com.alsatro.chi.new.10000gold\""));
        Assert.Equal(1010000, LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin);
    }

    [Fact]
    public void ARecordRowsClickAsksForThatDaysDetailRecord()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        AwaitBankResult(() => LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_DEPOSIT(5000, "2026-01-02"));
        var records = new System.Collections.Generic.List<SC_CMD_QUERY_DETAIL_RECORD>();
        GlobalEventCallback got = (id, data) => records.Add((SC_CMD_QUERY_DETAIL_RECORD)data);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEventListener(41, got);

        var page = UIManager.OpenPage(UIManager.S_BANKRECVORD, false).GetComponent<UIBankRecordPage>();
        var row = new GameObject("row");
        row.transform.SetParent(page.transform);
        var time = new GameObject("time").AddComponent<Text>();
        time.transform.SetParent(row.transform);
        time.text = "2025-12-31 09:30:00";
        var detail = new GameObject("detail").AddComponent<UIBankRecordPageWlClick>();
        detail.transform.SetParent(row.transform);
        page.OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType.NumberGame);
        Assert.True(Until(() => records.Count == 1, 5f));
        Assert.Single(records[0].body.trans);
        Assert.Equal("5000", records[0].body.trans[0].nominal);

        detail.OnPointerClick(new PointerEventData(null) { pointerEnter = detail.gameObject });
        Assert.True(Until(() => records.Count == 2, 5f));
        Assert.Equal("2025-12-31", records[1].body.date);
        Assert.Empty(records[1].body.trans);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEventListener(41, got);
    }

    [Fact]
    public void TakingCoinsBeforeSittingSitsDownWithTheAmountOrOpensTheBankForMoreThanTheWallet()
    {
        StartProgram();
        LogInNewPlayer();
        RegisterAccount();
        AwaitBankResult(() => LMMonoSingleton<LobbyManager>.GetInstance().SendSS_CMD_DOING_WITHDRAW(850000));
        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(150000);
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("4", "431", 0);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        // a Texas seat's sit-down button (UIGame4Player) opens the page with the room's limits
        SC_CMD_ROOM_ENTER_body room = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();
        var limits = JsonUtility.FromJson<TexaspokerProto.FixRoomTexasInfo>(room.roomInfo.fixRoomPrivate);
        var take = UIManager.OpenPage(UIManager.S_TAKE_COIN, false).GetComponent<UITakeCoinPage>();
        AsThePrefab(take, new string[0]);
        take.InitTakeCoinPage(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin, limits.minGold, limits.maxGold, room.gameid, "431", UITakeCoinPage.OPENTYPE_SITDOWN, 3);
        Assert.Equal(1, Logged("{\"cmd\":87,\"gameid\":\"4\",\"sitNum\":3}"));
        Assert.Equal("150,000", Get<Text>(take, "mTakeMoneyText").text);
        Frames(1);

        Click(take, "mAddBtn");
        Assert.Equal("151,000", Get<Text>(take, "mTakeMoneyText").text);
        Assert.Equal(Loc(LocKey.KEY_TAKECOIN_BTN_BUY), Get<Text>(take, "mBuyBtnText").text);
        Click(take, "mBuyBtn");
        Assert.True(TopPageIs(UIManager.S_NEWTAKECOINPATH));
        Assert.Equal(1, Logged("\"cmd\":98"));
        UIManager.RemovePageByName(UIManager.S_NEWTAKECOINPATH);
        Click(take, "mSubBtn");
        Click(take, "mSubBtn");
        Assert.Equal("149,000", Get<Text>(take, "mTakeMoneyText").text);
        Assert.Equal(Loc(LocKey.KEY_TAKECOIN_BTN_ADD), Get<Text>(take, "mBuyBtnText").text);

        Click(take, "mShowInputBtn");
        UITakeCoinInputNumPage pad = Get<UITakeCoinInputNumPage>(take, "mInputNumPage");
        foreach (char d in "30000") Tap(pad.transform.Find(d.ToString()).gameObject);
        Click(pad, "mOkBtn");
        Assert.Equal("30,000", Get<Text>(take, "mTakeMoneyText").text);
        Click(take, "mBuyBtn");
        Assert.Equal(1, Logged("{\"cmd\":29,\"body\":{\"chair\":3,\"roomid\":\"431\",\"takeInJetton\":30000}}"));
        Frames(1);
        Assert.False(take);
    }
}
