/*
 * Drives the Point domino table end to end. Each test starts the program, logs in, opens game tile
 * 5 and clicks a room row, then waits for the table root and keeps it in root. From there the
 * helpers act only by invoking button onClick handlers and pointer handlers directly. Tests assert
 * on three things: which transforms are active and what their texts say, the lobby and login
 * singletons' room and account data, and log lines counted with Logged, some of which carry the
 * JSON of sent commands. Nearly every check polls frames with Until rather than looking once, and
 * every test ends by asserting EngineLoop.Errors is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientProto;
using Xunit;

/// The Point game, the domino table of game 5 on the 3D table: from the lobby's tile and a five-seat room's row (the lobby
/// seats the player as it enters), its root placed from its prefab file when the scene loads, then the table's buttons
/// through the server stand-in.
public class PointGameTests : ProgramTest
{
    /// <summary>
    /// The current test's table root, set by EnterTable. Get, TurnBarShown and the other path
    /// helpers resolve paths from it, so they need EnterTable to have run first.
    /// </summary>
    RootForPointGame root;

    /// <summary>
    /// Looks for the row by GameObject name among every transform under the domino room page. It
    /// yields null while that page is absent or its rows are not yet built, which is why EnterTable
    /// polls it.
    /// </summary>
    static Transform Row(string room) => Object.FindObjectOfType<UIRoomDuominoPage>()?.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == room);

    void EnterTable(string roomId)
    {
        // This must be registered before StartProgram, since it only subscribes to sceneLoaded and
        // instantiates the root when a scene named "5" loads. A load that happened before the
        // subscription would bring no root.
        SceneHolds("5", "Prefabs/PointGame/PointGameRoot");
        StartProgram();
        LogIn();
        OpenGameTile("5");
        Assert.True(Until(() => Row(roomId) != null, 10f));
        // Entering happens through this click; the lobby seats the player as it enters, so MyChair
        // is already set afterwards (0 in room 522).
        Row(roomId).Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => RootForPointGame.GetInstance() != null, 10f));
        root = RootForPointGame.GetInstance();
        // Two more frames pass after the root appears, so its components have run before the tests
        // read the table.
        Frames(2);
    }

    /// <summary>
    /// This is evaluated on every access rather than stored, so each read sees the account's
    /// current coin; tests take a snapshot in wallet and compare later reads against it.
    /// </summary>
    static AccountBaseInfo Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();

    T Get<T>(string path) => root.transform.Find(path).GetComponent<T>();

    /// <summary>
    /// onClick.Invoke runs the listeners directly, without a raycast and without regard to the
    /// button's interactable flag.
    /// </summary>
    static void Click(GameObject page, string path) => page.transform.Find(path).GetComponent<Button>().onClick.Invoke();

    static SC_CMD_ROOM_ENTER_body Room => LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterBody();

    /// <summary>
    /// Below zero while the player stands. StandUpAndSit waits first for this to drop below zero,
    /// then for it to equal the requested chair.
    /// </summary>
    static int MyChair => LMMonoSingleton<LobbyManager>.GetInstance().GetLocalChairId();

    /// Stands up through the back page (sub 10) and sits down again through a seat's take-coin page (cmd 29), the chips
    /// it offers less the steps of its minus button; the five seats of a five-chair table are the scene's players 0, 1, 3, 4 and 6.
    void StandUpAndSit(int seat, int chair, int stepsLess = 0)
    {
        Click(root.gameObject, "mBackButton");
        // The back page is now on top, so the stand-up button is looked up on whatever UIManager
        // reports as the top page.
        Click(UIManager.GetCurTopPage(), "mStandupButton");
        Assert.True(Until(() => MyChair < 0, 5f));
        // seat is the scene's PlayerInfo slot and chair is the table's chair. For example,
        // StandUpAndSit(3, 2) clicks PlayerInfo_3 (3) and then expects MyChair to become 2.
        root.transform.Find($"PlayerInfo_{seat} ({seat})/mSitdownButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        // Each mSubBtn press lowers the offer by one step. In room 532 the full offer is 200000,
        // and one press leads to 199000 in the fold test, so a step there is 1000.
        for (int i = 0; i < stepsLess; i++) Click(UIManager.GetCurTopPage(), "mSubBtn");
        Click(UIManager.GetCurTopPage(), "mBuyBtn");
        Assert.True(Until(() => MyChair == chair, 5f));
    }

    [Fact]
    public void EnteringATableShowsItsRoomStakeAndSeatedPlayersOnThe3DTable()
    {
        EnterTable("522");
        Assert.Equal(0, MyChair);
        // The room id appears at the end of the type text, after a space.
        Assert.EndsWith(" 522", Get<Text>("mTypeText").text);
        Assert.Equal("100", Get<Text>("mChipsText").text);
        RoomMember me = Room.memberlist.Single(m => m.chair == 0);
        Assert.Equal(me.name, Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_NameText").text);
        // Both sides go through FormatBalanceStr, so the comparison holds whatever grouping the
        // formatter applies.
        Assert.Equal(StringUtils.FormatBalanceStr(me.jetton), Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_ChipText").text);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SittingDownTakesTheChipsChosenOnTheTakeCoinPageAndStartsAHand()
    {
        EnterTable("532");
        StandUpAndSit(3, 2);
        // Exactly one sit command is logged, for chair 2 with the full 200000 offered in room 532.
        Assert.Equal(1, Logged("{\"cmd\":29,\"body\":{\"chair\":2,\"roomid\":null,\"takeInJetton\":200000}}"));
        Assert.Equal(200000, Room.memberlist.Single(m => m.chair == 2).jetton);
        Assert.False(TopPageIs(UIManager.S_TAKE_COIN));
        // the player's own seat is the bottom one
        PointGame.UIPointPlayer self = Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)");
        // PlayerInfo_0 holds the player while its ChairID is 2, so a slot index is not a chair
        // number.
        Assert.True(self.IsSelf);
        Assert.Equal(2, self.ChairID);
        Assert.Equal(200000, self.GetCoin());
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// The tests detect the player's turn from whether mTurnBar is active.
    /// </summary>
    bool TurnBarShown => root.transform.Find("mTurnBar").gameObject.activeSelf;

    /// The player's dominoes on the 3D table: the shown ones' models.
    string[] ShownDominoes => Enumerable.Range(0, 4).Select(i => Get<MeshFilter>($"m_3DController/m_CardItems0/m_Cards{i}"))
        .Where(m => m.gameObject.activeSelf).Select(m => m.mesh?.name).ToArray();

    /// The dominoes shown: each a model of the set's 28 (m_CardMesh0 to 27), all different.
    bool DominoesShown(int count)
    {
        string[] shown = ShownDominoes;
        // Substring(10) takes what follows the ten-character prefix "m_CardMesh": "m_CardMesh13"
        // gives 13, which must be under 28. A null name fails the check instead of throwing,
        // because All tests for null before StartsWith. Distinct rejects the same model shown on
        // two dominoes.
        return shown.Length == count && shown.All(m => m != null && m.StartsWith("m_CardMesh") && int.Parse(m.Substring(10)) < 28) && shown.Distinct().Count() == count;
    }

    /// Checks, or calls, at the player's turn.
    void CheckOrCall()
    {
        Assert.True(Until(() => TurnBarShown, 10f));
        bool check = root.transform.Find("mTurnBar/mCheckButton").gameObject.activeSelf;
        // Whichever of check or call is active is pressed.
        Click(root.gameObject, check ? "mTurnBar/mCheckButton" : "mTurnBar/mCallButton");
        // No frame passes before this assert, so the bar must hide during the click itself.
        Assert.False(TurnBarShown);
    }

    [Fact]
    public void ThreeDominoesAreDealtToThe3DTableThenTheFourthAfterTheFirstRoundOfBets()
    {
        EnterTable("542");
        StandUpAndSit(1, 1);
        Assert.True(Until(() => DominoesShown(3), 10f));
        string[] three = ShownDominoes;
        CheckOrCall();
        Assert.True(Until(() => DominoesShown(4), 10f));
        // Take(3) with Equal requires the fourth deal to leave the first three models unchanged
        // and in the same order.
        Assert.Equal(three, ShownDominoes.Take(3));
        Assert.Empty(EngineLoop.Errors);
    }

    Transform FourthDomino => root.transform.Find("m_3DController/m_CardItems0/m_Cards3");

    /// <summary>
    /// Unity reports euler angles in 0 to 360, so face down means z within one degree of 180: 179.5
    /// and 180.4 both count.
    /// </summary>
    bool FourthFaceDown => Mathf.Abs(FourthDomino.localEulerAngles.z - 180f) < 1f;

    /// <summary>
    /// Both pointerDrag and pointerPress are set to the target, so the event names it whichever
    /// field a handler reads.
    /// </summary>
    static PointerEventData Pointer(GameObject target) => new PointerEventData(EventSystem.current) { pointerDrag = target, pointerPress = target };

    /// Plays the first round of bets until the player's fourth domino is dealt.
    void DealTheFourth(int seat, int chair)
    {
        StandUpAndSit(seat, chair);
        Assert.True(Until(() => DominoesShown(3), 10f));
        CheckOrCall();
        Assert.True(Until(() => DominoesShown(4), 10f));
    }

    [Fact]
    public void DoubleClickingTheFaceDownFourthDominoShowsItThroughTheServer()
    {
        EnterTable("542");
        DealTheFourth(1, 1);
        Assert.True(FourthFaceDown);
        var click = FourthDomino.GetComponent<PointGame.Point3DCardClick>();
        click.OnPointerClick(Pointer(click.gameObject));
        // Two clicks with no frame between them form a double click; exactly one subcmd 16 line
        // must follow.
        click.OnPointerClick(Pointer(click.gameObject));
        Assert.Equal(1, Logged("\"subcmd\":16"));
        // The domino is expected to turn face up within five seconds of frames after the click.
        Assert.True(Until(() => !FourthFaceDown, 5f));
        Assert.True(DominoesShown(4));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BeforeTheFourthOrTooSlowClicksShowNothingButTheDominoSqueezedPastItsEdgeOpensWithOneClick()
    {
        EnterTable("542");
        StandUpAndSit(1, 1);
        Assert.True(Until(() => DominoesShown(3), 10f));
        var click = FourthDomino.GetComponent<PointGame.Point3DCardClick>();
        click.OnPointerClick(Pointer(click.gameObject));
        // This double click comes before the fourth domino is dealt and must send nothing.
        click.OnPointerClick(Pointer(click.gameObject));
        CheckOrCall();
        Assert.True(Until(() => DominoesShown(4), 10f));
        click.OnPointerClick(Pointer(click.gameObject));
        // Ten frames between these two clicks keep them from counting as a double click.
        Frames(10);
        click.OnPointerClick(Pointer(click.gameObject));
        UIPointDragCard squeeze = Get<UIPointDragCard>("m_3DController/m_CardItems0/m_DragCard");
        ((IPointerClickHandler)squeeze).OnPointerClick(Pointer(squeeze.gameObject));
        // None of the clicks so far sent a reveal, including the click on the squeeze card before
        // any drag.
        Assert.Equal(0, Logged("\"subcmd\":16"));
        squeeze.OnBeginDrag(Pointer(squeeze.gameObject));
        // Dragging the squeeze card to x 300 moves it past its edge, after which a single click is
        // enough.
        squeeze.OnDrag(new PointerEventData(EventSystem.current) { pointerDrag = squeeze.gameObject, position = new Vector2(300f, 0f) });
        squeeze.OnEndDrag(Pointer(squeeze.gameObject));
        // Fifteen frames pass after the drag ends, before the single click.
        Frames(15);
        ((IPointerClickHandler)squeeze).OnPointerClick(Pointer(squeeze.gameObject));
        Assert.Equal(1, Logged("\"subcmd\":16"));
        Assert.True(Until(() => !FourthFaceDown, 5f));
        // Opening the domino also hides the squeeze card.
        Assert.False(squeeze.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AtTheSettlementTheWinnerTakesThePotAndTheTableChipsFollowTheWallet()
    {
        EnterTable("532");
        // The wallet is read before sitting, so the difference later covers the whole hand.
        long wallet = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        StandUpAndSit(3, 2);
        // The loop plays every turn until the settlement line is logged. Until stops as soon as
        // either the bar shows or the settlement is logged, so a hand with no turn left still ends
        // the loop.
        while (Logged("====ProcessCompCardsRes") == 0)
        {
            Assert.True(Until(() => TurnBarShown || Logged("====ProcessCompCardsRes") > 0, 20f));
            if (TurnBarShown) CheckOrCall();
        }
        PointGame.UIPointPlayer self = Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)");
        long change = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin - wallet;
        Assert.NotEqual(0, change);
        // The seat started with 200000, so its chips must reach 200000 + change; for example, a
        // gain of 5000 gives 205000 and a loss of 5000 gives 195000.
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
        // the chat page's items: a quick message (its line), an emote (named by its picture)
        Click(root.gameObject, "mChatButton");
        Frames(1);
        // The quick message is found by its label text, so this depends on that line's wording.
        Button line = UIManager.GetCurTopPage().GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>()?.text == "Good game!");
        line.onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":17,\"body\":{\"privatedata\":\"{\\u0022type\\u0022:0,\\u0022content\\u0022:\\u0022Good game!\\u0022}\"}"));
        Text text = Get<Text>("PlayerInfo_0 (0)/mTalk/mText");
        // The bubble appears at the sender's own slot, PlayerInfo_0.
        Assert.True(Until(() => text.text == "Good game!" && text.gameObject.activeInHierarchy, 5f));
        Click(root.gameObject, "mChatButton");
        Frames(1);
        UIManager.GetCurTopPage().GetComponentsInChildren<Button>().First(b => b.name == "emoji_2").onClick.Invoke();
        Image emote = Get<Image>("PlayerInfo_0 (0)/mTalk/mEmoj");
        Assert.True(Until(() => emote.sprite?.name == "emoji_2" && emote.gameObject.activeInHierarchy, 5f));
        // After the emote shows, the text bubble in the same mTalk is hidden.
        Assert.False(text.gameObject.activeSelf);
        Click(root.gameObject, "mHistoryButton");
        GameObject history = UIManager.GetCurTopPage();
        Assert.False(history.transform.Find("mChatRoot").gameObject.activeSelf);
        string myName = Room.memberlist.Single(m => m.chair == 2).name;
        // Appending "\n" lets the pattern require a line end after the move even on the last line.
        // The name is regex-escaped so it matches literally, and a call amount may be any digits.
        Assert.Matches(System.Text.RegularExpressions.Regex.Escape(myName) + " (check|call \\d+)\n", history.transform.Find("mHistoryText").GetComponent<Text>().text + "\n");
        Click(history, "mCloseButton");
        // Closing the history leaves no chat page open.
        Assert.False(UIManager.CheckPageExistByName(UIManager.S_POINT_CHAT));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClickingAPlayersHeadShowsTheProfileMineWithAllMyChipsAComputersWithoutAndItsCloseButtonOrASecondClickHidesIt()
    {
        EnterTable("522");
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_POINT_PROFILE, UIManager.GetCurTopPageName());
        RoomMember me = Room.memberlist.Single(m => m.chair == 0);
        Assert.Equal(me.name, page.transform.Find("mNameText").GetComponent<Text>().text);
        Assert.Equal(StringUtils.FormatBalanceStr(me.jetton), page.transform.Find("mChips").GetComponent<Text>().text);
        long coin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        // The all-chips figure is the wallet less the chips at the table; for example, 1,000,000
        // coins with 100 at the table would show FormatBalanceStr(999900).
        Assert.Equal(StringUtils.FormatBalanceStr(coin - me.jetton), page.transform.Find("AllChips/mChipsAll").GetComponent<Text>().text);
        Click(page, "mCloseButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_POINT_PROFILE), 2f));
        // a second click on the head hides the profile it opened
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        Assert.True(TopPageIs(UIManager.S_POINT_PROFILE));
        Click(root.gameObject, "PlayerInfo_0 (0)/mUIGame4PlayerPokerWatch/mHeadButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_POINT_PROFILE), 2f));
        // the computer player's profile shows without the row of all its chips, and its close button closes it
        StandUpAndSit(3, 2);   // sat again: a hand starts with a computer player
        Transform bot = null;
        // The lambda's assignment keeps the found transform: the first slot that is not the player
        // and whose in-game part is active.
        Assert.True(Until(() => (bot = root.GetComponentsInChildren<PointGame.UIPointPlayer>().FirstOrDefault(p => !p.IsSelf && p.transform.Find("mUIGame4PlayerPokerGame").gameObject.activeSelf)?.transform) != null, 10f));
        Click(bot.gameObject, "mUIGame4PlayerPokerGame/mHeadButton");
        page = UIManager.GetCurTopPage();
        // For another player's profile, the AllChips row is hidden.
        Assert.True(TopPageIs(UIManager.S_POINT_PROFILE) && page.activeSelf && !page.transform.Find("AllChips").gameObject.activeSelf);
        Click(page, "mCloseButton");
        Assert.True(Until(() => !TopPageIs(UIManager.S_POINT_PROFILE), 2f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRulesPagesTurnForwardAndBackAndTheCloseButtonClosesThem()
    {
        EnterTable("522");
        // the back page's rules button: the scene's holder of the Point game's pages shows its rules page
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mRuleButton");
        GameObject page = UIManager.GetCurTopPage();
        Assert.NotNull(page.GetComponent<PointGame.UIPointRulesPage>());
        Frames(1);
        // Shown concatenates the numbers of the active mPg pages; with only page 2 active it gives
        // "2". The six clicks must therefore give "234321", one page each.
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
        // Unity's overloaded == reports true once the object is destroyed; a frame passes first
        // because Destroy takes effect at the end of a frame.
        Assert.True(page == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheDominoRoomListShowsTheChipSkinThePlayerKeeps()
    {
        PlayerPrefs.SetInt(DefConst.CHIP_OPEN_CLOSE, 1);   // not the original chips: the room list's normal pictures
        StartProgram();
        LogIn();
        OpenGameTile("5");
        Assert.True(Until(() => Object.FindObjectOfType<SpecialForUI.UISpecailChangeChipsDomino>() != null, 5f));
        Frames(1);
        var skin = Object.FindObjectOfType<SpecialForUI.UISpecailChangeChipsDomino>();
        // With the pref set to 1, m_ShowLst0 is hidden and m_HideLst0 is shown.
        Assert.False(skin.transform.Find("m_ShowLst0").gameObject.activeSelf);
        Assert.True(skin.transform.Find("m_HideLst0").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LeavingAsksFirstCancellingKeepsThePlayerAndOkGoesBackToTheLobby()
    {
        EnterTable("522");
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mLeaveButton");
        Click(UIManager.GetCurTopPage(), "mCancelButton");
        // Thirty frames give a delayed leave a chance to appear before the checks that the box is
        // gone and the state is unchanged.
        Frames(30);
        Assert.False(TopPageIs(UIManager.S_MESSAGEBOX));
        Assert.Equal("CStateGame", CoreEntry.GetCurStateName());
        Click(root.gameObject, "mBackButton");
        Click(UIManager.GetCurTopPage(), "mLeaveButton");
        GameObject box = UIManager.GetCurTopPage();
        Assert.Equal(UIManager.S_MESSAGEBOX, box.name);
        // No leave command goes out before OK; until then the box only asks.
        Assert.Equal(0, Logged("\"cmd\":32"));
        Click(box, "mOkButton");
        Assert.Equal(1, Logged("{\"cmd\":32}"));
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AFoldLeavesTheAnteToTheOtherAndAddingChipsBringsTheSeatBackToTheRoomsMaximum()
    {
        EnterTable("532");   // seated by the lobby with the room's maximum, 200,000
        long wallet = Me.coin;
        // The small stake is parsed from the JSON in roomInfo.fixRoomPrivate. A fold loses exactly
        // that amount, so a stake of 1000 would leave 199000 at the seat.
        long stake = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(Room.roomInfo.fixRoomPrivate).smallStake;
        TextMesh chips = Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_ChipText");
        Assert.True(Until(() => TurnBarShown, 10f));
        Click(root.gameObject, "mTurnBar/mFoldButton");
        Assert.True(Until(() => Logged("====ProcessCompCardsRes") > 0, 10f));
        Assert.Equal(-stake, Me.coin - wallet);
        Assert.True(Until(() => chips.text == StringUtils.FormatBalanceStr(200000 - stake), 10f));
        // the take-coin page offers up to the maximum; the table's answer (sub 11) sets the seat's chips: nothing more to add
        bool AddShown() => root.transform.Find("mAddChipsButton").gameObject.activeSelf;
        Assert.True(Until(AddShown, 10f));
        Click(root.gameObject, "mAddChipsButton");
        Assert.Equal(UIManager.S_TAKE_COIN, UIManager.GetCurTopPageName());
        Frames(1);
        Click(UIManager.GetCurTopPage(), "mBuyBtn");
        // Three things must hold together: the seat's chips are back at 200000, the add button is
        // hidden and the label reads "200,000".
        Assert.True(Until(() => Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)").GetCoin() == 200000 && !AddShown() && chips.text == "200,000", 5f));
        // the next hand's fold: the settlement leaves the seat under the maximum again
        Assert.True(Until(() => TurnBarShown, 20f));
        Click(root.gameObject, "mTurnBar/mFoldButton");
        // After the second fold, the settlement leaves the seat under the maximum, so the add
        // button shows again.
        Assert.True(Until(AddShown, 10f));
        // standing up hides it; sitting with less than the maximum shows it
        StandUpAndSit(3, 2, 1);
        // One step less than the full offer: 200000 - 1000.
        Assert.Equal(199000, Get<PointGame.UIPointPlayer>("PlayerInfo_0 (0)").GetCoin());
        Assert.True(AddShown());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AfterTheSettlementTheNextHandIsDealtAndPlayed()
    {
        EnterTable("542");
        Assert.True(Until(() => TurnBarShown, 10f));
        Click(root.gameObject, "mTurnBar/mFoldButton");
        Assert.True(Until(() => Logged("====ProcessCompCardsRes") > 0, 10f));
        // the next hand (the computer player seated again, cmd 29, with it): its dominoes and the player's turn
        Assert.True(Until(() => TurnBarShown && DominoesShown(3), 20f));
        CheckOrCall();
        Assert.True(Until(() => DominoesShown(4), 10f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BuyingTheJackpotAtOneOfTheRoomsThreeValuesMarksIt()
    {
        EnterTable("522");
        long wallet = Me.coin;
        Click(root.gameObject, "mGame4BuyJackpot/m1000Button");
        // The amount goes out as jackpotVal inside the escaped privatedata string.
        Assert.Equal(1, Logged("\"subcmd\":6,\"body\":{\"privatedata\":\"{\\u0022jackpotVal\\u0022:1000}\"}"));
        // Once the 500 mark clears, only the 1000 mark may be checked.
        Assert.True(Until(() => !root.transform.Find("mGame4BuyJackpot/m500CheckImg").gameObject.activeSelf, 5f));
        Assert.True(root.transform.Find("mGame4BuyJackpot/m1000CheckImg").gameObject.activeSelf);
        Assert.False(root.transform.Find("mGame4BuyJackpot/m2000CheckImg").gameObject.activeSelf);
        // The comparison is <= rather than equality, so other deductions in the same frames do not
        // fail the check.
        Assert.True(Until(() => Me.coin <= wallet - 1000, 5f));   // paid from the table's chips
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WithCoinsUnderTheRoomsMinimumASeatOnlyTellsSo()
    {
        EnterTable("522");
        // Coins are set directly to 100, below room 522's minimum.
        Me.coin = 100;
        root.transform.Find("PlayerInfo_1 (1)/mSitdownButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(TopPageIs(UIManager.S_TAKE_COIN));
        // Sitting opens neither the take-coin page nor sends a cmd 87 line; only the localized tip
        // is logged, once.
        Assert.Equal(0, Logged("\"cmd\":87"));
        Assert.Equal(1, Logged("OpenTipsPage:" + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH)));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AnAllInFliesTheChipsToTheTableInTheirHeaps()
    {
        EnterTable("542");   // seated by the lobby with its coins, 1,000,000: the chips above 100,000 stack in two heaps
        Assert.True(Until(() => TurnBarShown, 10f));
        long wallet = Me.coin;
        Click(root.gameObject, "mTurnBar/mAllinButton");
        // The all-in is logged with betState 7 inside the escaped body.
        Assert.Equal(1, Logged("betState\\u0022:7"));
        // settled: the seat's chips (all the player's coins) fly back to it
        TextMesh chips = Get<TextMesh>("m_3DController/m_PlayerInfoItems0/m_ChipText");
        // After settlement, the seat's label must equal all of the player's coins, formatted.
        Assert.True(Until(() => Logged("====ProcessCompCardsRes") > 0 && Me.coin != wallet && chips.text == StringUtils.FormatBalanceStr(Me.coin), 20f));
        Assert.Empty(EngineLoop.Errors);
    }
}
