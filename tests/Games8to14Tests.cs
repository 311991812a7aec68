using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Games 8 to 14 from the lobby: the Bandar games' quick seat, peeking cards, the rules, roulette 12, Sic Bo and Big Two.
public class Games8to14Tests : ProgramTest
{
    /// The server keeps the player in his room across the tests: he leaves it (the next login would go back in).
    static LobbyManager Lobby => LMMonoSingleton<LobbyManager>.GetInstance();

    /// From the lobby into a room of the game; the program goes to the game's state.
    static void EnterRoom(string gameId, string roomId)
    {
        StartProgram();
        LogIn();
        Lobby.EnterGame(gameId, roomId, -1);
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
    }

    /// The host's part where Unity loads the game's scene: the game's root from its prefab.
    static T PutRoot<T>(string path) where T : Component =>
        Object.Instantiate(Resources.Load<GameObject>(path)).GetComponent<T>();

    /// The quick seat page from the lobby, its tabs named by their index as in the prefab.
    static GameObject OpenSeatPage(string path)
    {
        StartProgram();
        LogIn();
        GameObject page = UIManager.OpenPage(path, false);
        foreach (Transform tab in page.transform)
            if (tab.name.Contains("TapBar")) tab.name = tab.name.Substring(tab.name.Length - 1);
        return page;
    }

    static bool Chosen(Transform tab) => tab.Find("Image").gameObject.activeSelf && tab.Find("Text").GetComponent<Text>().color == Color.black;

    [Fact]
    public void BandarDaDuQuickSeatSearchesATableOfTheLimitsChosenAndItsLiveVideoPlaysAndStops()
    {
        GameObject page = OpenSeatPage(UIManager.S_BANDAR_SEAT);
        page.GetComponent<UIBdDaDuSeatPage>().OpenQuickSeatPage("8");
        var tabs = page.GetComponentsInChildren<Button>().Where(b => b.name.Length == 1).ToArray();
        tabs[1].onClick.Invoke();                               // table limit 1: room type 3
        tabs[4].onClick.Invoke();                               // 8 players
        Assert.True(Chosen(tabs[1].transform) && !Chosen(tabs[0].transform) && Chosen(tabs[4].transform));
        Assert.Equal(1, UIBdDaDuSeatPage.sTableLimitIndex);
        page.transform.Find("mSearchBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        Assert.Equal(3, Lobby.GetRoomEnterBody().roomInfo.roomtype);
        Assert.Equal(8, Lobby.GetRoomEnterBody().roomInfo.maxmember);

        var root = PutRoot<UIGame8Root>("Game8/UIGame8Root");
        Frames(2);
        var video = root.GetComponentInChildren<UMP.UniversalMediaPlayer>();
        Assert.True(video.IsPlaying());
        Assert.EndsWith("/live/8-" + Lobby.GetRoomEnterBody().roomid, video.Source);
        var light = root.transform.Find("TurnLight").gameObject.AddComponent<TurnLight>();
        Frames(31);
        Assert.Equal(15.5f, light.transform.localEulerAngles.z, 0);
        video.transform.Find("m_VedioPlayButton").GetComponent<Button>().onClick.Invoke();
        Frames(2);
        Assert.False(video.IsPlaying());
        Assert.False(video.gameObject.activeSelf);              // the live-off panel: the video hides
    }

    [Fact]
    public void BandarSakongQuickSeatFindsASixPlayerTableAndItsLightTurns()
    {
        GameObject page = OpenSeatPage(UIManager.S_SAKONG_SEAT);
        page.GetComponent<UIBdSKSeatPage>().OpenQuickSeatPage("11");
        var tabs = page.GetComponentsInChildren<Button>().Where(b => b.name.Length == 1).ToArray();
        tabs[2].onClick.Invoke();
        Assert.True(Chosen(tabs[2].transform) && !Chosen(tabs[0].transform));
        page.transform.Find("mSearchBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateGame", 10f));
        Assert.Equal(4, Lobby.GetRoomEnterBody().roomInfo.roomtype);
        Assert.Equal(6, Lobby.GetRoomEnterBody().roomInfo.maxmember);
        var light = new GameObject("light").AddComponent<TurnLightBDSK>();
        Frames(16);
        Assert.Equal(7.75f, light.transform.localEulerAngles.z, 0);
    }

