using System.Linq;
using Game6;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Game6Tests : ProgramTest
{
    UIGame6Root root;

    /// From the lobby into a seven-poker room; then the host's part: the game's scene with its root.
    void EnterMachine(string roomId = "621")
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("6", roomId, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        GameObject scene = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Game6/Game6Root"));
        root = scene.GetComponent<UIGame6Root>();
        // what the scene holds beside the arrays: the paytable's ten rows (name, value, mask), the values beside
        // the labels and the buttons' icons
        Transform t = scene.transform;
        for (int i = 0; i < 10; i++)
        {
            t.Find($"mGameChips/mJackPotRoot/{i}/Value").GetComponent<Text>();
            t.Find($"mGameChips/mJackPotRoot/{i}/Mask").GetComponent<Image>();
        }
        foreach (string label in new[] { "mTFCrditText", "mTFBetText" }) t.Find($"mGameChips/{label}/Value").GetComponent<Text>();
        foreach (string button in new[] { "mSprotButton", "mWinEffectButton" })
        {
            t.Find(button).GetComponent<Image>();
            t.Find(button + "/Icon").GetComponent<Image>();
        }
        Frames(2);
    }

    public override void Dispose()
    {
        if (CoreEntry.GetCurStateName() == "CStateGame")
        {
            Network.SendDataToNetwork("{\"cmd\":32}", false);
            Until(() => CoreEntry.GetCurStateName() == "CStateHome", 5f);
        }
        base.Dispose();
    }

    Button Click(string path)
    {
        Button b = root.transform.Find(path).GetComponent<Button>();
        b.onClick.Invoke();
        return b;
    }

    static GameObject Page(string path) => UIManager.GetCurTopPageName() == path ? UIManager.GetCurTopPage() : null;

    string Text(string path) => root.transform.Find(path).GetComponent<Text>().text;

    [Fact]
    public void BuyCreditsAndCashOut()
    {
        EnterMachine();
        long wallet = LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin;
        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Assert.NotNull(page);
        Frames(1);
        page.transform.Find("mAddOneButton").GetComponent<Button>().onClick.Invoke();
        page.transform.Find("mConfirmButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => root.PlayerTokenScore == 100, 5f));
        Wait(1f);
        Assert.Equal("100", Text("mGameChips/mTFCrditText/Value"));
        Assert.Equal(wallet - 10000, root.PlayerCash);
        Assert.Equal("CASH: " + StringUtils.FormatBalanceStr(wallet - 10000), Text("mGameChips/mCashText"));
        Assert.Equal(UIGame6Root.enGameState.Player, root.mCurGameState);

        Click("mUserBar/mCoinOutButton");
        page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        page.transform.Find("mAddOneButton").GetComponent<Button>().onClick.Invoke();
        page.transform.Find("mConfirmButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => root.PlayerTokenScore == 0, 5f));
        Assert.Equal(wallet, root.PlayerCash);
        Assert.Empty(EngineLoop.Errors);
    }

    /// Enters, then buys 100 credits through the buy page.
    void EnterAndCallIn(string roomId = "621")
    {
        EnterMachine(roomId);
        Click("mUserBar/mConvertButton");
        GameObject page = Page(UIGame6Config.S_GAME6_CHIPSPAGE);
        Frames(1);
        page.transform.Find("mAddOneButton").GetComponent<Button>().onClick.Invoke();
        page.transform.Find("mConfirmButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => root.PlayerTokenScore == 100, 5f));
        Wait(0.5f);
    }

    static string CardName(int card) => $"{(card - 1) % 16 + 1}{"DHCS"[(card - 1) / 16]}";

    Image[] Row(string poker, string images = "mCardImages") =>
        Enumerable.Range(0, 7).Select(i => root.transform.Find($"{poker}/{images}{i}").GetComponent<Image>()).ToArray();

    [Fact]
    public void ABetDealsCardsShownOnTheRowAndAFoldEndsTheRound()
    {
        EnterAndCallIn();
        Click("mUserBar/mBetButton");
        Assert.True(Until(() => root.CurCard != null && root.CurCard.Length == 3, 5f));
        Assert.Equal(90, root.PlayerTokenScore);
        Wait(1f);
        Image[] cards = Row("mCardPoker");
        Assert.Equal(root.CurCard.Select(CardName), cards.Take(3).Select(c => c.sprite.name));
        Assert.True(cards.Take(3).All(c => c.gameObject.activeSelf) && cards.Skip(3).All(c => !c.gameObject.activeSelf));

        // sport view: the sport man and number of each card
        Assert.True(root.transform.Find("mCardPokerRoot").gameObject.activeSelf);
        Click("mSprotButton");
        Assert.True(root.transform.Find("mSprotPokerRoot").gameObject.activeSelf);
        Assert.False(root.transform.Find("mCardPokerRoot").gameObject.activeSelf);
        int first = root.CurCard[0];
        Assert.Equal($"mLYMManAry{new[] { 2, 4, 1, 3 }[(first - 1) / 16]}", Row("mSprotPoker")[0].sprite.name);
        Assert.Equal($"mLYMNumAry{(first - 1) % 16 + 1}", Row("mSprotPoker", "mNumImages")[0].sprite.name);

        Click("mUserBar/mFoldButton");
        Assert.True(Until(() => root.CurCard.Length == 0, 5f));
        Assert.Equal(90, root.PlayerTokenScore);
        Assert.True(root.transform.Find("mCardPoker/mLogoObj").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EnterTheMachine()
    {
        EnterMachine();
        Assert.Equal(10, root.Blind);
        Assert.Equal(UIGame6Root.enGameState.NoPlayer, root.mCurGameState);
        Assert.Empty(EngineLoop.Errors);
    }
}
