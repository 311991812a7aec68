using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientProto;
using Xunit;

/// The Point game (issue 14), the domino table of game 5 on the 3D table: from the lobby into its room, the host's
/// part (the game's scene with its root), then the table through the server stand-in.
public class PointGameTests : ProgramTest
{
    RootForPointGame root;

    void EnterTable(string roomId, long takeCoin = -1)
    {
        StartProgram();
        LogIn();
        LMMonoSingleton<LobbyManager>.GetInstance().EnterGame("5", roomId, takeCoin);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        GameObject prefab = Resources.Load<GameObject>("Prefabs/PointGame/PointGameRoot");
        // the scene's second (vertical) jackpot panel is hidden in the landscape table
        prefab.transform.Find("mGame4BuyJackpot/mSyncAnotherBuyScript").gameObject.SetActive(false);
        root = Object.Instantiate(prefab).GetComponent<RootForPointGame>();
        // what the scene holds beside the arrays: the seats named by their number, the fourth domino's three marks
        for (int p = 0; p < 7; p++) root.transform.Find($"mGame4PlayerArray{p}").name = $"PlayerInfo_{p} ({p})";
        foreach (string poker in new[] { "mUIGame4PlayerPokerGame", "mUIGame4PlayerPokerWatch" })
            for (int p = 0; p < 7; p++)
                for (int i = 0; i < 3; i++) root.transform.Find($"PlayerInfo_{p} ({p})/{poker}/mOpenPokerArray3/{i}").GetComponent<Image>();
        Frames(2);
    }

    T Get<T>(string path) => root.transform.Find(path).GetComponent<T>();

    static void Click(GameObject page, string path) => page.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    static SC_CMD_ROOM_ENTER_body Room => LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();

    static int MyChair => LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();