    [Fact]
    public void Game12TapASpotBetsTheChipInHandWhichTheChipSpriteFollowsAndTheTableTilts()
    {
        EnterRoom("12", "1221");
        var root = PutRoot<Game12.UIGame12Root>("Game12/UIGame12Root");
        string answer = null;
        bool open = false;
        Network.byx("12", 1, m => answer = m.msg);
        Network.byx("12", 7, m => open = true);
        Frames(1);
        var chips = root.GetComponentInChildren<Game12.UIGame12TableChips>();
        var item = root.GetComponentInChildren<Game12.UIGame12TableChipsItem>();
        Assert.Equal(new long[] { 100, 500, 1000, 5000, 10000 }, root.euw());
        // the server opens bets half a second after the enter
        Assert.True(Until(() => open, 30f));
        Button seventeen = item.transform.Find("mSpotButtons16").GetComponent<Button>();
        seventeen.onClick.Invoke();
        Assert.True(Until(() => answer != null, 5f));
        Assert.Contains("\"betStart\\\":17", answer);
        Transform chip = seventeen.transform.Find("Chip");
        Assert.True(chip.gameObject.activeSelf);
        Assert.Equal("100", chip.Find("Text").GetComponent<Text>().text);
        var sprites = (Sprite[])typeof(Game12.UIGame12TableChips).GetField("mChipsSprite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(chips);
        Assert.Same(sprites[0], chip.GetComponent<Image>().sprite);
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        seventeen.onClick.Invoke();
        Assert.Equal("500", chip.Find("Text").GetComponent<Text>().text);
        Assert.Same(sprites[1], chip.GetComponent<Image>().sprite);

        chips.ezl(true, true);
        EngineLoop.Run(0.6f);
        Assert.Equal(35f, item.faj().localEulerAngles.x, 2);
        Assert.Equal(new Vector3(0.85f, 0.85f, 1f), item.faj().localScale);
        Assert.Equal(325f, chip.localEulerAngles.x, 2);
        chips.ezl(false, false);
        Assert.Equal(Vector3.one, item.faj().localScale);
        Assert.Equal(Quaternion.identity, chip.localRotation);
    }

    [Fact]
    public void Game13LongPressInfoCustomChipAndTheRoadMapsFromTheRoom()
    {
        EnterRoom("13", "1321");
        var root = PutRoot<Game13.UIGame13Root>("Game13/UIGame13Root");
        // the prefab's grids: 16 columns of 6 cells under each of the four road-map roots
        var record = root.GetComponentInChildren<Game13.UIGame13DataRecord>(true);
        foreach (string grid in new[] { "mKuangkuangRoot", "mKuangkuangRootV", "mQuanQuanRoot", "mQuanQuanRootV" })
            for (int i = 0; i < 96; i++) record.transform.Find(grid).Find("cell" + i);
        var keypad = root.GetComponentInChildren<Game13.UIGame13TableInputChips>(true);
        foreach (Transform key in keypad.transform)
            if (key.name.StartsWith("mNumberButton")) key.name = key.name.Substring(13);
        Frames(2);

        var spot = root.transform.Find("Table/Spot4").gameObject.AddComponent<UIGame13TableChipsPress>();
        spot.ChipIndex = 1;
        GameObject info = root.transform.Find("mInfoBox").gameObject;
        spot.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(10, 20) });
        Assert.True(info.activeSelf);
        Assert.Equal("1:0", root.transform.Find("mInfoText").GetComponent<Text>().text);
        spot.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.False(info.activeSelf);

