using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// Games 8 to 14 from the lobby's tiles, their rooms' rows or quick seat: the Bandar games' light, video, peeked cards and
/// rules, roulette 12, Sic Bo and Big Two, played with the tables' buttons and left by them.
public class Games8to14Tests : ProgramTest
{
    /// <summary>
    /// An expression-bodied property, so every read fetches the singleton again rather than keeping
    /// an instance from an earlier test.
    /// </summary>
    static LobbyManager Lobby => LMMonoSingleton<LobbyManager>.GetInstance();

    /// <summary>
    /// A tab counts as chosen only when both hold: its "Image" child is active and its "Text" child
    /// is coloured exactly black.
    /// </summary>
    static bool Chosen(Transform tab) => tab.Find("Image").gameObject.activeSelf && tab.Find("Text").GetComponent<Text>().color == Color.black;

    /// <summary>
    /// The path is relative to the page and may hold slashes. A wrong path makes Find return null,
    /// so the test fails with a NullReferenceException and not with an assertion.
    /// </summary>
    static Button ButtonAt(GameObject page, string path) => page.transform.Find(path).GetComponent<Button>();

    /// The lobby's tile of the game, its room page with a row per room of the game.
    static GameObject OpenRooms(string gameId, string pagePath)
    {
        // Each test starts the program and logs in again, so no state from the page carries over
        // between tests.
        StartProgram();
        LogIn();
        OpenGameTile(gameId);
        // The page has to be on top and its "Rows" has to hold nine children. Rows are read only
        // after the list is filled, within 5 seconds.
        Assert.True(Until(() => TopPageIs(pagePath) && UIManager.GetCurTopPage().transform.Find("Rows").childCount == 9, 5f));
        return UIManager.GetCurTopPage();
    }