    /// Stands up through the back page (sub 10) and sits down again through a seat's take-coin page (cmd 29); the five
    /// seats of a five-chair table are the scene's players 0, 1, 3, 4 and 6.
    void StandUpAndSit(int seat, int chair)
    {
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mStandupButton");
        Assert.True(Until(() => MyChair < 0, 5f));
        root.transform.Find($"PlayerInfo_{seat} ({seat})/mSitdownButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        Click(UIManager.GetCurTopPage(), "mBuyBtn");
        Assert.True(Until(() => MyChair == chair, 5f));
    }

    [Fact]
    public void EnteringATableShowsItsRoomStakeAndSeatedPlayersOnThe3DTable()
    {
        EnterTable("522");
        Assert.Equal(0, MyChair);
        Assert.EndsWith(" 522", Get<Text>("mTypeText").text);
        Assert.Equal("100", Get<Text>("mChipsText").text);
        RoomMember me = Room.memberlist.Single(m => m.chair == 0);
        Assert.Equal(me.name, Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_NameText").text);
        Assert.Equal(StringUtils.FormatBalanceStr(me.jetton), Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_ChipText").text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SittingDownTakesTheChipsChosenOnTheTakeCoinPageAndStartsAHand()
    {
        EnterTable("532");
        StandUpAndSit(3, 2);
        Assert.Equal(1, Logged("{\"cmd\":29,\"body\":{\"chair\":2,\"roomid\":null,\"takeInJetton\":200000}}"));
        Assert.Equal(200000, Room.memberlist.Single(m => m.chair == 2).jetton);
        Assert.False(TopPageIs(UIManager.S_TAKE_COIN));
        // the player's own seat is the bottom one
        PointGame.UIPointPlayer self = Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)");
        Assert.True(self.IsSelf);
        Assert.Equal(2, self.ChairID);
        Assert.Equal(200000, self.GetCoin());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AddingChipsUpToTheRoomsMaximumRaisesTheSeatsChipsAndThenHidesTheButton()
    {
        EnterTable("532", 150000);
        Assert.Equal(150000, Room.memberlist.Single(m => m.chair == MyChair).jetton);
        Assert.True(root.transform.Find("mAddChipsButton").gameObject.activeSelf);
        Click(root.gameObject, "mAddChipsButton");
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        Click(UIManager.GetCurTopPage(), "mBuyBtn");
        // the table's answer (sub 11) brings the seat to the room's maximum, which leaves nothing more to add
        Assert.True(Until(() => !root.transform.Find("mAddChipsButton").gameObject.activeSelf, 5f));
        Assert.Empty(EngineLoop.Errors);
    }

    bool TurnBarShown => root.transform.Find("mTurnBar").gameObject.activeSelf;

    /// The dominoes the table last dealt the player (the root's record of sub 14).
    int[] Dealt => ((DominoProto.SC_SUBS_SEND_HAND_CARD)typeof(RootForPointGame).GetField("mSendHandCard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(root))?.cardList;

    /// The player's dominoes on the 3D table: the shown ones' models.
    string[] ShownDominoes => Enumerable.Range(0, 4).Select(i => Get<MeshFilter>($"m_3DController/m_CardItems0/m_Cards{i}"))
        .Where(m => m.gameObject.activeSelf).Select(m => m.mesh?.name).ToArray();

    static string DominoModel(int domino)
    {
        int index = 0;
        for (int i = 0; i < domino / 10; i++) index += 7 - i;
        return "m_CardMesh" + (index + domino % 10 - domino / 10);
    }

    /// Checks, or calls, at the player's turn.
    void CheckOrCall()
    {
        Assert.True(Until(() => TurnBarShown, 10f));
        bool check = root.transform.Find("mTurnBar/mCheckButton").gameObject.activeSelf;
        Click(root.gameObject, check ? "mTurnBar/mCheckButton" : "mTurnBar/mCallButton");
        Assert.False(TurnBarShown);
    }

    [Fact]
    public void ThreeDominoesAreDealtToThe3DTableThenTheFourthAfterTheFirstRoundOfBets()
    {
        EnterTable("542");
        StandUpAndSit(1, 1);
        Assert.True(Until(() => Dealt?.Length == 3, 10f));
        Assert.Equal(Dealt.Select(DominoModel), ShownDominoes);
        CheckOrCall();
        Assert.True(Until(() => Dealt?.Length == 4, 10f));
        Assert.Equal(Dealt.Select(DominoModel), ShownDominoes);
        Assert.Empty(EngineLoop.Errors);
    }

    Transform FourthDomino => root.transform.Find("m_3DController/m_CardItems0/m_Cards3");

    bool FourthFaceDown => Mathf.Abs(FourthDomino.localEulerAngles.z - 180f) < 1f;

    static PointerEventData Pointer(GameObject target) => new PointerEventData(EventSystem.current) { pointerDrag = target, pointerPress = target };

    /// Plays the first round of bets until the player's fourth domino is dealt.
    void DealTheFourth(int seat, int chair)
    {
        StandUpAndSit(seat, chair);
        Assert.True(Until(() => Dealt?.Length == 3, 10f));
        CheckOrCall();
        Assert.True(Until(() => Dealt?.Length == 4, 10f));
    }

    [Fact]
    public void DoubleClickingTheFaceDownFourthDominoShowsItThroughTheServer()
    {
        EnterTable("542");
        DealTheFourth(1, 1);
        Assert.True(FourthFaceDown);
        var click = FourthDomino.GetComponent<PointGame.Point3DCardClick>();
        click.OnPointerClick(Pointer(click.gameObject));
        click.OnPointerClick(Pointer(click.gameObject));
        Assert.Equal(1, Logged("\"subcmd\":16"));
        Assert.True(Until(() => !FourthFaceDown, 5f));
        Assert.Equal(Dealt.Select(DominoModel), ShownDominoes);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BeforeTheFourthOrTooSlowClicksShowNothingButTheDominoSqueezedPastItsEdgeOpensWithOneClick()
    {
        EnterTable("542");
        StandUpAndSit(1, 1);
        Assert.True(Until(() => Dealt?.Length == 3, 10f));
        var click = FourthDomino.GetComponent<PointGame.Point3DCardClick>();
        click.OnPointerClick(Pointer(click.gameObject));
        click.OnPointerClick(Pointer(click.gameObject));
        CheckOrCall();
        Assert.True(Until(() => Dealt?.Length == 4, 10f));
        click.OnPointerClick(Pointer(click.gameObject));
        Frames(10);
        click.OnPointerClick(Pointer(click.gameObject));
        UIPointDragCard squeeze = Get<UIPointDragCard>("m_3DController/m_CardItems0/m_DragCard");
        ((IPointerClickHandler)squeeze).OnPointerClick(Pointer(squeeze.gameObject));
        Assert.Equal(0, Logged("\"subcmd\":16"));
        // the scene's drag scale on the squeeze (a prefab value)
        typeof(UIPointDragCard).GetField("m_CardMoveMultiple", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(squeeze, 0.01f);
        squeeze.OnBeginDrag(Pointer(squeeze.gameObject));
        squeeze.OnDrag(new PointerEventData(EventSystem.current) { pointerDrag = squeeze.gameObject, position = new Vector2(300f, 0f) });
        squeeze.OnEndDrag(Pointer(squeeze.gameObject));
        Frames(15);
        ((IPointerClickHandler)squeeze).OnPointerClick(Pointer(squeeze.gameObject));
        Assert.Equal(1, Logged("\"subcmd\":16"));
        Assert.True(Until(() => !FourthFaceDown, 5f));
        Assert.False(squeeze.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AtTheSettlementTheWinnerTakesThePotAndTheTableChipsFollowTheWallet()
    {
        EnterTable("532");
        long wallet = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        StandUpAndSit(3, 2);
        while (Logged("====ProcessCompCardsRes") == 0)
        {
            Assert.True(Until(() => TurnBarShown || Logged("====ProcessCompCardsRes") > 0, 20f));
            if (TurnBarShown) CheckOrCall();
        }
        PointGame.UIPointPlayer self = Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)");
        long change = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin - wallet;
        Assert.NotEqual(0, change);
        Assert.True(Until(() => self.GetCoin() == 200000 + change, 10f));
        Assert.Equal(StringUtils.FormatBalanceStr(200000 + change), Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_ChipText").text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AQuickMessageAndAnEmoteShowInBubblesAtTheSenderAndTheHistoryListsTheMoves()
    {
        EnterTable("532");
        StandUpAndSit(3, 2);
        CheckOrCall();
        Click(root.gameObject, "mChatButton");
        UIManager.GetCurTopPage().GetComponent<PointGame.UIPointChatPage>().ShortMsgItemClicked("Good luck");
        Assert.Equal(1, Logged("\"subcmd\":17,\"body\":{\"privatedata\":\"{\\u0022type\\u0022:0,\\u0022content\\u0022:\\u0022Good luck\\u0022}\"}"));
        Text text = Get<Text>("PlayerInfo_0 (0)/mTalk/mText");
        Assert.True(Until(() => text.text == "Good luck" && text.gameObject.activeInHierarchy, 5f));
        Click(root.gameObject, "mChatButton");
        UIManager.GetCurTopPage().GetComponent<PointGame.UIPointChatPage>().EmojItemClicked("mEmojAllSpriteLists3");
        Image emote = Get<Image>("PlayerInfo_0 (0)/mTalk/mEmoj");
        Assert.True(Until(() => emote.sprite?.name == "mEmojAllSpriteLists3" && emote.gameObject.activeInHierarchy, 5f));
        Assert.False(text.gameObject.activeSelf);
        Click(root.gameObject, "mHistoryButton");
        GameObject history = UIManager.GetCurTopPage();
        Assert.False(history.transform.Find("mChatRoot").gameObject.activeSelf);
        string myName = Room.memberlist.Single(m => m.chair == 2).name;
        Assert.Matches(System.Text.RegularExpressions.Regex.Escape(myName) + " (check|call \\d+)\n", history.transform.Find("mHistoryText").GetComponent<Text>().text + "\n");
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClickingAPlayersHeadShowsTheProfileAndItsCloseButtonOrASecondClickHidesIt()
    {
        EnterTable("522");
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_POINT_PROFILE, UIManager.GetCurTopPageName());
        RoomMember me = Room.memberlist.Single(m => m.chair == 0);
        Assert.Equal(me.name, page.transform.Find("mNameText").GetComponent<Text>().text);
        Assert.Equal(StringUtils.FormatBalanceStr(me.jetton), page.transform.Find("mChips").GetComponent<Text>().text);
        long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        Assert.Equal(StringUtils.FormatBalanceStr(coin - me.jetton), page.transform.Find("mChipsAll").GetComponent<Text>().text);
        Click(page, "mCloseButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_POINT_PROFILE), 2f));
        // a second click on the head hides the profile it opened
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        Assert.True(TopPageIs(UIManager.S_POINT_PROFILE));
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_POINT_PROFILE), 2f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRulesPagesTurnForwardAndBackAndTheCloseButtonClosesThem()
    {
        EnterTable("522");
        // the scene's holder of the Point game's page prefabs, with its rules page
        var pages = new GameObject("UGUIHelper").AddComponent<PointGame.UGUIHelper>();
        GameObject rulesPrefab = Resources.Load<GameObject>("Prefabs/PointGame/PointRulesPage");
        typeof(PointGame.UGUIHelper).GetField("m_PointGameRulesPagePrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pages, rulesPrefab);
        // the landscape page holds no vertical twin
        Object.DestroyImmediate(rulesPrefab.transform.Find("mAnotherRulePageForVertical").gameObject);
        GameObject page = PointGame.UGUIHelper.ShowPrefab(PointGame.UGUIHelper.GetInstance().GetRulesPagePrefab());
        Frames(1);
        string Shown() => string.Concat(Enumerable.Range(1, 4).Select(i => page.transform.Find("mPg" + i).gameObject.activeSelf ? i.ToString() : ""));
        string shown = "";
        foreach (string button in new[] { "mPage1RightBtn", "mPage2RightBtn", "mPage3RightBtn", "mPage4LeftBtn", "mPage3LeftBtn", "mPage2LeftBtn" })
        {
            Click(page, button);
            shown += Shown();
        }
        Assert.Equal("234321", shown);
        Click(page, "mCloseButton");
        Frames(1);
        Assert.True(page == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheDominoRoomListShowsTheChipSkinThePlayerKeeps()
    {
        StartProgram();
        LogIn();
        string Skin()
        {
            UILobby.GetInstance().ClickLoopItem("5");
            Frames(1);
            var skin = Object.FindObjectOfType<SpecialForUI.UISpecailChangeChipsDomino>();
            string shown = (skin.transform.Find("m_ShowLst0").gameObject.activeSelf ? "show" : "") + (skin.transform.Find("m_HideLst0").gameObject.activeSelf ? "hide" : "");
            UILobby.GetInstance().OpenLobbyPage();
            Frames(1);
            return shown;
        }
        PlayerPrefs.DeleteKey(DefConst.CHIP_OPEN_CLOSE);
        Assert.Equal("show", Skin());
        PlayerPrefs.SetInt(DefConst.CHIP_OPEN_CLOSE, 1);
        Assert.Equal("hide", Skin());
        PlayerPrefs.DeleteKey(DefConst.CHIP_OPEN_CLOSE);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LeavingAsksFirstThenGoesBackToTheLobby()
    {
        EnterTable("522");
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mLeaveButton");
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        Assert.Equal(0, Logged("\"cmd\":32"));
        Click(box, "mOkButton");
        Assert.Equal(1, Logged("{\"cmd\":32}"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CancellingTheLeaveBoxKeepsThePlayerAtTheTable()
    {
        EnterTable("522");
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mLeaveButton");
        Click(UIManager.GetCurTopPage(), "mCancelButton");
        Frames(30);
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal(0, Logged("\"cmd\":32"));
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FoldingAtTheTurnLeavesThePotToTheOtherPlayer()
    {
        EnterTable("532");
        long wallet = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        long stake = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(Room.roomInfo.fixRoomPrivate).smallStake;
        StandUpAndSit(3, 2);
        Assert.True(Until(() => TurnBarShown, 10f));
        Click(root.gameObject, "mTurnBar/mFoldButton");
        Assert.True(Until(() => Logged("====ProcessCompCardsRes") > 0, 10f));
        Assert.Equal(-stake, LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin - wallet);
        Assert.True(Until(() => Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)").GetCoin() == 200000 - stake, 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BuyingTheJackpotAtOneOfTheRoomsThreeValuesMarksIt()
    {
        EnterTable("522");
        Click(root.gameObject, "mGame4BuyJackpot/m1000Button");
        Assert.Equal(1, Logged("\"subcmd\":6,\"body\":{\"privatedata\":\"{\\u0022jackpotVal\\u0022:1000}\"}"));
        Assert.True(Until(() => !root.transform.Find("mGame4BuyJackpot/m500CheckImg").gameObject.activeSelf, 5f));
        Assert.True(root.transform.Find("mGame4BuyJackpot/m1000CheckImg").gameObject.activeSelf);
        Assert.False(root.transform.Find("mGame4BuyJackpot/m2000CheckImg").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WithCoinsUnderTheRoomsMinimumASeatOnlyTellsSo()
    {
        EnterTable("522");
        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(100);
        root.transform.Find("PlayerInfo_1 (1)/mSitdownButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_TAKE_COIN));
        Assert.Equal(0, Logged("\"cmd\":87"));
        Assert.Equal(1, Logged("OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH)));
        Assert.Empty(EngineLoop.Errors);
    }
}