        root.transform.Find("mInputChipsButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(keypad.gameObject.activeSelf);
        Button ok = keypad.transform.Find("mOkBtn").GetComponent<Button>();
        ok.onClick.Invoke();                                            // zero: the error tip
        Assert.Equal(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME13_PROMPT_INPUT_ERROR),
            UIManager.GetCurTopPage().transform.Find("mContentText").GetComponent<Text>().text);
        foreach (string digit in new[] { "2", "5", "0", "7" })
            EventTriggerListener.Get(keypad.transform.Find(digit).gameObject).OnPointerClick(null);
        keypad.transform.Find("mDeleteBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("250", keypad.transform.Find("mNumText").GetComponent<Text>().text);
        ok.onClick.Invoke();
        Assert.False(keypad.gameObject.activeSelf);

        root.transform.Find("mRoadMapButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(record.gameObject.activeSelf);
        Transform oddEven = record.transform.Find("mKuangkuangRoot"), bigSmall = record.transform.Find("mQuanQuanRoot");
        Transform first = oddEven.GetChild(0);
        Assert.True(first.gameObject.activeSelf);
        int ball = int.Parse(first.GetComponentInChildren<Text>().text);
        Assert.InRange(ball, 3, 18);
        Assert.Equal(ball % 2 == 0 ? "mKuangKuangBlue" : "mKuangKuangRed", first.GetComponentInChildren<Image>().sprite.name);
        Assert.Equal(ball < 11 ? "mQuanQuanRed" : "mQuanQuanBlue", bigSmall.GetChild(0).GetComponentInChildren<Image>().sprite.name);
        Assert.InRange(Enumerable.Range(0, 96).Count(i => oddEven.GetChild(i).gameObject.activeSelf), 1, 20);
        record.transform.Find("m_close").GetComponent<Button>().onClick.Invoke();
        Assert.False(record.gameObject.activeSelf);
    }

    static UnityEngine.EventSystems.PointerEventData Pointer(GameObject card, float x, float y) =>
        new UnityEngine.EventSystems.PointerEventData(null) { pointerDrag = card, position = new Vector2(x, y) };

    [Fact]
    public void Game9DraggingTheSecondCardPastTheThresholdRevealsItAndTheFlipButtonTurnsTheFirst()
    {
        EnterRoom("9", "921");
        var root = PutRoot<UIGame9Root>("Game9/UIGame9Root");
        var cards = root.transform.Find("Cards").gameObject.AddComponent<UIGame9DragCards>();
        Frames(1);
        cards.SetCardNumbers(new[] { 5, 40 });
        Image first = cards.transform.Find("mCard").GetComponent<Image>(), second = cards.transform.Find("mCard2").GetComponent<Image>();
        Assert.Equal("mCardSprites5", first.sprite.name);
        second.gameObject.SetActive(false);
        cards.OnBeginDrag(Pointer(cards.gameObject, 0, 0));
        cards.OnDrag(Pointer(cards.gameObject, 0, -20));                // a peek: not yet past the threshold
        Assert.False(second.gameObject.activeSelf);
        cards.OnDrag(Pointer(cards.gameObject, 0, -400));
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal("mCardSprites40", second.sprite.name);
        Assert.False(cards.transform.Find("rotateCard").gameObject.activeSelf);

        cards.transform.Find("rotateCard").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("mCardSprites40", first.sprite.name);
        cards.transform.Find("rotateCard").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("mCardSprites5", first.sprite.name);
    }

    [Fact]
    public void Game10TheSecondCardIsRevealedPastTheThreshold()
    {
        EnterRoom("10", "1021");
        var root = PutRoot<UIGame10Root>("Game10/UIGame10Root");
        var cards = root.transform.Find("Cards").gameObject.AddComponent<UIGame10DragCards>();
        Frames(1);
        cards.CardChange(new[] { 12, 34 });
        Image second = cards.transform.Find("mCard2").GetComponent<Image>();
        second.gameObject.SetActive(false);
        cards.OnBeginDrag(Pointer(cards.gameObject, 0, 0));
        cards.OnDrag(Pointer(cards.gameObject, 0, -400));
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal("mCardSprites34", second.sprite.name);
        // another object's drag moves nothing
        cards.PlayerDrag();
        second.gameObject.SetActive(false);
        cards.OnDrag(Pointer(new GameObject("other"), 0, -400));
        Assert.False(second.gameObject.activeSelf);
    }

    [Fact]
    public void Game11RulesPageShowsItsFourTitlesAndClosesByItsButton()
    {
        EnterRoom("11", "1121");
        PutRoot<UIGame11Root>("Game11/UIGame11Root");
        GameObject page = UIManager.OpenPage(UIManager.S_SAKONG_RULES, false);
        Frames(1);
        var loc = LMMonoSingleton<LocManager>.GetInstance();
        var keys = new[] { LocKey.Key_GAME11BDSK_RULE_TITLE1, LocKey.Key_GAME11BDSK_RULE_TITLE2, LocKey.Key_GAME11BDSK_RULE_TITLE3, LocKey.Key_GAME11BDSK_RULE_TITLE4 };
        for (int i = 0; i < 4; i++)
        {
            string title = page.transform.Find("title" + (i + 1)).GetComponent<Text>().text;
            Assert.False(string.IsNullOrEmpty(title));
            Assert.Equal(loc.GetText(keys[i]).Replace("{CM}", ","), title);
            Assert.DoesNotContain("{CM}", title);
        }
        page.transform.Find("close").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.False(TopPageIs(UIManager.S_SAKONG_RULES));
        Assert.True(page == null);
    }

    [Fact]
    public void Game14SitAndBuyInSeatsThePlayerWithTheAmount()
    {
        EnterRoom("14", "1421");
        var root = PutRoot<UIGame14Root>("Game14/UIGame14Root");
        var seat = root.transform.Find("Seat2").gameObject.AddComponent<Game14.UIGame14Player>();
        seat.SetPlayerSit(2);
        string sat = null;
        Network.RegisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, m => sat = m.msg);
        Frames(1);
        seat.transform.Find("sit").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_BUY));
        Assert.Equal(1, Logged("\"cmd\":87"));
        Frames(1);
        UIManager.GetCurTopPage().transform.Find("mBuyBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(root.mIsSitDown);
        Assert.True(Until(() => sat != null, 10f));
        Assert.Contains("\"chair\":2", sat);
        Assert.Contains("\"reason\":\"\"", sat);
        Network.UnregisterMsgReceiver(S2C_MSG_CMD.CMD_ROOM_SITDOWN, null);
    }

    /// In a Big Two room, the four seats of the table at chairs 0-3; the player sits at chair 2 with the buy-in and is dealt a hand.
    static UIGame14Root SitAtBigTwo()
    {
        EnterRoom("14", "1421");
        var root = PutRoot<UIGame14Root>("Game14/UIGame14Root");
        foreach (var seat in root.mGame14PlayerArray)                          // the seat number on its own plate, as in the prefab
            seat.transform.Find("sitTableNum").SetParent(seat.transform.Find("sitPlate"), false);
        for (int i = 0; i < 4; i++) root.mGame14PlayerArray[i].SetPlayerSit(i);
        Frames(1);
        root.mGame14PlayerArray[2].transform.Find("sit").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        UIManager.GetCurTopPage().transform.Find("mBuyBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CardDataManager.Instance().CardCount == 13, 10f));
        return root;
    }

    /// The server's number of the card shown at a sprite named after its index in the root's array ("mLargerCards17": 17).
    static int CardOf(Image image, string array) => int.Parse(image.sprite.name.Substring(array.Length));

    /// Big Two's order of a server's card: 3 lowest, then to K, A, 2; suits as the client ranks them (0, 32, 16, 48).
    static int Big2Order(int card) => (card % 16 + 10) % 13 * 4 + new[] { 0, 2, 1, 3 }[card / 16];

    static Image HandCard(UIGame14Root root, int i) => root.transform.Find("mCardDataManager/cardNormal/" + i).GetComponent<Image>();

    [Fact]
    public void Game14DealShowsMyHandSortedAndTheOthersCardCounts()
    {
        var root = SitAtBigTwo();
        Assert.Equal(2, root.mCurSitNum);
        int[] shown = Enumerable.Range(1, 13).Select(i => CardOf(HandCard(root, i), "mLargerCards")).ToArray();
        Assert.Equal(13, shown.Distinct().Count());
        Assert.All(shown, c => Assert.InRange(c % 16, 1, 13));
        int[] ranks = shown.Select(c => Big2Order(c) / 4).ToArray();
        Assert.Equal(ranks.OrderBy(r => r), ranks);
        Assert.All(root.mGame14PlayerArray, p => Assert.Equal(13, p.myCardNum));
    }

    [Fact]
    public void Game14TwoCardsOfARankGroupIntoAPairBesideTheHand()
    {
        var root = SitAtBigTwo();
        Transform manager = root.transform.Find("mCardDataManager");
        int[] hand = Enumerable.Range(1, 13).Select(i => CardOf(HandCard(root, i), "mLargerCards")).ToArray();
        manager.Find("cardNormal").name = "CardNormal";                       // as the prefab names it, its groups hidden
        for (int g = 1; g <= 6; g++) manager.Find("groupCard/" + g).gameObject.SetActive(false);
        int first = Enumerable.Range(0, 12).First(i => hand[i] % 16 == hand[i + 1] % 16);   // sorted: a pair sits side by side
        CardDataManager.Instance().listChange(new System.Collections.Generic.List<int> { first, first + 1 });
        Button group = manager.Find("groupBtn").GetComponent<Button>();
        Assert.True(group.gameObject.activeSelf);
        group.onClick.Invoke();
        Transform pair = manager.Find("groupCard/1");
        Assert.True(pair.gameObject.activeSelf);
        Assert.Equal(new[] { hand[first], hand[first + 1] }.OrderBy(c => c), new[] { 1, 2 }.Select(i => CardOf(pair.Find("Image" + i).GetComponent<Image>(), "mLargerCards")).OrderBy(c => c));
        Assert.False(pair.Find("Image3").gameObject.activeSelf);
        Assert.Equal(11, CardDataManager.Instance().CardCount);
    }

    [Fact]
    public void Game14AChatLineSentFromTheChatPageShowsInMySeatsBubble()
    {
        var root = SitAtBigTwo();
        root.transform.Find("mChatBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_CHAT));
        GameObject page = UIManager.GetCurTopPage();
        page.transform.Find("mTapBarChat").GetComponent<Button>().onClick.Invoke();
        Assert.True(page.transform.Find("mChatTransFather").gameObject.activeSelf);
        var line = page.GetComponentsInChildren<UIGame14ChatShortMsgItem>().First();
        string text = line.transform.Find("mItemText").GetComponent<Text>().text;
        Assert.False(string.IsNullOrEmpty(text));
        line.transform.Find("mItemButton").GetComponent<Button>().onClick.Invoke();
        Text bubble = root.mGame14PlayerArray[2].transform.Find("mTalk/mText").GetComponent<Text>();
        Assert.True(Until(() => bubble.text == text, 10f));
        Assert.True(bubble.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void Game14TheGameMovesListMyPlayAndTheOthersMoves()
    {
        var root = SitAtBigTwo();
        int lowest = CardOf(HandCard(root, 1), "mLargerCards");
        CardDataManager.Instance().listChange(new System.Collections.Generic.List<int> { 0 });
        root.transform.Find("mPlayBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CardDataManager.Instance().CardCount == 12, 10f));
        Wait(0.5f);
        root.transform.Find("mChatBtn").GetComponent<Button>().onClick.Invoke();
        GameObject page = UIManager.GetCurTopPage();
        Assert.True(page.transform.Find("mGameMoveTransFather").gameObject.activeSelf);
        Frames(10);
        var moves = page.GetComponentsInChildren<UIBig2CardItem>().Where(m => m.gameObject.activeSelf).Select(m => m.mCurNum)
            .Concat(page.GetComponentsInChildren<UIBig2GameMoveItem>().Where(m => m.gameObject.activeSelf).Select(m => m.mCurNum)).Distinct();
        Assert.Equal(new[] { 0, 1, 2, 3 }, moves.OrderBy(n => n));
        var mine = page.GetComponentsInChildren<UIBig2CardItem>().First(m => m.gameObject.activeSelf && m.mCurNum == 0 && m.transform.childCount > 0);
        Assert.Equal(lowest, CardOf(mine.transform.GetChild(0).GetComponent<Image>(), "mTableCards"));
    }

    [Fact]
    public void Game14ASeatedPlayersHeadOpensHisProfileWithHisNameAndChips()
    {
        var root = SitAtBigTwo();
        var seat = root.mGame14PlayerArray[2];
        string name = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().name;
        Assert.Equal(name, seat.transform.Find("playerName").GetComponent<Text>().text);
        seat.transform.Find("mHeadButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_PROFILE));
        Transform page = UIManager.GetCurTopPage().transform;
        Assert.Equal(name, page.Find("mNameText").GetComponent<Text>().text);
        string chips = seat.transform.Find("coin").GetComponent<Text>().text;
        Assert.NotEqual("0", chips);
        Assert.Equal(chips, page.Find("mChips").GetComponent<Text>().text);
    }

    [Fact]
    public void Game14TheRulesPageOpensFromTheTableAndCloses()
    {
        EnterRoom("14", "1421");
        var root = PutRoot<UIGame14Root>("Game14/UIGame14Root");
        root.transform.Find("mRuleBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(TopPageIs(UIManager.S_GAME14_RULE));
        GameObject page = UIManager.GetCurTopPage();
        Assert.NotNull(page.GetComponent<UIBig2RulePage>());
        page.transform.Find("btnClose").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.False(TopPageIs(UIManager.S_GAME14_RULE));
        Assert.True(page == null);
    }

    [Fact]
    public void Game14APlayIsSentOnlyWhenItBeatsTheLastAndTheOthersPlaysAndPassesShow()
    {
        var root = SitAtBigTwo();
        foreach (var p in root.mGame14PlayerArray) p.transform.Find("pass").gameObject.SetActive(false);
        CardDataManager cards = CardDataManager.Instance();
        int lowest = CardOf(HandCard(root, 1), "mLargerCards");
        cards.listChange(new System.Collections.Generic.List<int> { 0, 12 });   // two ranks: no hand
        root.transform.Find("mPlayBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, Logged("\"subcmd\":2"));
        cards.listChange(new System.Collections.Generic.List<int> { 0 });       // my lowest card leads
        root.transform.Find("mPlayBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Logged("\"subcmd\":2"));
        Assert.Equal(1, Logged("\\u0022cards\\u0022:[" + lowest + "]"));
        Assert.True(Until(() => cards.CardCount == 12, 10f));
        Wait(0.5f);
        int last = lowest;
        foreach (int chair in new[] { 3, 0, 1 })
        {
            var seat = root.mGame14PlayerArray[chair];
            Image played = seat.transform.Find("fiveCard").GetChild(0).GetComponent<Image>();
            if (played.sprite != null)
            {
                int card = CardOf(played, "mCardIcons");
                Assert.True(Big2Order(card) > Big2Order(last));
                last = card;
                Assert.Equal(12, seat.myCardNum);
                Assert.False(seat.transform.Find("pass").gameObject.activeSelf);
            }
            else
            {
                Assert.Equal(13, seat.myCardNum);
                Assert.True(seat.transform.Find("pass").gameObject.activeSelf);
            }
        }
    }

    [Fact]
    public void Game14TheHandPlayedOutEndsInTheResultThatRanksThePlayersAndReturnsToTheLobby()
    {
        var root = SitAtBigTwo();
        CardDataManager cards = CardDataManager.Instance();
        Button play = root.transform.Find("mPlayBtn").GetComponent<Button>(), pass = root.transform.Find("mPassBtn").GetComponent<Button>();
        for (int turn = 0; turn < 60 && !TopPageIs(UIManager.S_GAME14_RESULT); turn++)
        {
            int count = cards.CardCount, i = 0;                     // my lowest single that beats the last play, else a pass
            for (; i < count; i++)
            {
                cards.listChange(new System.Collections.Generic.List<int> { i });
                play.onClick.Invoke();
                if (cards.isOutOfLastCard) break;
            }
            if (i == count) pass.onClick.Invoke();
            Until(() => cards.CardCount < count || TopPageIs(UIManager.S_GAME14_RESULT), 0.5f);
            Wait(0.3f);
        }
        Assert.True(TopPageIs(UIManager.S_GAME14_RESULT));
        Transform page = UIManager.GetCurTopPage().transform;
        Wait(1.5f);
        Transform winner = page.Find("people0");
        Assert.True(winner.Find("ImageCrown").gameObject.activeSelf);
        Assert.False(page.Find("people3").Find("ImageCrown").gameObject.activeSelf);
        Assert.StartsWith("-", page.Find("people3/Coin/Text").GetComponent<Text>().text);
        Assert.DoesNotContain("-", winner.Find("Coin/Text").GetComponent<Text>().text);
        page.Find("okBtn").GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => CoreEntry.GetCurStateName() == "CStateHome", 10f));
    }

    /// CardDataManager's check of a play against the last one: the cards held (the server's numbers: rank 1-13, A = 1,
    /// suits +0 < +32 < +16 < +48), all selected, then checked against the last play's type and cards.
    static bool Beats(int[] mine, cardType lastType, int[] last, int mustCard = 0)
    {
        PutRoot<UIGame14Root>("Game14/UIGame14Root");
        CardDataManager cards = CardDataManager.Instance();
        cards.ReceiveCard(mine.ToList());
        cards.listChange(Enumerable.Range(0, mine.Length).ToList());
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
        Assert.Equal(beats, Beats(mine, cardType.zero, new int[0], mustCard));
    }

    [Fact]
    public void Game14AHandOfAnotherKindDoesNotBeatTheLast()
    {
        Assert.False(Beats(new[] { 6, 22 }, cardType.single, new[] { 5 }));
    }
}