    [Fact]
    public void BandarDaDuQuickSeatSearchesATableOfTheLimitsChosenItsLightTurnsAndItsLiveVideoPlaysAndStops()
    {
        SceneHolds("8", "Game8/UIGame8Root");
        GameObject rooms = OpenRooms("8", UIManager.S_BANDAR_ROOM);
        // Quick seat opens the seat page straight away. That is why the next line asserts without
        // waiting.
        ButtonAt(rooms, "mQuickSeatButton").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_BANDAR_SEAT));
        GameObject seat = UIManager.GetCurTopPage();
        // The tabs are pressed through the horizontal layout, "Root_h".
        ButtonAt(seat, "Root_h/Table/1").onClick.Invoke();            // table limit 1: room type 3
        ButtonAt(seat, "Root_h/Players/1").onClick.Invoke();          // 8 players
        // Player tab 1 is checked through "Root_v": a choice made in the horizontal tabs must show
        // in the vertical ones as well.
        Assert.True(Chosen(seat.transform.Find("Root_h/Table/1")) && !Chosen(seat.transform.Find("Root_h/Table/0")) && Chosen(seat.transform.Find("Root_v/Players/1")));
        ButtonAt(seat, "mSearchBtn").onClick.Invoke();
        // The search is answered by the server, so the test waits up to 10 seconds for the game 8
        // root to exist.
        Assert.True(Until(() => UIGame8Root.GetUIGame8() != null, 10f));
        // The room entered must have the type and size chosen on the seat page: limit tab 1 gives
        // type 3 and player tab 1 gives 8 members.
        Assert.Equal(3, Lobby.GetRoomEnterBody().roomInfo.roomtype);
        Assert.Equal(8, Lobby.GetRoomEnterBody().roomInfo.maxmember);
        Assert.Equal("", UIManager.GetCurTopPageName());             // the lobby's pages went with it

        var root = UIGame8Root.GetUIGame8();
        // Two frames pass so the table's components can start before the video player is read.
        Frames(2);
        var video = root.GetComponentInChildren<UMP.UniversalMediaPlayer>();
        Assert.True(video.IsPlaying());
        // The live stream's address ends in the game id and the room id joined by a dash. For a
        // room "812" that would be ".../live/8-812".
        Assert.EndsWith("/live/8-" + Lobby.GetRoomEnterBody().roomid, video.Source);
        Transform light = root.transform.Find("TurnLight");
        // The light's turn is measured as the change in its z angle, taken from where it stood
        // when the table opened.
        float turned = light.localEulerAngles.z;
        Frames(31);
        // At a precision of 0 the two values are compared after rounding to whole degrees. 15.5
        // rounds to 16, so 31 frames must turn the light by about 16 degrees.
        Assert.Equal(15.5f, light.localEulerAngles.z - turned, 0);
        // The play button is found under the video player's own transform, not under the table
        // root.
        video.transform.Find("m_VedioPlayButton").GetComponent<Button>().onClick.Invoke();
        Frames(2);
        Assert.False(video.IsPlaying());
        // Stopping hides the player's whole object as well as pausing it, so both checks are
        // needed.
        Assert.False(video.gameObject.activeSelf);              // the live-off panel: the video hides
    }

    [Fact]
    public void BandarSakongQuickSeatFindsASixPlayerTableOfTheLimitChosenAndItsLightTurns()
    {
        SceneHolds("11", "Game11/UIGame11Root");
        GameObject rooms = OpenRooms("11", UIManager.S_SAKONG_ROOM);
        // On the Sakong room page the seat page opens from "TableButton" rather than from
        // "mQuickSeatButton".
        ButtonAt(rooms, "TableButton").onClick.Invoke();
        GameObject seat = UIManager.GetCurTopPage();
        // One frame lets the seat page pick its layout before "Root_h" is checked.
        Frames(1);
        Assert.True(seat.transform.Find("Root_h").gameObject.activeSelf);   // the room page's table button stands upright: the horizontal tabs
        ButtonAt(seat, "Root_h/Table/2").onClick.Invoke();
        // Table tab 2 is chosen, and the first tab stops showing as chosen.
        Assert.True(Chosen(seat.transform.Find("Root_h/Table/2")) && !Chosen(seat.transform.Find("Root_h/Table/0")));
        // No engine error may have been logged while the page was opening and the tab was being
        // chosen.
        Assert.Empty(EngineLoop.Errors);
        ButtonAt(seat, "mSearchBtn").onClick.Invoke();
        Assert.True(Until(() => UIGame11Root.GetInstance() != null, 10f));
        // Table tab 2 on the Sakong page gives room type 4, and every table found has six seats.
        Assert.Equal(4, Lobby.GetRoomEnterBody().roomInfo.roomtype);
        Assert.Equal(6, Lobby.GetRoomEnterBody().roomInfo.maxmember);
        Transform light = UIGame11Root.GetInstance().transform.Find("TurnLightBDSK");
        float turned = light.localEulerAngles.z;
        Frames(16);
        // Checked at whole degrees like game 8: 7.75 rounds to 8, so 16 frames must turn the light
        // by about 8 degrees.
        Assert.Equal(7.75f, light.localEulerAngles.z - turned, 0);
    }

    [Fact]
    public void BandarSakongRowEntersItsTableWhoseRulesButtonShowsTheFourTitlesAndItsButtonCloses()
    {
        SceneHolds("11", "Game11/UIGame11Root");
        // The third row, at index 2, stands for room "1123".
        Transform row = OpenRooms("11", UIManager.S_SAKONG_ROOM).transform.Find("Rows").GetChild(2);
        Assert.Equal("1123", row.Find("mTableText").GetComponent<Text>().text);
        // The row shows the room empty, as "seated/seats".
        Assert.Equal("0/6", row.Find("mTableMemberCountText").GetComponent<Text>().text);
        // The minimum bet goes through the program's own short money format, so the test does not
        // depend on how 2000 is written.
        Assert.Equal(StringUtils.ShortFormatMoneyStr(2000, 1), row.Find("mMinText").GetComponent<Text>().text);
        row.Find("mPlayItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame11Root.GetInstance() != null, 10f));
        // Pressing a row enters that row's room id. Here the check is against the server's enter
        // answer, which Lobby keeps.
        Assert.Equal("1123", Lobby.GetRoomEnterBody().roomid);
        ButtonAt(UIGame11Root.GetInstance().gameObject, "mRuleButton").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_SAKONG_RULES));
        GameObject page = UIManager.GetCurTopPage();
        // One frame lets the rules page fill its titles before they are read.
        Frames(1);
        var loc = LMMonoSingleton<LocManager>.GetInstance();
        var keys = new[] { LocKey.Key_GAME11BDSK_RULE_TITLE1, LocKey.Key_GAME11BDSK_RULE_TITLE2, LocKey.Key_GAME11BDSK_RULE_TITLE3, LocKey.Key_GAME11BDSK_RULE_TITLE4 };
        for (int i = 0; i < 4; i++)
            Assert.Equal(loc.GetText(keys[i]).Replace("{CM}", ","), page.transform.Find("title" + (i + 1)).GetComponent<Text>().text);
        // Closing destroys the page. Unity's overloaded == reports a destroyed object as null once
        // the frame has ended, which is why one frame passes before the check.
        ButtonAt(page, "close").onClick.Invoke();
        Frames(1);
        Assert.True(page == null);
    }

    /// <summary>
    /// The event has no EventSystem. The drag handlers read only pointerDrag, the object being
    /// dragged, and position, in screen pixels.
    /// </summary>
    static PointerEventData Pointer(GameObject card, float x, float y) => new PointerEventData(null) { pointerDrag = card, position = new Vector2(x, y) };

    /// The card shown on an image: the sprite of that index in the root's card faces ("mCardSprites40": 40).
    static int Card(Transform image) => int.Parse(image.GetComponent<Image>().sprite.name.Substring("mCardSprites".Length));

    [Fact]
    public void BandarQRowEntersItsTableWhereTheSecondCardDealtIsRevealedByDraggingPastTheThresholdAndTheFlipTurnsTheFirst()
    {
        SceneHolds("9", "Game9/UIGame9Root");
        // Row 1 stands for room "922", a five-seat table.
        Transform row = OpenRooms("9", UIManager.S_BANDARQ_ROOM).transform.Find("Rows").GetChild(1);
        Assert.Equal("0/5", row.Find("mTableMemberCountText").GetComponent<Text>().text);
        row.Find("mPlayItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame9Root.GetInst() != null, 10f));
        Assert.Equal("922", Lobby.GetRoomEnterBody().roomid);
        Transform cards = UIGame9Root.GetInst().transform.Find("mDragCards"), first = cards.Find("mCard"), second = cards.Find("mCard2");
        // Both cards are read only after the deal has given the first card a sprite.
        Assert.True(Until(() => first.GetComponent<Image>().sprite != null, 10f));     // the deal
        int a = Card(first);
        // The drag starts at (0, 0). Moves further down the screen have more negative y.
        cards.GetComponent<UIGame9DragCards>().OnBeginDrag(Pointer(cards.gameObject, 0, 0));
        // A drag of 20 pixels leaves the second card hidden, and one of 400 shows it. The
        // threshold lies between these two distances.
        cards.GetComponent<UIGame9DragCards>().OnDrag(Pointer(cards.gameObject, 0, -20));   // a peek: not yet past the threshold
        Assert.False(second.gameObject.activeSelf);
        cards.GetComponent<UIGame9DragCards>().OnDrag(Pointer(cards.gameObject, 0, -400));
        Assert.True(second.gameObject.activeSelf);
        int b = Card(second);
        // The two cards dealt must differ.
        Assert.NotEqual(a, b);
        // The flip button is still inactive here. Invoking onClick runs its listeners anyway,
        // which lets the flip be tested without any other step.
        Assert.False(cards.Find("rotateCard").gameObject.activeSelf);
        cards.Find("rotateCard").GetComponent<Button>().onClick.Invoke();
        // One flip puts the second card's face on the first card, and a second flip puts it back.
        // The flip swaps and does not deal.
        Assert.Equal(b, Card(first));
        cards.Find("rotateCard").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(a, Card(first));
    }

    [Fact]
    public void BandarAduQTheSecondCardDealtIsRevealedPastTheThresholdAndNotByAnotherObjectsDrag()
    {
        SceneHolds("10", "Game10/UIGame10Root");
        OpenRooms("10", UIManager.S_BANDARADUQ_ROOM).transform.Find("Rows").GetChild(0).Find("mPlayItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame10Root.GetInstance() != null, 10f));
        Transform cards = UIGame10Root.GetInstance().transform.Find("mDragCards"), second = cards.Find("mCard2");
        Assert.True(Until(() => cards.Find("mCard").GetComponent<Image>().sprite != null, 10f));
        var drag = cards.GetComponent<UIGame10DragCards>();
        // Both the begin and the move name a fresh object as pointerDrag. A drag of 400 pixels by
        // anything but the card holder must leave the second card hidden.
        drag.OnBeginDrag(Pointer(new GameObject("other"), 0, 0));
        drag.OnDrag(Pointer(new GameObject("other"), 0, -400));
        Assert.False(second.gameObject.activeSelf);
        // The same drag by the holder itself does show the second card, so what differs is the
        // dragged object and not the distance.
        drag.OnBeginDrag(Pointer(cards.gameObject, 0, 0));
        drag.OnDrag(Pointer(cards.gameObject, 0, -400));
        Assert.True(second.gameObject.activeSelf);
        // Both cards are compared after the drag by reading their sprites.
        Assert.NotEqual(Card(cards.Find("mCard")), Card(second));
    }

    /// The lobby's tile of the game, the room list's row of that room, the table.
    static GameObject EnterByRow(string gameId, string roomId, string rootPrefab)
    {
        // SceneHolds has to be called before StartProgram, so this helper cannot reuse OpenRooms.
        SceneHolds(gameId, rootPrefab);
        StartProgram();
        LogIn();
        OpenGameTile(gameId);
        // On this room page each room is a direct child named by its room id, with no "Rows"
        // container. The wait ends once the wanted room's row exists.
        Assert.True(Until(() => TopPageIs(UIManager.S_ROOMPAGE_DUOMINO) && UIManager.GetCurTopPage().transform.Cast<Transform>().Any(row => row.name == roomId), 5f));
        // One frame passes before the row's button is pressed.
        Frames(1);
        // The path joins the room id with the row's button. For example,
        // "1221/mRoomPageItemButton".
        ButtonAt(UIManager.GetCurTopPage(), roomId + "/mRoomPageItemButton").onClick.Invoke();
        // The table is found by Unity's default name for an instantiated prefab.
        // "Game12/UIGame12Root" becomes "UIGame12Root(Clone)".
        string root = rootPrefab.Substring(rootPrefab.LastIndexOf('/') + 1) + "(Clone)";
        Assert.True(Until(() => GameObject.Find(root) != null, 10f));
        return GameObject.Find(root);
    }

    /// <summary>
    /// The account's coins are read afresh on each use, so Until sees the server's updates.
    /// </summary>
    static long Coins => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;

    [Fact]
    public void Game12TheChipChosenIsBetOnASpotWhenTheClothTiltsInTheConfirmPaysItAndTheResultLightsTheBallsSpotAndPaysTheWin()
    {
        GameObject root = EnterByRow("12", "1221", "Game12/UIGame12Root");
        Transform cloth = root.transform.Find("mTableChips/mTableChipsItem");
        Transform horizontal = cloth.Find("mHorizontalRect");
        // Bets open when the cloth's x angle passes 34.9 degrees.
        Assert.True(Until(() => horizontal.localEulerAngles.x > 34.9f, 10f));          // bets open: the cloth tilts in
        // While tilted, the cloth is also scaled to 0.85 on x and y.
        Assert.Equal(new Vector3(0.85f, 0.85f, 1f), horizontal.localScale);
        ButtonAt(root, "mChipButtons1").onClick.Invoke();                          // the 500 chip
        // "mSpotButtons41" is the red spot. Its "Chip" child shows the amount staked on it.
        Transform red = cloth.Find("mSpotButtons41"), chip = red.Find("Chip");
        red.GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => chip.gameObject.activeSelf, 5f));
        // A chip of 500 shows "500" and the sprite of chip button 1.
        Assert.Equal("500", chip.Find("Text").GetComponent<Text>().text);
        Assert.Equal("mChipsSprite1", chip.GetComponent<Image>().sprite.name);
        // With a precision of 2, the chip's x angle has to be 325 degrees to two decimals.
        Assert.Equal(325f, chip.localEulerAngles.x, 2);                           // facing the player on the tilted cloth
        // The balance is taken before the confirm, so the 500 it pays can be checked.
        long coins = Coins;
        ButtonAt(root, "mConfirmButton").onClick.Invoke();
        // The stake is paid only on the confirm: the balance falls by exactly 500.
        Assert.True(Until(() => Coins == coins - 500, 5f));
        Assert.True(Until(() => horizontal.localScale == Vector3.one, 30f));        // bets closed: the cloth lies flat
        GameObject lit = cloth.Find("mWinHighLight").gameObject;
        // The round's result lights "mWinHighLight".
        Assert.True(Until(() => lit.activeSelf, 30f));
        // red (1 to 1): the 500 back with 500 won, or lost
        Assert.True(Until(() => Coins == coins + 500, 2f) || Coins == coins - 500);
    }

    [Fact]
    public void Game12ABetOverTheSpotsLimitIsRefusedWithTheServersReasonAndStaysOffTheTable()
    {
        GameObject root = EnterByRow("12", "1222", "Game12/UIGame12Root");
        Transform cloth = root.transform.Find("mTableChips/mTableChipsItem");
        Assert.True(Until(() => cloth.Find("mHorizontalRect").localEulerAngles.x > 34.9f, 10f));
        // Chip button 4 is worth 10,000.
        ButtonAt(root, "mChipButtons4").onClick.Invoke();                          // 10,000
        Button seventeen = cloth.Find("mSpotButtons16").GetComponent<Button>();
        Text amount = seventeen.transform.Find("Chip/Text").GetComponent<Text>();
        // Five presses each add 10,000 to the spot. Until runs inside its own iteration, so the i
        // it captures is that press's count: for example, 30,000 after the third press.
        for (int i = 1; i <= 5; i++)
        {
            seventeen.onClick.Invoke();
            Assert.True(Until(() => amount.text == StringUtils.FormatBalanceStr(10000 * i), 5f));
        }
        // The sixth press would make 60,000.
        seventeen.onClick.Invoke();                                                 // 60,000 on a number: over its 50,000
        // The refusal comes up in the S_BIRDS_PARTY_RULE page, and its text is the server's
        // reason, shown as it was sent.
        Assert.True(Until(() => TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 5f));
        Assert.Equal("Bet 100 - 50000", UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text);
        // The refused chip does not stay: the spot still shows 50,000.
        Assert.Equal(StringUtils.FormatBalanceStr(50000), amount.text);
    }

    [Fact]
    public void Game13ALongPressedSpotShowsItsOddsAndTheKeypadsChipShowsOnItsButtonWhereZeroIsRefused()
    {
        GameObject root = EnterByRow("13", "1321", "Game13/UIGame13Root");
        Frames(1);
        // "mSpotPress4" is the spot for a total of 4, and its press handler is called directly.
        var total4 = root.transform.Find("mSpotPress4").GetComponent<UIGame13TableChipsPress>();
        GameObject info = root.transform.Find("mInfoBox").gameObject;
        // Pressing the pointer down shows the info box with the spot's odds at once, with no frame
        // in between.
        total4.OnPointerDown(new PointerEventData(null) { position = new Vector2(10, 20) });
        Assert.True(info.activeSelf);
        // A total of 4 pays 60 to 1.
        Assert.Equal("1:60", root.transform.Find("mInfoText").GetComponent<Text>().text);
        // Lifting the pointer hides the box again.
        total4.OnPointerUp(new PointerEventData(null));
        Assert.False(info.activeSelf);

        // The chip button opens the keypad for keying in a chip's amount.
        ButtonAt(root, "mInputChipsButton").onClick.Invoke();
        GameObject keypad = root.transform.Find("mInputChips").gameObject;
        Assert.True(keypad.activeSelf);
        ButtonAt(keypad, "mOkBtn").onClick.Invoke();                                  // nothing keyed: the error tip
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME13_PROMPT_INPUT_ERROR),
            UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text);
        // The error tip does not close the keypad.
        Assert.True(keypad.activeSelf);
        // The digit keys work through EventTriggerListener and not through Button, so their click
        // handler is called with no event data.
        foreach (string digit in new[] { "2", "5", "0", "7" })
            EventTriggerListener.Get(keypad.transform.Find(digit).gameObject).OnPointerClick(null);
        // Delete takes off the last digit keyed: "2507" becomes "250".
        ButtonAt(keypad, "mDeleteBtn").onClick.Invoke();
        Assert.Equal("250", keypad.transform.Find("mNumText").GetComponent<Text>().text);
        ButtonAt(keypad, "mOkBtn").onClick.Invoke();
        // OK with a non-zero amount closes the keypad, and the chip button shows the amount keyed
        // in.
        Assert.False(keypad.activeSelf);
        Assert.Equal("250", root.transform.Find("mInputChipsButton").GetComponentInChildren<Text>().text);
    }

    /// The road map's balls: each shown cell's number with the sprite of its kind.
    static string[] Balls(Transform grid, System.Func<int, string> sprite) => Enumerable.Range(0, 96).Select(i => grid.GetChild(i)).Where(c => c.gameObject.activeSelf)
        .Select(c => { int ball = int.Parse(c.GetComponentInChildren<Text>().text); Assert.InRange(ball, 3, 18); Assert.Equal(sprite(ball), c.GetComponentInChildren<Image>().sprite.name); return ball + "@" + c.GetSiblingIndex(); }).ToArray();

    [Fact]
    public void Game13TheRoadMapsShowTheRoomsTotalsByOddAndEvenAndBySmallAndBigAndFollowTheRounds()
    {
        GameObject root = EnterByRow("13", "1331", "Game13/UIGame13Root");
        Frames(1);
        // The road-map button opens "mDataRecord", which holds both maps.
        ButtonAt(root, "mRoadMapButton").onClick.Invoke();
        Transform record = root.transform.Find("mDataRecord");
        Assert.True(record.gameObject.activeSelf);
        Transform oddEven = record.Find("mKuangkuangRoot"), bigSmall = record.Find("mQuanQuanRoot");
        // On the odd/even map an even total has a blue ball and an odd one a red ball. A total of
        // 7 shows red.
        string[] shown = Balls(oddEven, b => b % 2 == 0 ? "mKuangKuangBlue" : "mKuangKuangRed");
        // Balls checks every shown cell: its number from 3 to 18 and its sprite. Between 1 and 20
        // balls must be shown.
        Assert.InRange(shown.Length, 1, 20);
        // On the small/big map a total below 11 is red and 11 or more is blue. Both maps show the
        // same number of rounds.
        Assert.Equal(shown.Length, Balls(bigSmall, b => b < 11 ? "mQuanQuanRed" : "mQuanQuanBlue").Length);
        // Each entry joins a ball with its cell index. A new round changes the list, whether it
        // adds a ball or shifts the balls along, within 15 seconds.
        Assert.True(Until(() => !Balls(oddEven, b => b % 2 == 0 ? "mKuangKuangBlue" : "mKuangKuangRed").SequenceEqual(shown), 15f));
        // The close button hides the record panel. It does not destroy it.
        ButtonAt(record.gameObject, "m_close").onClick.Invoke();
        Assert.False(record.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("8", "Game8/UIGame8Root", "BandarDaDuRoomPage", "mHomeButton")]
    [InlineData("9", "Game9/UIGame9Root", "BandarQRoomPage", "mHomeButton")]
    [InlineData("10", "Game10/UIGame10Root", "BandarADuQRoomPage", "mHomeButton")]
    [InlineData("11", "Game11/UIGame11Root", "BandarSaKongRoomPage", "ButtonHoom")]
    public void ABandarTablesHomeButtonLeavesTheRoomForTheLobby(string gameId, string root, string page, string home)
    {
        SceneHolds(gameId, root);
        // Each Bandar game leaves from the first row of its own room page.
        Transform row = OpenRooms(gameId, page).transform.Find("Rows").GetChild(0);
        ButtonAt(row.gameObject, "mPlayItemButton").onClick.Invoke();
        // Substring(6) drops "GameN/" for a one-digit id: "Game8/UIGame8Root" gives "UIGame8Root".
        // With ids 10 and 11 the result keeps a leading "/", which GameObject.Find reads as a
        // root-level path.
        Assert.True(Until(() => GameObject.Find(root.Substring(6) + "(Clone)") != null, 10f));
        // The home button's name differs by game: "ButtonHoom" on Sakong and "mHomeButton" on the
        // others.
        ButtonAt(GameObject.Find(root.Substring(6) + "(Clone)"), home).onClick.Invoke();
        // Leaving takes the program back to its home state.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        // "cmd":32 is the leave, and exactly one is sent.
        Assert.Equal(1, Logged("\"cmd\":32"));
        OpenGameTile(gameId);
        Assert.True(Until(() => TopPageIs(page) && UIManager.GetCurTopPage().transform.Find("Rows").childCount == 9, 5f));
        // The room no longer counts the player as seated.
        Assert.StartsWith("0/", UIManager.GetCurTopPage().transform.Find("Rows").GetChild(0).Find("mTableMemberCountText").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("12", "1223", "Game12/UIGame12Root")]
    [InlineData("13", "1322", "Game13/UIGame13Root")]
    public void TheRouletteAndSicBoTablesHomeButtonLeavesTheRoomForTheLobby(string gameId, string roomId, string root)
    {
        // The table's home button is pressed as soon as the table exists.
        ButtonAt(EnterByRow(gameId, roomId, root), "mHomeButton").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Equal(1, Logged("\"cmd\":32"));
        OpenGameTile(gameId);
        Assert.True(Until(() => TopPageIs(UIManager.S_ROOMPAGE_DUOMINO) && UIManager.GetCurTopPage().transform.Cast<Transform>().Any(row => row.name == roomId), 5f));
        // After the leave the room list shows the room empty, out of its 50 seats.
        Assert.Equal("0/50", UIManager.GetCurTopPage().transform.Find(roomId + "/mTableMemberCountText").GetComponent<Text>().text);
        // entered again: one table, the left one went with its scene
        ButtonAt(UIManager.GetCurTopPage(), roomId + "/mRoomPageItemButton").onClick.Invoke();
        // Built in the same way as in EnterByRow, so that both refer to the same name.
        string name = root.Substring(root.LastIndexOf('/') + 1) + "(Clone)";
        // The game state comes back, and two frames let the scene settle before the tables are
        // counted.
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        Frames(2);
        // Exactly one transform in the scene carries the table's name, so the table left behind
        // did not survive.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == name);
    }

    /// The lobby's Big Two tile, the row of its first table (1421), the table.
    static UIGame14Root EnterBigTwo()
    {
        SceneHolds("14", "Game14/UIGame14Root");
        // The first row is table "1421", the table that OtherDevice joins as well.
        OpenRooms("14", UIManager.S_BIG2_ROOM).transform.Find("Rows").GetChild(0).Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame14Root.GetInstance() != null, 10f));
        // One frame lets the seats set up before chairs are pressed.
        Frames(1);
        return UIGame14Root.GetInstance();
    }

    /// At the first Big Two table the player sits at chair 2 with the buy-in and is dealt a hand.
    static UIGame14Root SitAtBigTwo()
    {
        var root = EnterBigTwo();
        // The player takes chair 2. The helpers Tap, ComputersMoved and the tests assume this
        // chair.
        ButtonAt(root.mGame14PlayerArray[2].gameObject, "sit").onClick.Invoke();
        Frames(1);
        // The buy page opens on top, and its buy button takes the default buy-in.
        ButtonAt(UIManager.GetCurTopPage(), "mBuyBtn").onClick.Invoke();
        // The deal is complete when the hand holds 13 cards.
        Assert.True(Until(() => CardDataManager.Instance().CardCount == 13, 10f));
        return root;
    }

    /// <summary>
    /// Reads the name shown at a chair, where the chair is an index into mGame14PlayerArray from 0
    /// to 3.
    /// </summary>
    static string NameAt(UIGame14Root root, int chair) => root.mGame14PlayerArray[chair].transform.Find("playerName").GetComponent<Text>().text;

    /// <summary>
    /// The logged-in account's name, read afresh on every use.
    /// </summary>
    static string Me => LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name;

    [Fact]
    public void Game14RowShowsItsEmptyTableAndASeatsBuyInAtTheRoomsStakeSeatsThePlayerThereAndTheComputersAtTheOthers()
    {
        SceneHolds("14", "Game14/UIGame14Root");
        Transform row = OpenRooms("14", UIManager.S_BIG2_ROOM).transform.Find("Rows").GetChild(3);
        // Row 3 is table "1431". Its stake is 1,000.
        Assert.Equal("1431", row.Find("mIndexText").GetComponent<Text>().text);
        Assert.Equal(StringUtils.ShortFormatMoneyStr(1000, 1), row.Find("mBlindText").GetComponent<Text>().text);
        // The first seat's marker is hidden while no one sits at the table.
        Assert.False(row.Find("mTableMemberCount0").gameObject.activeSelf);
        row.Find("mRoomPageItemButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => UIGame14Root.GetInstance() != null, 10f));
        var root = UIGame14Root.GetInstance();
        Frames(1);
        ButtonAt(root.mGame14PlayerArray[1].gameObject, "sit").onClick.Invoke();
        // The sit button opens the buy page straight away.
        Assert.True(TopPageIs(UIManager.S_GAME14_BUY));
        // Opening the buy page sends exactly one "cmd":87 message.
        Assert.True(Until(() => Logged("\"cmd\":87") == 1, 5f));
        GameObject buy = UIManager.GetCurTopPage();
        Frames(1);
        // the buy-in is at least 37 small stakes of the room (1,000)
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME14_MinBuyIn).Replace("{FEE}", StringUtils.FormatBalanceStr(37000)), buy.transform.Find("curMinCoin").GetComponent<Text>().text);
        // The balance before the buy, to be compared with the chips the seat shows.
        long coins = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
        ButtonAt(buy, "mBuyBtn").onClick.Invoke();
        // Sitting is marked on the button press itself, before the server answers.
        Assert.True(root.mIsSitDown);
        Assert.True(Until(() => NameAt(root, 1) == Me, 10f));
        // The seat shows the whole balance the account held before buying.
        Assert.Equal(StringUtils.FormatBalanceStr(coins), root.mGame14PlayerArray[1].transform.Find("coin").GetComponent<Text>().text);
        // Once the player sits, computers take the other chairs, named "CPU " with the chair index
        // plus one.
        Assert.True(Until(() => NameAt(root, 0) == "CPU 1", 5f));
        Assert.Equal(new[] { "CPU 1", Me, "CPU 3", "CPU 4" }, Enumerable.Range(0, 4).Select(c => NameAt(root, c)));
        // A taken chair hides its sit button.
        Assert.False(root.mGame14PlayerArray[1].transform.Find("sit").gameObject.activeSelf);
    }

    /// The account test02 on another device (a WebSocket of its own to the stand-in) at the first Big Two table; disposed: it leaves.
    sealed class OtherDevice : System.IDisposable
    {
        /// <summary>
        /// The socket belongs to this other device alone, apart from the program's connection.
        /// </summary>
        readonly System.Net.WebSockets.ClientWebSocket ws = new System.Net.WebSockets.ClientWebSocket();
        public OtherDevice()
        {
            ws.ConnectAsync(new System.Uri($"ws://127.0.0.1:{GameServerProcess.Port}/"), default).Wait();
            // The login (cmd 1) and then the enter of room 1421 (cmd 210). Each one waits for its
            // own answer before the next message goes out.
            Send("{\"cmd\":1,\"body\":{\"account\":\"test02\",\"password\":\"123456\",\"version\":218}}", "{\"cmd\":1,");
            Send("{\"cmd\":210,\"body\":{\"gameid\":\"14\",\"roomid\":\"1421\",\"takeCoin\":-1}}", "{\"cmd\":210,");
        }
        /// Sends and reads the server's messages up to the answer that starts so (none: a moment for the server to read it).
        public void Send(string json, string answer)
        {
            // The message goes out as one complete text frame, and the call blocks until it is
            // sent.
            ws.SendAsync(System.Text.Encoding.UTF8.GetBytes(json), System.Net.WebSockets.WebSocketMessageType.Text, true, default).Wait();
            // With no answer to wait for, 300 ms give the server time to act on the message.
            if (answer == null) { System.Threading.Thread.Sleep(300); return; }
            // Each receive fills at most 65,536 bytes of this buffer, and only the bytes received
            // are decoded.
            var buffer = new byte[1 << 16];
            // The server's other messages are read and dropped until one starts with the answer's
            // prefix, such as "{\"cmd\":29,".
            for (string got = ""; !got.StartsWith(answer);)
            {
                var read = ws.ReceiveAsync(buffer, default);
                // Each read has 10 seconds. After that the assertion fails the test and does not
                // wait any longer.
                Assert.True(read.Wait(System.TimeSpan.FromSeconds(10)));
                got = System.Text.Encoding.UTF8.GetString(buffer, 0, read.Result.Count);
            }
        }
        /// <summary>
        /// The leave is sent without waiting for an answer, and the socket is closed after the 300
        /// ms pause.
        /// </summary>
        public void Dispose() { Send("{\"cmd\":32}", null); ws.Dispose(); }
    }

    [Fact]
    public void Game14ASeatTakenWhileTheBuyInPageIsOpenIsRefusedWithTheServersReasonAndTheSeatFollowsWhoSitsThere()
    {
        var root = EnterBigTwo();
        // The buy page opens for chair 2, but the buy is not pressed yet.
        ButtonAt(root.mGame14PlayerArray[2].gameObject, "sit").onClick.Invoke();
        Frames(1);
        using (var other = new OtherDevice())
        {
            // meanwhile test02 came to the table (its first free chair, 1) and sits at chair 2; this device has not heard of it yet
            other.Send("{\"cmd\":29,\"body\":{\"chair\":2,\"roomid\":\"1421\",\"takeInJetton\":100000}}", "{\"cmd\":29,");
            // The buy is pressed for the chair the other device has just taken.
            ButtonAt(UIManager.GetCurTopPage(), "mBuyBtn").onClick.Invoke();
            // The chair is marked as taken at once, as in the earlier test, until the refusal
            // arrives.
            Assert.True(root.mIsSitDown);
            Assert.True(Until(() => TopPageIs(UIManager.S_BIRDS_PARTY_RULE), 10f));
            Assert.Equal("Seat taken", UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text);
            // The refusal undoes the mark, and chair 2 shows the other device's player.
            Assert.False(root.mIsSitDown);
            Assert.Equal("tester02", NameAt(root, 2));
            Assert.NotEqual("tester02", NameAt(root, 1));                    // the chair it left
        }
        // test02 left the table, and the computers it brought
        Assert.True(Until(() => root.mGame14PlayerArray[2].transform.Find("sit").gameObject.activeSelf, 10f));
        // Chairs 1 to 3 show no heads once the other device has left.
        Assert.All(new[] { 1, 2, 3 }, c => Assert.False(root.mGame14PlayerArray[c].transform.Find("head").gameObject.activeSelf));
    }

    /// The server's number of the card shown at a sprite named after its index in the root's array ("mLargerCards17": 17).
    static int CardOf(Image image, string array) => int.Parse(image.sprite.name.Substring(array.Length));

    /// Big Two's order of a server's card: 3 lowest, then to K, A, 2; suits as the client ranks them (0, 32, 16, 48).
    static int Big2Order(int card) => (card % 16 + 10) % 13 * 4 + new[] { 0, 2, 1, 3 }[card / 16];

    /// <summary>
    /// The hand's cards are children named 1 to 13 under "CardNormal", so position i in the hand is
    /// child i + 1.
    /// </summary>
    static Transform HandCard(UIGame14Root root, int i) => root.transform.Find("mCardDataManager/CardNormal/" + i);

    /// A finger taps the card of the hand at position i (0 the first) and lifts.
    static void Tap(UIGame14Root root, int i)
    {
        // The card's press handler is called directly, and then a touch in its Ended phase stands
        // for the lift.
        HandCard(root, i + 1).GetComponent<CardMove>().OnPointerDown(new PointerEventData(null));
        Input.SetTouches(new Touch { phase = TouchPhase.Ended });
        // The lift is held for one frame. The touches are then cleared so that later frames see
        // none.
        Frames(1);
        Input.SetTouches();
    }

    /// The three computers after chair 2 (3, 0, 1) have played or passed.
    static bool ComputersMoved(UIGame14Root root) =>
        new[] { 3, 0, 1 }.All(c => root.mGame14PlayerArray[c].myCardNum == 12 || root.mGame14PlayerArray[c].transform.Find("pass").gameObject.activeSelf);

    [Fact]
    public void Game14TheDealShowsMyHandSortedAndTheOthersCardCounts()
    {
        var root = SitAtBigTwo();
        // The player is seated at chair 2.
        Assert.Equal(2, root.mCurSitNum);
        // Each card's server number is read from its sprite's index in "mLargerCards".
        int[] shown = Enumerable.Range(1, 13).Select(i => CardOf(HandCard(root, i).GetComponent<Image>(), "mLargerCards")).ToArray();
        // The 13 cards are all different, and each one's rank (the number mod 16) lies between 1
        // and 13.
        Assert.Equal(13, shown.Distinct().Count());
        Assert.All(shown, c => Assert.InRange(c % 16, 1, 13));
        // Big2Order / 4 gives the rank in Big Two order. Card 3 gives (3 + 10) % 13 = 0, the
        // lowest. Card 2 gives 12, the highest. The hand must be sorted by these ranks.
        int[] ranks = shown.Select(c => Big2Order(c) / 4).ToArray();
        Assert.Equal(ranks.OrderBy(r => r), ranks);
        // Every seat, including the player's own, counts 13 cards.
        Assert.All(root.mGame14PlayerArray, p => Assert.Equal(13, p.myCardNum));
    }

    [Fact]
    public void Game14TappingTwoCardsOfARankRaisesThemAndTheGroupButtonGroupsThePairBesideTheHand()
    {
        var root = SitAtBigTwo();
        Transform manager = root.transform.Find("mCardDataManager");
        int[] hand = Enumerable.Range(1, 13).Select(i => CardOf(HandCard(root, i).GetComponent<Image>(), "mLargerCards")).ToArray();
        // The rank is the card number mod 16. Because the hand is sorted, the first two neighbours
        // of the same rank are a pair.
        int first = Enumerable.Range(0, 12).First(i => hand[i] % 16 == hand[i + 1] % 16);   // sorted: a pair sits side by side
        Tap(root, first);
        Tap(root, first + 1);
        // Half a second lets the raise move end.
        Wait(0.5f);
        // A tapped card rises to y 34.
        Assert.Equal(34f, HandCard(root, first + 1).localPosition.y);
        // An untapped card stays at 0. If the pair is at positions 0 and 1, child 3 is untapped.
        // Otherwise child 1 is.
        Assert.Equal(0f, HandCard(root, first == 0 ? 3 : 1).localPosition.y);
        Button group = manager.Find("groupBtn").GetComponent<Button>();
        Assert.True(group.gameObject.activeSelf);
        group.onClick.Invoke();
        // The group button puts the pair into "groupCard/1", and the pair leaves the hand.
        Transform pair = manager.Find("groupCard/1");
        Assert.True(pair.gameObject.activeSelf);
        // The group's two images show the pair's cards, in either order.
        Assert.Equal(new[] { hand[first], hand[first + 1] }.OrderBy(c => c), new[] { 1, 2 }.Select(i => CardOf(pair.Find("Image" + i).GetComponent<Image>(), "mLargerCards")).OrderBy(c => c));
        // A pair leaves the group's third image hidden.
        Assert.False(pair.Find("Image3").gameObject.activeSelf);
        // The two cards taken out leave 11 in the hand.
        Assert.Equal(11, CardDataManager.Instance().CardCount);
    }

    [Fact]
    public void Game14AChatLineSentFromTheChatPageShowsInMySeatsBubbleAndAnEmoteAsItsPicture()
    {
        var root = SitAtBigTwo();
        Text bubble = root.mGame14PlayerArray[2].transform.Find("mTalk/mText").GetComponent<Text>();
        Image emote = root.mGame14PlayerArray[2].transform.Find("mTalk/mEmotion").GetComponent<Image>();
        ButtonAt(root.gameObject, "mChatBtn").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_CHAT));
        GameObject page = UIManager.GetCurTopPage();
        // The chat tab shows the chat messages.
        ButtonAt(page, "mTapBarChat").onClick.Invoke();
        Assert.True(page.transform.Find("mChatTransFather").gameObject.activeSelf);
        // Ten frames let the list of short messages fill.
        Frames(10);
        // The first short message is the localized hello.
        var line = page.transform.Find("mShorMsgRootObj").GetComponentsInChildren<UIGame14ChatShortMsgItem>().First();
        string text = line.transform.Find("mItemText").GetComponent<Text>().text;
        Assert.Equal(LocManager.GetInstance().GetText(LocKey.KEY_GAME14_CHAT_HELLO), text);
        ButtonAt(line.gameObject, "mItemButton").onClick.Invoke();
        // Sending a message shows it in the bubble over the player's own seat.
        Assert.True(Until(() => bubble.text == text, 10f));
        Assert.True(bubble.gameObject.activeSelf);
        // The chat page is opened again to send an emote.
        ButtonAt(root.gameObject, "mChatBtn").onClick.Invoke();
        // The third emote item, at index 2, carries the "emoji_2" sprite.
        var icon = UIManager.GetCurTopPage().transform.Find("mEmotionRootObj").GetComponentsInChildren<UIGame14ChatEmotionItem>()[2];
        Assert.Equal("emoji_2", icon.transform.Find("mIconImage").GetComponent<Image>().sprite.name);
        ButtonAt(icon.gameObject, "mItemButton").onClick.Invoke();
        // The emote shows as its picture over the seat, and it replaces the text bubble.
        Assert.True(Until(() => emote.gameObject.activeSelf, 10f));
        Assert.Equal("emoji_2", emote.sprite.name);
        Assert.False(bubble.gameObject.activeSelf);
        // No engine error may be logged during the chat.
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Game14TheGameMovesListMyPlayAndTheOthersMoves()
    {
        var root = SitAtBigTwo();
        // Child 1 is the first card in the sorted hand, and so the lowest.
        int lowest = CardOf(HandCard(root, 1).GetComponent<Image>(), "mLargerCards");
        Tap(root, 0);
        ButtonAt(root.gameObject, "mPlayBtn").onClick.Invoke();
        // Wait until the play has left the hand and each computer after chair 2 has played or
        // passed.
        Assert.True(Until(() => CardDataManager.Instance().CardCount == 12 && ComputersMoved(root), 10f));
        ButtonAt(root.gameObject, "mChatBtn").onClick.Invoke();
        GameObject page = UIManager.GetCurTopPage();
        // Opened during play, the chat page opens on its game-moves tab.
        Assert.True(page.transform.Find("mGameMoveTransFather").gameObject.activeSelf);
        Frames(10);
        // The mCurNum values of the active card items and move items, put together. As a set they
        // must be exactly 0 to 3.
        var moves = page.GetComponentsInChildren<UIBig2CardItem>().Where(m => m.gameObject.activeSelf).Select(m => m.mCurNum)
            .Concat(page.GetComponentsInChildren<UIBig2GameMoveItem>().Where(m => m.gameObject.activeSelf).Select(m => m.mCurNum)).Distinct();
        Assert.Equal(new[] { 0, 1, 2, 3 }, moves.OrderBy(n => n));
        // The player's own entry is the active card item with mCurNum 0 and a card under it, which
        // shows the lowest card.
        var mine = page.GetComponentsInChildren<UIBig2CardItem>().First(m => m.gameObject.activeSelf && m.mCurNum == 0 && m.transform.childCount > 0);
        // Played cards are shown with "mTableCards" sprites rather than "mLargerCards".
        Assert.Equal(lowest, CardOf(mine.transform.GetChild(0).GetComponent<Image>(), "mTableCards"));
    }

    [Fact]
    public void Game14AHeadOpensItsPlayersProfileMineWithAllMyChipsAComputersWithoutAndItsCloseButtonClosesIt()
    {
        var root = SitAtBigTwo();
        var seat = root.mGame14PlayerArray[2];
        // The player's own head opens the profile page straight away.
        ButtonAt(seat.gameObject, "mHeadButton").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_PROFILE));
        Transform page = UIManager.GetCurTopPage().transform;
        Assert.Equal(Me, page.Find("mNameText").GetComponent<Text>().text);
        // The profile shows the chips at the table as the seat shows them.
        Assert.Equal(seat.transform.Find("coin").GetComponent<Text>().text, page.Find("mChips").GetComponent<Text>().text);
        Assert.True(page.Find("AllChips").gameObject.activeSelf);
        // Only the player's own profile shows "AllChips", the account's whole balance.
        Assert.Equal(StringUtils.FormatBalanceStr(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin), page.Find("AllChips/mChipsAll").GetComponent<Text>().text);
        ButtonAt(page.gameObject, "mCloseButton").onClick.Invoke();
        // The page is destroyed within 2 seconds, and Unity's == then reports it as null.
        Assert.True(Until(() => page == null, 2f));
        // a computer's profile: its name and chips at the table, not my chips; it shows and closes as mine does
        ButtonAt(root.mGame14PlayerArray[3].gameObject, "mHeadButton").onClick.Invoke();
        // Chair 3 holds "CPU 4" while the player sits at chair 2.
        page = UIManager.GetCurTopPage().transform;
        Assert.True(page.gameObject.activeInHierarchy);
        Assert.Equal("CPU 4", page.Find("mNameText").GetComponent<Text>().text);
        Assert.False(page.Find("AllChips").gameObject.activeSelf);
        ButtonAt(page.gameObject, "mCloseButton").onClick.Invoke();
        // The profile page must also be gone from the top of the page stack.
        Assert.True(Until(() => page == null && !TopPageIs(UIManager.S_GAME14_PROFILE), 2f));
    }

    [Fact]
    public void Game14TheHomeButtonLeavesTheTableAndItsComputersForTheLobby()
    {
        var root = SitAtBigTwo();
        // The table's home button is named "mHomeBtn".
        ButtonAt(root.gameObject, "mHomeBtn").onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        // Exactly one leave is sent.
        Assert.Equal(1, Logged("\"cmd\":32"));
        OpenGameTile("14");
        Assert.True(Until(() => TopPageIs(UIManager.S_BIG2_ROOM) && UIManager.GetCurTopPage().transform.Find("Rows").childCount == 9, 5f));
        Transform row = UIManager.GetCurTopPage().transform.Find("Rows").GetChild(0);
        // No seat marker is shown in the first row, so no computer stayed at the table.
        Assert.All(Enumerable.Range(0, 4), c => Assert.False(row.Find("mTableMemberCount" + c).gameObject.activeSelf));
    }

    [Fact]
    public void Game14TheRulesPageOpensFromTheTableAndCloses()
    {
        var root = EnterBigTwo();
        // The rules can be opened without sitting.
        ButtonAt(root.gameObject, "mRuleBtn").onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_RULE));
        GameObject page = UIManager.GetCurTopPage();
        // The page on top is the Big Two rules page.
        Assert.NotNull(page.GetComponent<UIBig2RulePage>());
        ButtonAt(page, "btnClose").onClick.Invoke();
        Frames(1);
        // The page is destroyed, as in the Sakong rules test.
        Assert.True(page == null);
    }

    [Fact]
    public void Game14APlayIsSentOnlyWhenItBeatsTheLastAndTheOthersPlaysAndPassesShow()
    {
        var root = SitAtBigTwo();
        CardDataManager cards = CardDataManager.Instance();
        GameObject pass = root.transform.Find("mPassBtn").gameObject;
        // The player leads, so the pass button stays hidden.
        Assert.False(pass.activeSelf);                                   // I lead: no pass
        // The lowest card, which should be the only one sent in the end.
        int lowest = CardOf(HandCard(root, 1).GetComponent<Image>(), "mLargerCards");
        Tap(root, 0);
        Tap(root, 12);                                                   // two ranks: no hand
        ButtonAt(root.gameObject, "mPlayBtn").onClick.Invoke();
        // An invalid choice never reaches the server: no play message ("subcmd":2) is logged.
        Assert.Equal(0, Logged("\"subcmd\":2"));
        // A second tap lowers card 12 again, which leaves only the lowest card chosen.
        Tap(root, 12);                                                   // my lowest card leads
        ButtonAt(root.gameObject, "mPlayBtn").onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":2"));
        Assert.Equal(1, Logged("\\u0022cards\\u0022:[" + lowest + "]"));
        // Wait until the hand drops to 12 and the computers have moved.
        Assert.True(Until(() => cards.CardCount == 12 && ComputersMoved(root), 10f));
        int last = lowest;
        foreach (int chair in new[] { 3, 0, 1 })
        {
            var seat = root.mGame14PlayerArray[chair];
            Image played = seat.transform.Find("fiveCard").GetChild(0).GetComponent<Image>();
            bool passed = seat.transform.Find("pass").gameObject.activeSelf;
            // A seat has passed exactly when its first played card has no sprite or is hidden.
            Assert.Equal(passed, played.sprite == null || !played.gameObject.activeSelf);
            // A computer that passed still holds 13 cards.
            if (passed) { Assert.Equal(13, seat.myCardNum); continue; }
            int card = CardOf(played, "mCardIcons");
            // Each play must beat the one before it in Big Two order. For example, the ace 49
            // gives 11 × 4 + 3 = 47, and a 2 (card 2) gives 48.
            Assert.True(Big2Order(card) > Big2Order(last));
            last = card;
            Assert.Equal(12, seat.myCardNum);
        }
        Assert.Equal(last != lowest, pass.activeSelf);                   // a play to beat offers the pass; all passed: I lead again
    }

    [Fact]
    public void Game14TheHandPlayedOutEndsInTheResultThatRanksThePlayersByNameWithTheStakesPaidAndItsOkLeavesTheTableForTheLobby()
    {
        var root = SitAtBigTwo();
        CardDataManager cards = CardDataManager.Instance();
        Button play = ButtonAt(root.gameObject, "mPlayBtn"), pass = ButtonAt(root.gameObject, "mPassBtn");
        // The test plays turns until the result page appears, for at most 60 turns.
        for (int turn = 0; turn < 60 && !TopPageIs(UIManager.S_GAME14_RESULT); turn++)
        {
            int count = cards.CardCount, i = 0;                     // my lowest single that beats the last play, else a pass
            // Cards are tried from the lowest up. A card is tapped and played. If CardDataManager
            // accepted it, the loop stops. Otherwise the card is tapped again to lower it.
            for (; i < count; i++)
            {
                Tap(root, i);
                play.onClick.Invoke();
                if (cards.isOutOfLastCard) break;
                Tap(root, i);
            }
            // When no single card beat the last play, the player passes.
            if (i == count) pass.onClick.Invoke();
            // The result is not asserted: the wait lasts up to 0.5 seconds and can end in either
            // way.
            Until(() => cards.CardCount < count || TopPageIs(UIManager.S_GAME14_RESULT), 0.5f);
            Wait(0.3f);
            // a seat shows its last move: its play or its pass, not both
            Assert.All(root.mGame14PlayerArray, p => Assert.False(p.transform.Find("pass").gameObject.activeSelf && p.transform.Find("fiveCard").GetChild(0).gameObject.activeSelf));
        }
        Assert.True(TopPageIs(UIManager.S_GAME14_RESULT));
        Transform page = UIManager.GetCurTopPage().transform;
        // 1.5 seconds let the result page fill in.
        Wait(1.5f);
        Transform winner = page.Find("people0");
        // The winner is listed first, at "people0", with a crown, and the last player has none.
        Assert.True(winner.Find("ImageCrown").gameObject.activeSelf);
        Assert.False(page.Find("people3").Find("ImageCrown").gameObject.activeSelf);
        // The last player's result is negative and the winner's is not.
        Assert.StartsWith("-", page.Find("people3/Coin/Text").GetComponent<Text>().text);
        Assert.DoesNotContain("-", winner.Find("Coin/Text").GetComponent<Text>().text);
        // each loser pays the room's stake (100) a card left, to the winner
        long[] won = Enumerable.Range(0, 4).Select(i => long.Parse(page.Find("people" + i + "/Coin/Text").GetComponent<Text>().text.Replace(",", ""))).ToArray();
        // The amounts are read without their thousands commas. They must add up to zero.
        Assert.Equal(0, won.Sum());
        // Every loser pays a negative multiple of 100, the room's stake.
        Assert.All(won.Skip(1), w => Assert.True(w < 0 && w % 100 == 0));
        // The players are compared as sets of names, so their order on the page is not checked.
        Assert.Equal(new[] { "CPU 1", "CPU 2", "CPU 4", Me }.OrderBy(n => n), Enumerable.Range(0, 4).Select(i => page.Find("people" + i + "/TextName").GetComponent<Text>().text).OrderBy(n => n));
        // OK leaves the table for the lobby, and sends exactly one leave.
        page.Find("okBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
        Assert.Equal(1, Logged("\"cmd\":32"));
    }

    /// CardDataManager's check of a play against the last one: the cards held (the server's numbers: rank 1-13, A = 1,
    /// suits +0 < +32 < +16 < +48), all selected, then checked against the last play's type and cards.
    static bool Beats(int[] mine, cardType lastType, int[] last, int mustCard = 0)
    {
        // Instantiating the root from Resources makes sure CardDataManager exists. No table, seat
        // or server is involved.
        Object.Instantiate(Resources.Load<GameObject>("Game14/UIGame14Root"));
        CardDataManager cards = CardDataManager.Instance();
        // The given cards become the hand.
        cards.ReceiveCard(mine.ToList());
        // All of the hand's positions, 0 to n − 1, are selected.
        cards.listChange(Enumerable.Range(0, mine.Length).ToList());
        // The selection is checked against the last play. isOutOfLastCard holds the verdict.
        cards.CheckOutCard(lastType, last.ToList(), mustCard);
        return cards.isOutOfLastCard;
    }

    [Theory]
    [InlineData(new[] { 5 }, new[] { 4 }, true)]               // a higher rank beats
    [InlineData(new[] { 4 }, new[] { 5 }, false)]              // a lower one does not
    [InlineData(new[] { 55 }, new[] { 7 }, true)]              // the same rank in a higher suit beats
    [InlineData(new[] { 7 }, new[] { 55 }, false)]             // in a lower suit it does not
    [InlineData(new[] { 2 }, new[] { 49 }, true)]              // a 2 beats the highest ace
    [InlineData(new[] { 9, 25 }, new[] { 8, 56 }, true)]       // pairs by their first card
    public void Game14ASingleOrPairBeatsTheLastOfItsKindByRankThenSuit(int[] mine, int[] last, bool beats)
    {
        // A one-card last play counts as a single, and any other length as a pair. Rows like 55
        // against 7 put the same rank 7 in the top suit (48 + 7).
        Assert.Equal(beats, Beats(mine, last.Length == 1 ? cardType.single : cardType.pair, last));
    }

    [Theory]
    [InlineData(new[] { 3, 5, 7, 9, 11 }, cardType.straight, new[] { 4, 21, 38, 55, 8 }, true)]     // a flush beats a straight
    [InlineData(new[] { 4, 21, 38, 55, 8 }, cardType.flush, new[] { 3, 5, 7, 9, 11 }, false)]      // a straight does not beat a flush
    [InlineData(new[] { 5, 22, 39, 56, 9 }, cardType.straight, new[] { 4, 21, 38, 55, 8 }, true)]   // a straight to a higher card
    [InlineData(new[] { 3, 4, 5, 6, 55 }, cardType.straight, new[] { 19, 20, 21, 22, 7 }, true)]   // to the same rank in a higher suit
    [InlineData(new[] { 9, 25, 41, 4, 20 }, cardType.fullHouse, new[] { 8, 24, 40, 13, 29 }, true)] // a full house by its triple
    [InlineData(new[] { 8, 24, 40, 4, 20 }, cardType.fullHouse, new[] { 9, 25, 41, 13, 29 }, false)]
    public void Game14AFiveCardHandBeatsALowerKindOrTheSameKindByItsRankingCard(int[] mine, cardType lastType, int[] last, bool beats)
    {
        // Rows give the hand, the kind of the last play and its cards. For example, 3, 5, 7, 9, 11
        // share suit 0 (a flush), while 4, 21, 38, 55, 8 hold ranks 4 to 8 in mixed suits (a
        // straight).
        Assert.Equal(beats, Beats(mine, lastType, last));
    }

    [Theory]
    [InlineData(new[] { 3 }, 0, true)]            // any hand leads
    [InlineData(new[] { 3, 9 }, 0, false)]        // two ranks are no hand
    [InlineData(new[] { 6, 22 }, 0, true)]
    [InlineData(new[] { 4 }, 103, false)]         // the first lead must hold the lowest 3
    [InlineData(new[] { 3, 19 }, 103, true)]
    public void Game14ALeadIsAnyHandHoldingTheCardItMust(int[] mine, int mustCard, bool beats)
    {
        // A lead is checked against cardType.zero with no last cards, and mustCard names the card
        // the hand has to hold.
        Assert.Equal(beats, Beats(mine, cardType.zero, new int[0], mustCard));
    }

    [Fact]
    public void Game14AHandOfAnotherKindDoesNotBeatTheLast()
    {
        // A pair does not beat a single, even though it is made of higher cards.
        Assert.False(Beats(new[] { 6, 22 }, cardType.single, new[] { 5 }));
    }
}
